/*
 * Moves a Florp toward the player, or toward the Rockzin that FlorpAttack targets. Awake starts
 * self-rescheduling loops. Cords refreshes the direction FX every 0.5 seconds. PhysicsCheck
 * refreshes the follow-range, ground and jump overlaps every 0.25 seconds. RandomStuffs rerolls
 * speed and may play an idle sound every 3 to 5 seconds. FixedUpdate uses only these cached values
 * to set velocity, flip the sprite and hop, with cool limiting how often it hops. FlorpHealth
 * disables this component on death.
 */
using UnityEngine;
using VelsaVel.EasyInventory;

public class FlorpController : BaseController
{
    private Rigidbody2D rigidbody2d;

    private FlorpHealth florpHealth;
    private FlorpAttack attack;

	/// <summary>
	/// The default is replaced in Awake, when RandomStuffs draws a value from randomSpeed, and is
	/// redrawn on every later pass.
	/// </summary>
	private float maxSpeed = 2;
    
    public Vector2 randomSpeed;

    public AudioSource walkingSource;
    public LayerMask LayerPlayer;
    private AudioSource audioSource;
    public AudioClip[] idleAudio;

    //florp 2.0 stuffs
    //-----------------
    private Animator anim;
    public GameObject groundCheck;
    public GameObject jumpCheck;
    public float jumpHeight;
    public LayerMask ground;
    public float FollowRadius = 100;
    public bool startEating;
    private bool grounded;
    private bool jump;
    public bool minion;
    private IgnoreLayerCollision scripts;
    public GameObject WhatToFollow;
    public bool inFollowRange;
    public int FX;
    public bool facingRight;
    public bool Allowed = true;
    private bool cool;
    //-----------------

    protected override void Awake()
    {
        base.Awake();

        audioSource = GetComponent<AudioSource>();

        anim = GetComponent<Animator>();
        florpHealth = GetComponent<FlorpHealth>();
        attack = GetComponent<FlorpAttack>();

        rigidbody2d = GetComponent<Rigidbody2D>();
        // The player is the default follow target. It must be set before Cords, which reads it on
        // its first call.
        WhatToFollow = GameInfo.player;
        Cords();
        RandomStuffs();
        PhysicsCheck();
        // Setting cool here makes the first hop available immediately.
        Cooled();
        if (startEating)
        {
            Invoke(nameof(Eat), CRandom.Range(0.01f, 3.5f));
        }
        if (minion == true)
        {
            // Minions take their sorting order from the IgnoreLayerCollision component on the
            // object tagged "Scripts".
            scripts = GameObject.FindGameObjectWithTag("Scripts").GetComponent<IgnoreLayerCollision>();
            GetComponent<Renderer>().sortingOrder = scripts.minionOrder;
        }
    }

    public void Cords()
    {
        if (attack.IsTargetRokzinValid)
        {
            // FixedUpdate multiplies FX by maxSpeed to get the horizontal velocity, so a valid
            // Rockzin target overrides WhatToFollow.
            FX = ExtraFunctions.FindDirection(transform, attack.TargetRokzin.transform);
        }
        else
        { 
            FX = ExtraFunctions.FindDirection(transform, WhatToFollow.transform);
        }
        Invoke(nameof(Cords), 0.5f);
    }

    private void PhysicsCheck()
    {    
        // overlap checks for being on ground and following the player
        inFollowRange = Physics2D.OverlapCircle(transform.position, FollowRadius, LayerPlayer);
        // A hop needs both overlaps at once: grounded, within radius 1 of groundCheck, and jump,
        // where the 0.1 circle at jumpCheck touches the ground layer.
        grounded = Physics2D.OverlapCircle(groundCheck.transform.position, 1f, ground);
        jump = Physics2D.OverlapCircle(jumpCheck.transform.position, .1f, ground);
        Invoke(nameof(PhysicsCheck), 0.25f);
    }

    private void Cooled()
    {
        cool = true;
    }

    void FixedUpdate()
    {
        // The Florp walks when a living player is within FollowRadius, or whenever a valid Rockzin
        // target exists, even if the player is far away.
        if ((inFollowRange && GameInfo.playerScript.health > 0) 
            || attack.IsTargetRokzinValid)
        {
            if (florpHealth.currentHealth > 0 && Allowed == true)
            {
                anim.SetBool("Walking", true);
                // The y velocity is kept so that gravity and hops are not overwritten. Example:
                // FX=1 with maxSpeed 2.5 gives an x velocity of 2.5.
                rigidbody2d.velocity = new Vector2(FX * maxSpeed, rigidbody2d.velocity.y);
                walkingSource.enabled = true;
                // The Florp flips only when moving against its facing, so zero x velocity leaves
                // it as it is.
                if (facingRight && rigidbody2d.velocity.x < 0 )
                {
                    Flip();
                }
                else if (facingRight == false && rigidbody2d.velocity.x > 0 )
                {
                    Flip();
                }
                if (grounded && jump && cool)
                {
                    // The push carries the current x velocity as well as jumpHeight. Clearing cool
                    // and restoring it after 0.25 seconds allows at most one push per 0.25
                    // seconds, although FixedUpdate runs more often and grounded refreshes only
                    // every 0.25 seconds.
                    rigidbody2d.AddForce(new Vector2(rigidbody2d.velocity.x, jumpHeight));
                    Invoke(nameof(Cooled), 0.25f);
                    cool = false;
                }
            }
            else
            {
                walkingSource.enabled = false;
                anim.SetBool("Walking", false);
            }
        }
        else
        {
            walkingSource.enabled = false;
            anim.SetBool("Walking", false);
        }
    }

	public override void ApplyKnockback()
    {
        //Don't apply knockback for stealthy Florp
    }

    /// <summary>
    /// Once false, FixedUpdate stops walking. No method here sets Allowed back to true.
    /// </summary>
    public void AllowedFalse()
    {
        Allowed = false;
    }

    /// <summary>
    /// Eat and NoEat only toggle the animator's Attack flag. When startEating is set, Awake
    /// schedules Eat once at a random delay.
    /// </summary>
    public void Eat()
    {
        if (gameObject.activeSelf)
        {
            anim.SetBool("Attack", true);
        }
    }

    public void NoEat()
    {
        if (gameObject.activeSelf)
        {
            anim.SetBool("Attack", false);
        }
    }

    private void Flip()
    {
        // A dead Florp keeps the facing it had.
        if (florpHealth.currentHealth > 0)
        {
            facingRight = !facingRight;
            Vector3 theScale = transform.localScale;
            theScale.x *= -1;
            transform.localScale = theScale;
        }
    }

    private void RandomStuffs()
    {
        float rndFloatInRange = CRandom.Range(randomSpeed.x, randomSpeed.y);
        maxSpeed = rndFloatInRange;

        // Idle audio plays only on passes where the roll comes out as 1.
        if (CRandom.Range(1, 3) == 1)
        {
            IdleAudio();
        }
        Invoke(nameof(RandomStuffs), CRandom.Range(3f, 5f));
    }

    public void IdleAudio()
    {
        if (gameObject.activeInHierarchy)
        {
            // rnd can fall past the last index. Then no clip matches and the clip set earlier
            // stays, so the previous sound may replay.
            int rnd = CRandom.Range(0, idleAudio.Length + 1);

            for (int i = 0; i < idleAudio.Length; i++)
            {
                if (i == rnd)
                {
                    audioSource.clip = idleAudio[i];
                }
            }
            if (audioSource.isPlaying == false && florpHealth.currentHealth > 0 && audioSource.enabled)
            {
                audioSource.Play();
            }
        }
    }
}
