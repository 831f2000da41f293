/*
 * When the object assigned as Cave enters this trigger, Item1 and S1 are activated and Trigger is
 * destroyed after 0.01 seconds.
 */
using UnityEngine;

public class ReplaceWithWorm : MonoBehaviour
{
    public GameObject Cave;
    public GameObject Item1;
    public GameObject Trigger;
    public GameObject S1;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == Cave)
        {
            Item1.SetActive(true);
            S1.SetActive(true);
            Destroy(Trigger, .01f);
        }
    }
}
