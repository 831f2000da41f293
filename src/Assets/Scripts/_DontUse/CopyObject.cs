/*
 * Mirrors another GameObject's active state onto this one every 0.1 s. When no source is assigned,
 * it looks for one among the Player-tagged object's children by matching name.
 */
using UnityEngine;

public class CopyObject : MonoBehaviour
{
    public GameObject copyThis;

    void Awake()
    {
        if (copyThis == null) 
        {
            AssignInventory();
        }
        InvokeRepeating("DoWork", 0f, 0.1f);
    }
    void DoWork()
    {
        // A missing source turns this object off.
        this.gameObject.SetActiveSafe(copyThis != null && copyThis.activeSelf);
    }
    public void AssignInventory()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        foreach (GameObject go in player.GetAllChildren())
        {
            if (go != null && go.name == name)
            {
                copyThis = go;
                break;
            }
        }
    }
}
