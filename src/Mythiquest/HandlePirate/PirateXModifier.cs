/*
 * Sets the horizontal jump force factor of the linked PirateController: xModifier becomes
 * enterXModifier when the pirate's collider enters this trigger and exitXModifier when it leaves.
 */
using UnityEngine;

public class PirateXModifier : MonoBehaviour
{
    public PirateController controller;

    public int enterXModifier;
    public int exitXModifier;
    void OnTriggerEnter2D(Collider2D other)
    {
        // Without a linked controller the trigger has no effect.
        if(controller != null)
        {
            if(other.gameObject == controller.gameObject)
            {
                controller.xModifier = enterXModifier;
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (controller != null)
        {
            if (other.gameObject == controller.gameObject)
            {
                controller.xModifier = exitXModifier;
            }
        }
    }
}
