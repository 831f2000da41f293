/*
 * Each physics step, copies the chosen axes of b's world position onto every object in groupA; b
 * must be assigned, or each non-null group member throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class Follow : MonoBehaviour
{
    public bool x = true;
    public bool y = true;
    public bool z = false;
    public GameObject b;
    public List<GameObject> groupA = new List<GameObject>(1);

    private void FixedUpdate()
    {
        Move();
    }

    void Move() //moves to the next position
    {
        foreach (GameObject gameObject in groupA)
        {
            if (gameObject != null)
            {
                Vector3 thisPosition = gameObject.transform.position;

                if (x)
                {
                    thisPosition.x = b.transform.position.x;
                }

                if (y)
                {
                    thisPosition.y = b.transform.position.y;
                }

                if (z)
                {
                    thisPosition.z = b.transform.position.z;
                }

                // Writes the position only when it actually differs.
                if (gameObject.transform.position != thisPosition)
                {
                    gameObject.transform.position = thisPosition;
                }
            }
        }
    }
}
