using UnityEngine;

public static class SExtras
{
    /// <summary>
    /// The nearest <see cref="UnloadScene"/> on this object or up its parents, null if none.
    /// </summary>
    public static UnloadScene GetFirstParentScene(this GameObject gameObject)
    {
        Transform parent = gameObject != null ? gameObject.transform : null;
        while (parent != null)
        {
            UnloadScene scene = parent.GetComponent<UnloadScene>();
            if (scene != null)
            {
                return scene;
            }

            parent = parent.parent;
        }

        return null;
    }
}
