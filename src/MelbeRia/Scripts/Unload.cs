/*
 * Every 2 seconds, starting 1 second after Awake, activates the listed objects when
 * ExtraFunctions.Overlap with the player at 200 holds and deactivates them otherwise. With
 * unloadThis set, this object itself joins the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Unload : MonoBehaviour
{
    public bool unloadThis = true;

    public List<GameObject> unload = new List<GameObject>();

    private void Awake()
    {
        if (unloadThis)
        {
            unload.Add(this.gameObject);
        }
        InvokeRepeating("ActiveWork", 1f, 2f);

        EventManager.RegisterUnload(this);
    }

    public void ActiveWork()
    {
        bool overlap = ExtraFunctions.Overlap(transform.position, GameInfo.player.transform.position, 200);
        foreach (var obj in unload)
        {
            // Only objects whose state differs are touched, avoiding redundant SetActive calls.
            if (obj.activeSelf != overlap)
            {
                obj.SetActive(overlap);
            }
        }
    }
}
