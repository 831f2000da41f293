/*
 * Moves a Rino each physics step while it is alive. It either reverses walkSpeed when something on
 * FlipLayer is within FlipDRadius, charges at the player once KillPlayer is set, or picks a random
 * walk left, right or standing still and holds it for a random number of seconds. It then flips
 * the sprite to match the active speed sign and sets velocity, walking audio and the
 * Walking/Charging animator bools. Self-rescheduling Invokes refresh the player's side every 0.5 s
 * and play random idle sounds. Knockback suspends movement for knockTime. RinoHealth sets
 * KillPlayer on a hit and disables this component on death.
 */
using UnityEngine;

public class RinoContoller : BaseController
{
    private RinoHealth Health;
    private Rigidbody2D rigidbody2d;
    private Animator anim;
    /// <summary>
    /// Charge mode: set by RinoHealth when hit and cleared on respawn. RinoAttack also requires it
    /// before attacking.
    /// </summary>
    public bool KillPlayer;
    /// <summary>
    /// False during knockback; every movement branch requires it.
    /// </summary>
    public bool Allowed = true;
    /// <summary>
    /// True when a new random walk may be chosen; ResetWalking sets it again after the chosen
    /// duration.
    /// </summary>
    public bool WalkingCoolDown = true;
    /// <summary>
    /// Stops the speed from reversing on every step while the obstacle still overlaps; it is
    /// re-armed only once the overlap clears.
    /// </summary>
    public bool FlipCooledDown = true;
    public float walkSpeed;
    public float chargeSpeed;
    public bool facingRight;
    public bool FlipD;
    public float FlipDRadius = 4f;
    public LayerMask FlipLayer;
    public bool Knockback;
    public GameObject IdleAudio1;
    public GameObject IdleAudio2;
    public GameObject IdleAudio3;
    public GameObject IdleAudio4;
    public GameObject WalkingAudio;

    /// <summary>
    /// Side the player is on: 1 right, -1 left, 0 same x. Refreshed every 0.5 s.
    /// </summary>
    int PlayerPOS;

    protected override void Start()
    {
        base.Start();
        // Health must be assigned before RandomIdleAudio, which reads currentHealth.
        Health = GetComponent<RinoHealth>();
        anim = GetComponent<Animator>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        RandomIdleAudio();
        IdleAudio1.SetActive(false);
        IdleAudio2.SetActive(false);
        IdleAudio3.SetActive(false);
        IdleAudio4.SetActive(false);
        WalkingAudio.SetActive(false);
        GetCords();
    }

    void RebootAudio()
    {
        IdleAudio1.SetActive(false);
        IdleAudio2.SetActive(false);
        IdleAudio3.SetActive(false);
        IdleAudio4.SetActive(false);
    }

