/*
 * Randomly toggles a bird's Pecking animator flag while the player is near. Awake starts two
 * self-rescheduling loops. EnableCheck runs every second and enables this component only when
 * ExtraFunctions.Overlap reports the player within 50 of it. Anim flips the flag at an interval
 * that NewTime picks once.
 */
using UnityEngine;

public class RandomPeckAlgorithim : MonoBehaviour
{
  //--------------------------------------
  // SYSTEM VARIABLES
  //--------------------------------------

    public GameObject Bird;

    public Vector2 minAndMaxInvokeTime = new Vector2(0.2f, 0.6f);

    float invokeTime = 0.25f;

    GameObject player;
    Animator anim;

	private void Awake()
	{
        player = GameObject.FindGameObjectWithTag("Player");
        anim = Bird.GetComponent<Animator>();
        NewTime();
        EnableCheck();
        Anim();
    }

    void EnableCheck()
    {
        if (player != null)
        {
            bool state = ExtraFunctions.Overlap(transform.position, player.transform.position, 50);
            if (enabled != state)
            {
                enabled = state;
            }
        }
        // Invoke keeps running on a disabled component, which is what lets this loop enable the
        // component again.
        Invoke(nameof(EnableCheck), 1);
    }

    void Anim()
    {
        if (enabled && anim != null && anim.isActiveAndEnabled)
        {
            // A result of 1 turns pecking on and 2 turns it off; any other value leaves the flag
            // unchanged.
            int randomNum = CRandom.Range(1, 3);

            if (randomNum == 1)
                anim.SetBool("Pecking", true);
            else if (randomNum == 2)
                anim.SetBool("Pecking", false);
        }
        // Rescheduled even while disabled, so pecking resumes as soon as the player returns.
        Invoke(nameof(Anim), invokeTime);
    }

    void NewTime()
    {
        invokeTime = CRandom.Range(minAndMaxInvokeTime.x, minAndMaxInvokeTime.y);
    }
}
