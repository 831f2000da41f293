/*
 * Tracks which objects in a list are currently inside this 2D trigger, keeping objectInTrigger
 * aligned index by index with objectsToCheck.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerCheck : MonoBehaviour
{
    public List<UnityEngine.GameObject> objectsToCheck = new List<GameObject>();
    public List<bool> objectInTrigger = new List<bool>();

    // Start is called before the first frame update
    void Start()
    {
        // Appends one false per tracked object; the indexes line up only if objectInTrigger starts
        // empty.
        foreach (GameObject g in objectsToCheck)
        {
            objectInTrigger.Add(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        print("Trigger");
        // Only the first matching entry is marked, so a duplicate of the same object later in the
        // list stays false.
        for (int i = 0; i < objectsToCheck.Count; i++)
        {
            if (objectsToCheck[i] != null)
            {
                if (other.gameObject == objectsToCheck[i])
                {
                    objectInTrigger[i] = true;
                    break;
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        for (int i = 0; i < objectsToCheck.Count; i++)
        {
            if (objectsToCheck[i] != null && other.gameObject == objectsToCheck[i])
            {
                objectInTrigger[i] = false;
                break;
            }
        }
    }
}
