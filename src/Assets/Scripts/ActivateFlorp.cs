/*
 * Wakes a group of florps once the player walks into this trigger. Start gathers their controllers
 * and animators, and the trigger handler then widens each follow radius and clears each "Attack"
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivateFlorp : MonoBehaviour
{
    /// <summary>
    /// Found once by the "Player" tag in Start; the trigger reacts only to that exact object.
    /// </summary>
    GameObject Player;

    public float newFollowRadius = 1000;

    public GameObject[] florps;

    public List<Animator> anims = new List<Animator>();
    public List<FlorpController> controllers = new List<FlorpController>();

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");

        foreach (var item in florps)
        {
            // Null entries and objects that lack a component are skipped, so the two lists can
            // differ in length and do not pair up by index.
            if(item != null && item.GetComponent<FlorpController>() != null)
            {
                controllers.Add(item.GetComponent<FlorpController>());
            }

            if(item != null && item.GetComponent<Animator>() != null)
            {
                anims.Add(item.GetComponent<Animator>());
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == Player)
        {
            foreach (var item in controllers)
            {
                if(item != null)
                {
                    item.FollowRadius = newFollowRadius;
                }
            }

            foreach (var item in anims)
            {
                if(item != null)
                {
                    item.SetBool("Attack", false);
                }
            }

            // Destroying the trigger makes the activation happen at most once.
            Destroy(gameObject);
        }
    }
}
