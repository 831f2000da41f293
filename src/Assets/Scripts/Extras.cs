/*
 * Extension wrappers over Object.Instantiate and Object.Destroy. The position overloads and the
 * Resources path overload all lead to the overload taking a rotation, which is the only one that
 * can activate the copy.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public static class Extras
{
    public static Object InstantiateObject(this Object original)
    {
        return Object.Instantiate(original);
    }

    public static Object InstantiateObject(this Object original, Vector3 position)
    {
        return InstantiateObject(original, position, Quaternion.identity);
    }

    public static Object InstantiateObject(this Object original, Vector3 position, Quaternion rotation, bool setActive = false)
    {
        Object instance = Object.Instantiate(original, position, rotation);
        // Activation only applies when the copy is a GameObject. Any other object is returned
        // unchanged.
        if (setActive && instance is GameObject gameObject)
        {
            gameObject.SetActive(true);
        }

        return instance;
    }

    public static Object InstantiateObject(string resourcesPath, Vector3 position, Quaternion rotation, bool setActive = false)
    {
        // The path is loaded as a GameObject from Resources on each call.
        return InstantiateObject(Resources.Load<GameObject>(resourcesPath), position, rotation, setActive);
    }

    public static void DestroyObject(GameObject gameObject)
    {
        Object.Destroy(gameObject);
    }
}
