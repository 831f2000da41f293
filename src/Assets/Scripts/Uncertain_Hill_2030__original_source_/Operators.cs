/*
 * Returns true when a GameObject equals any non-null element of the array, using Unity's equality;
 * otherwise returns false.
 */
using UnityEngine;

public class Operators : MonoBehaviour
{
    public static bool Equals(GameObject a, GameObject[] b)
    {
        bool valueFound = false;

        foreach(var value in b)
        {
            if (value != null)
            {
                if (a == value)
                {
                    valueFound = true;
                    return true;
                }
            }
        }

        return valueFound;
    }
}
