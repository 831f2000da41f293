/*
 * Lets the creature driven by PorkieController go into a house when it enters this trigger,
 * optionally only while moving one way. Update recomputes allowed every frame from the sign of the
 * controller's maxSpeed. On entry, a timed sequence stops the controller at 1 second and hides the
 * creature at 3. It shows the creature again at inHouseTime + 1, sent back the way it came, and
 * re-enables the controller at inHouseTime + 3.
 */
using UnityEngine;

public class PorkieHome : MonoBehaviour
{
    public bool mustBeGoingRight;
    public bool mustBeGoingLeft;
    public GameObject porkie;
    private PorkieController controller;
    public float inHouseTime = 6;
    /// <summary>
    /// Blocks re-entry until the creature leaves the trigger, so one visit schedules the sequence
    /// once.
    /// </summary>
    private bool cool = true;
    private bool allowed;

    private void Start()
    {
        controller = porkie.GetComponent<PorkieController>();
    }

    private void Update()
    {
        if (mustBeGoingLeft)
        {
            if(controller.maxSpeed < 0)
            {
                allowed = true;
            }
            else
            {
                allowed = false;
            }
        }
        else if (mustBeGoingRight)
        {
            if (controller.maxSpeed > 0)
            {
                allowed = true;
            }
            else
            {
                allowed = false;
            }
        }
        else
        {
            allowed = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.Equals(porkie))
        {
            if (cool && allowed)
            {
                Invoke("ControllerFalse", 1f);
                Invoke("Disable", 3f);
                Invoke("ControllerTrue", inHouseTime + 3f);
                // With the default inHouseTime of 6, the creature is hidden from 3 to 7 seconds
                // and its controller stays off until 9.
                Invoke("Enable", inHouseTime + 1f);
                cool = false;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.Equals(porkie))
        {
            cool = true;
        }
    }

    void Disable()
    {
        porkie.SetActive(false);
    }

    void Enable()
    {
        if (mustBeGoingLeft)
        {
            controller.GoRight();
        }

        if(mustBeGoingRight)
        {
            controller.GoLeft();
        }

        porkie.SetActive(true);
    }

    /// <summary>
    /// Clearing walk and the animator bool first means the creature comes back standing still when
    /// the controller is re-enabled.
    /// </summary>
    void ControllerFalse()
    {
        controller.anim.SetBool("Walking", false);
        controller.walk = false;
        controller.enabled = false;
    }

    void ControllerTrue()
    {
        controller.enabled = true;
    }
}