    void FixedUpdate()
    {
        if (Health.currentHealth > 0)
        {
            // OverlapCircle returns a collider or null, which converts to true or false here.
            FlipD = Physics2D.OverlapCircle(transform.position, FlipDRadius, FlipLayer);

            // Priority order is obstacle reversal, then charge, then a new random walk, then idle
            // animation.
            if (Allowed && FlipD && FlipCooledDown)
            {
                walkSpeed *= -1;
                FlipCooledDown = false;
            }
            else if (Allowed && KillPlayer && GameInfo.playerScript.health > 0)
            {
                // Sets x velocity to chargeSpeed times the player's side. For example, chargeSpeed
                // 8 with the player on the left gives -8; equal x gives 0.
                rigidbody2d.velocity = new Vector2(chargeSpeed * PlayerPOS, rigidbody2d.velocity.y);
                WalkingAudio.SetActive(true);
                anim.SetBool("Walking", false);
                anim.SetBool("Charging", true);
            }
            else if (Allowed && WalkingCoolDown)
            {
                int SecInt = CRandom.Range(3, 9);
                // Stand 1 walks at speed 3 in the direction chosen by Way; Stand 2 stands still.
                int Stand = CRandom.Range(1, 3);
                if (Stand == 1)
                {
                    int Way = CRandom.Range(1, 3);
                    if (Way == 1)
                    {
                        walkSpeed = 3f;
                    }
                    else if (Way == 2)
                    {
                        walkSpeed = -3f;
                    }
                }
                else if (Stand == 2)
                {
                    walkSpeed = 0f;
                }
                WalkingCoolDown = false;
                // No new walk is chosen until SecInt seconds have passed.
                Invoke("ResetWalking", SecInt);
            }
            else
            {
                anim.SetBool("Walking", false);
                anim.SetBool("Charging", false);
            }

            // The sign of pot is the charge direction, used to face the player while charging.
            float pot = PlayerPOS * chargeSpeed;
            // When not charging, facing follows the sign of walkSpeed; a speed of zero keeps the
            // current facing.
            if (facingRight == true && walkSpeed < 0f && !KillPlayer)
            {
                Flip();
            }
            else if (facingRight == false && walkSpeed > 0f && !KillPlayer)
            {
                Flip();
            }
            if (facingRight == true && pot < 0f && KillPlayer)
            {
                Flip();
            }
            else if (facingRight == false && pot > 0f && KillPlayer)
            {
                Flip();
            }

            // Walking velocity is only applied when not charging, because the charge branch
            // already set velocity.
            if (!KillPlayer && Allowed && walkSpeed != 0f)
            {
                WalkingAudio.SetActive(true);
                anim.SetBool("Charging", false);
                anim.SetBool("Walking", true);
                rigidbody2d.velocity = new Vector2(walkSpeed, rigidbody2d.velocity.y);
            }
            else if (!KillPlayer)
            {
                WalkingAudio.SetActive(false);
                anim.SetBool("Charging", false);
                anim.SetBool("Walking", false);
            }

            if (!FlipD)
            {
                FlipCooledDown = true;
            }
        }

        // Handled outside the health check. Clearing the flag right away means ResetK is scheduled
        // once per knockback.
        if (Knockback)
        {
            Allowed = false;
            Invoke("ResetK", knockTime);
            Knockback = false;
        }
    }

    public override void ApplyKnockback()
    {
        Knockback = true;
    }


    void ResetK()
    {
        Allowed = true;
    }

    void GetCords()
    {
        PlayerPOS = Move(GameInfo.player);
        Invoke("GetCords", 0.5f);
    }

    void RandomIdleAudio()
    {
        // Stops rescheduling once health reaches zero.
        if (Health.currentHealth > 0)
        {
            int Chance = CRandom.Range(1, 3);
            if (Chance == 1)
            {
                int Sound = CRandom.Range(1, 5);
                if (Sound == 1)
                {
                    IdleAudio1.SetActive(true);
                }
                if (Sound == 2)
                {
                    IdleAudio2.SetActive(true);
                }
                if (Sound == 3)
                {
                    IdleAudio3.SetActive(true);
                }
                if (Sound == 4)
                {
                    IdleAudio4.SetActive(true);
                }
                // Whichever clip played is switched off after 1.5 s.
                Invoke("RebootAudio", 1.5f);
            }
            float sec = CRandom.Range(2.5f, 3.5f);
            Invoke("RandomIdleAudio", sec);
        }
    }

    void ResetWalking()
    {
        WalkingCoolDown = true;
    }

    /// <summary>
    /// Returns 1 if the target is to the right, -1 if to the left, and 0 at equal x.
    /// </summary>
    int Move(GameObject WhatToFollow)
    {
        float XofObject1 = WhatToFollow.transform.position.x;
        float XofObject2 = transform.position.x;
        int MoveOfDirection = 0;
        if (XofObject1 > XofObject2)
        {
            MoveOfDirection = 1;
        }
        if (XofObject1 < XofObject2)
        {
            MoveOfDirection = -1;
        }
        return MoveOfDirection;
    }

    /// <summary>
    /// Toggles facingRight and mirrors the sprite by negating the x scale.
    /// </summary>
    void Flip()
    {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }
}
