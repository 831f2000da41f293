/*
 * Turns the Hit object into a one-way ledge. While this object overlaps the object tagged
 * HitHootGround, Hit is active only when the player's vertical velocity is below 1, and a
 * drop-jump input switches it off so the player falls through. The trigger callbacks set inGround,
 * Update picks the state each frame, and cooldown pauses Update's logic for 0.25 seconds after a
 * drop.
 */
using UnityEngine;

public class BarnLedgeHit : MonoBehaviour
{
    private GameObject Player;
    private Rigidbody2D playerRigidbody2d;

    private bool inGround;
    private bool cooldown = true;

    public GameObject Hit;
    private GameObject HitHootG;

    // Start is called before the first frame update
    void Start()
    {
        this.Player = GameObject.FindGameObjectWithTag("Player");
        playerRigidbody2d = this.Player.GetComponent<Rigidbody2D>();
        HitHootG = GameObject.FindGameObjectWithTag("HitHootGround");
        // One second after Start, CF switches Hit off once, and Update turns it back on the next
        // frame if the conditions hold.
        Invoke("CF", 1);
    }

    private void CF()
    {
        CollisionReal(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (cooldown == true)
        {
            if (GameInfo.playerScript.IsAllowed && inGround && InputManager.Player.DropJump)
            {
                // Clearing inGround keeps Hit off until the ground trigger is entered again.
                inGround = false;
                CollisionReal(false);
                Invoke("CoolTrue", 0.25f);

                cooldown = false;
            }
            else
            {
                if (inGround == true)
                {
                    if (playerRigidbody2d.velocity.y < 1f)
                    {
                        CollisionReal(true);
                    }
                    else
                    {
                        CollisionReal(false);
                    }
                }
            }
        }
    }

    private void CoolTrue()
    {
        cooldown = true;
    }

    private void CollisionReal(bool collide)
    {
        Hit.SetActiveSafe(collide);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == HitHootG)
        {
            inGround = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == HitHootG)
        {
            CollisionReal(false);
            inGround = false;
        }
    }
}
