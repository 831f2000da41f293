/*
 * Makes a small slime that runs from the player when within FleeRadius and otherwise stands facing
 * the player. FixedUpdate recomputes Flee and the sprite facing each physics step. Walk sets the
 * horizontal velocity, away from the player while fleeing inside MinX..MaxX and toward the player
 * otherwise. Walk also switches on one of four SlimeMove audio objects, and RebootAudio turns them
 * all off 2 s later. ApplyKnockback sets a flag, and the next Update clears Allowed for knockTime,
 * which pauses walking and turning.
 */
using UnityEngine;

public class BabySlime : BaseController
{
    private GameObject Player;
    private Animator anim;
    private BabySlimeHealth Health;
    public bool facingRight;
    public LayerMask PlayerLayer;
    /// <summary>
    /// MinmaxSpeed and MaxmaxSpeed bound the random maxSpeed; the FleeRadius set in the inspector
    /// is replaced in Start by a value from 7.2 to 10.3.
    /// </summary>
    public float MinmaxSpeed, MaxmaxSpeed, maxSpeed = 3, FleeRadius = 6;
    public bool Flee;
    /// <summary>
    /// Compared against the local x position stored in ThisX, not the world position.
    /// </summary>
    public float MaxX, MinX;
    public bool Knockback, Allowed = true;
    float ThisX;
    public GameObject SlimeMove1;
    public GameObject SlimeMove2;
    public GameObject SlimeMove3;
    public GameObject SlimeMove4;

    protected override void Start()
    {
        base.Start();
        Player = GameObject.FindGameObjectWithTag("Player");
        anim = GetComponent<Animator>();
        Health = GetComponent<BabySlimeHealth>();
        FleeRadius = CRandom.Range(7.2f, 10.3f);
        maxSpeed = CRandom.Range(MinmaxSpeed, MaxmaxSpeed);
        // All four movement sounds start switched off.
        SlimeMove1.SetActive(false);
        SlimeMove2.SetActive(false);
        SlimeMove3.SetActive(false);
        SlimeMove4.SetActive(false);
    }
    void Update()
    {
        if (Knockback)
        {
            // Each knockback schedules its own ResetK, so two hits at 0 and 0.1 s with knockTime
            // 0.5 restore Allowed at 0.5 s.
            Allowed = false;
            Invoke(nameof(ResetK), knockTime);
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

    void FixedUpdate()
    {
        if (Health.currentHealth > 0)
        {
            ThisX = transform.localPosition.x;
            // OverlapCircle returns a collider or null, and Unity's implicit bool conversion turns
            // that into the Flee flag.
            Flee = Physics2D.OverlapCircle(transform.position, FleeRadius, PlayerLayer);
            if (Flee && Allowed)
            {
                anim.SetBool("Moving", true);

                // While fleeing, facing follows the velocity with a 0.6 dead zone; while idle, it
                // follows the player's side.
                if (facingRight && GetComponent<Rigidbody2D>().velocity.x < -0.6f)
                {
                    Flip();
                }
                else if (!facingRight && GetComponent<Rigidbody2D>().velocity.x > 0.6)
                {
                    Flip();
                }
            }
            else if (!Flee && Allowed)
            {
                anim.SetBool("Moving", false);
                if (facingRight && transform.position.x > Player.transform.position.x)
                {
                    Flip();
                }
                else if (!facingRight && transform.position.x < Player.transform.position.x)
                {
                    Flip();
                }
            }
        }
    }
    void Walk()
    {
        if (Health.currentHealth > 0 && Allowed)
        {
            // ThisX comes from the last FixedUpdate; outside MinX..MaxX the slime walks toward the
            // player instead, so with MinX -5, MaxX 5 and ThisX 5.2 it turns back.
            if (Flee && ThisX > MinX && ThisX < MaxX)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(maxSpeed * Move(Player) * -1, GetComponent<Rigidbody2D>().velocity.y);
            }
            else
                GetComponent<Rigidbody2D>().velocity = new Vector2(maxSpeed * Move(Player), GetComponent<Rigidbody2D>().velocity.y);
            // Picks one of four sound objects; if that one is already active, nothing new is
            // switched on in this call.
            int RandomAudio = CRandom.Range(1, 5);
            if (RandomAudio == 1)
            {
                if (!SlimeMove1.activeInHierarchy)
                {
                    SlimeMove1.SetActive(true);
                }
                else
                {
                    RandomAudio = CRandom.Range(1, 5);
                }
            }
            else if (RandomAudio == 2)
            {
                if (!SlimeMove2.activeInHierarchy)
                {
                    SlimeMove2.SetActive(true);
                }
                else
                {
                    RandomAudio = CRandom.Range(1, 5);
                }
            }
            else if (RandomAudio == 3)
            {
                if (!SlimeMove3.activeInHierarchy)
                {
                    SlimeMove3.SetActive(true);
                }
                else
                {
                    RandomAudio = CRandom.Range(1, 5);
                }
            }
            else if (RandomAudio == 4)
            {
                if (!SlimeMove4.activeInHierarchy)
                {
                    SlimeMove4.SetActive(true);
                }
                else
                {
                    RandomAudio = CRandom.Range(1, 5);
                }
            }
            // The delayed RebootAudio turns off all four objects, including any that a later Walk
            // call switched on.
            Invoke(nameof(RebootAudio), 2);
        }
    }

    void RebootAudio()
    {
        if (SlimeMove1.activeInHierarchy)
        {
            SlimeMove1.SetActive(false);
        }
        if (SlimeMove2.activeInHierarchy)
        {
            SlimeMove2.SetActive(false);
        }
        if (SlimeMove3.activeInHierarchy)
        {
            SlimeMove3.SetActive(false);
        }
        if (SlimeMove4.activeInHierarchy)
        {
            SlimeMove4.SetActive(false);
        }
    }
    int Move(GameObject WhatToFollow)
    {
        // Returns the sign of the x difference: the player at 3 and the slime at 5 give -1, and
        // equal positions give 0.
        var Slimex = WhatToFollow.transform.position.x;
        var thisx = transform.position.x;
        int directionFollowing = 0;
        if (Slimex > thisx)
        {
            directionFollowing = 1;
        }
        if (Slimex < thisx)
        {
            directionFollowing = -1;
        }
        return directionFollowing;
    }
    void Flip()
    {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }
}
