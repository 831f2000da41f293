/*
 * When the Player enters this trigger, each listed florp that is in follow range is told not to
 * eat and given a random FX direction. It is also scheduled to run Cords and AllowedFalse, and Eat
 * when eatOnStop is set, after 3–5 seconds. With playerYNeedsToBeLessForConfusion this only
 * happens while the Player is below this object. When the Player leaves, every listed florp has
 * those timers cancelled, Cords runs at once and Allowed is set back to true.
 */
using UnityEngine;

public class SendFlorpsAway : MonoBehaviour
{
    public Vector2 randomDirections = new Vector2(1, -1);
    public bool playerYNeedsToBeLessForConfusion;
    public bool eatOnStop;

    GameObject Player;
    public FlorpController[] nearbyFlorps;
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == Player)
        {
            foreach (FlorpController controller in nearbyFlorps)
            {
                if (controller != null)
                {
                    if (controller.inFollowRange)
                    {
                        controller.NoEat();

                        if (!playerYNeedsToBeLessForConfusion)
                        {
                            // A draw of 1 takes randomDirections.x and a draw of 2 takes
                            // randomDirections.y, both truncated to int; dir stays 0 for any other
                            // draw.
                            int rand = CRandom.Range(1, 3);
                            int dir = 0;

                            if (rand == 1)
                            {
                                dir = (int)randomDirections.x;
                            }
                            else if (rand == 2)
                            {
                                dir = (int)randomDirections.y;
                            }

                            float time = CRandom.Range(3f, 5f);

                            // Cancelling before Invoke keeps a repeated entry from stacking
                            // several pending calls on the same florp. The method names are looked
                            // up as strings at runtime, so renaming these FlorpController methods
                            // breaks the calls without a compile error.
                            controller.CancelInvoke("Cords");
                            controller.CancelInvoke("AllowedFalse");

                            controller.Invoke("Cords", time);
                            controller.Invoke("AllowedFalse", time);
                            if (eatOnStop) controller.Invoke("Eat", time);

                            controller.FX = dir;
                        }
                        else if (playerYNeedsToBeLessForConfusion)
                        {
                            // Compares world y positions: the Player must be strictly below this
                            // object's pivot.
                            if (Player.transform.position.y < transform.position.y)
                            {
                                int rand = CRandom.Range(1, 3);
                                int dir = 0;

                                if (rand == 1)
                                {
                                    dir = (int)randomDirections.x;
                                }
                                else if (rand == 2)
                                {
                                    dir = (int)randomDirections.y;
                                }

                                float time = CRandom.Range(3f, 5f);

                                controller.CancelInvoke("Cords");
                                controller.CancelInvoke("AllowedFalse");

                                controller.Invoke("Cords", time);
                                controller.Invoke("AllowedFalse", time);
                                if (eatOnStop) controller.Invoke("Eat", time);

                                controller.FX = dir;
                            }
                        }
                    }
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == Player)
        {
            foreach (FlorpController controller in nearbyFlorps)
            {
                if (controller != null)
                {
                    controller.CancelInvoke("Cords");
                    controller.CancelInvoke("AllowedFalse");
                    // Runs Cords immediately in place of the cancelled timer, for every listed
                    // florp, not only those in follow range.
                    controller.Cords();

                    if (controller.inFollowRange)
                    {
                        controller.NoEat();
                    }

                    controller.Allowed = true;
                }
            }
        }
    }
}
