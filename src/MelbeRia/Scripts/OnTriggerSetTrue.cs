/*
 * Keeps a target object hidden from Awake until the player-tagged object enters this trigger, then
 * shows it; nothing here hides it again.
 */
using UnityEngine;

public class OnTriggerSetTrue : MonoBehaviour
{
    public GameObject ObjectToActivate;
    private GameObject Player;

    private void Awake()
    {
        // Only the first object tagged Player found at Awake is compared against.
        Player = GameObject.FindGameObjectWithTag("Player");

        ObjectToActivate.SetActive(false);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == Player)
        { 
        ObjectToActivate.SetActive(true);    
        }

    }

}
