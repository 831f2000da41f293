/*
 * Copies whether the player is inside this trigger into bubble.allowed, polling every 0.1 seconds
 * from half a second after Start.
 */
using UnityEngine;

public class AllowedUp : MonoBehaviour
{
    private GameObject Player;

    public PlayerGoUpBubbles bubble;

    private bool allow;

    private void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        Invoke("DoChecking", 0.5f);
    }

    private void DoChecking()
    {
        // Calling itself again forms a repeating poll, so bubble.allowed can lag the trigger state
        // by up to 0.1 seconds.
        bubble.allowed = allow;
        Invoke("DoChecking", 0.1f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == Player)
        {
            allow = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == Player)
        {
            allow = false;
        }
    }
}
