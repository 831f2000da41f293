/*
 * Controls a creature's movement and melee attack. PhysicsCheck runs every 0.1 s, sets chasePlayer
 * and aims direction when the player is within followRange. RandomStuff runs every 3 to 5 s and
 * chooses idle walking inside bounds, and FixedUpdate applies chase, wander or stop. The attack
 * follows the trigger collider: OnTriggerEnter2D and OnTriggerExit2D set attackPlayer, Update
 * starts the Attacking animation once timer reaches timeBetweenAttacks, Attack deals damage and
 * restarts timer, and ResetAttackAnim clears attacking so another attack can begin. ApplyKnockback
 * freezes movement for knockTime.
 */
using UnityEngine;
using System;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;

public class BlorzController : BaseController
{
    public int attackDamage;
    public float timeBetweenAttacks;

    public float walkSpeed = 4;
    public float chaseSpeed = 9;

    public bool allowed = true;
    public bool facingRight;

    public float followRange;

    public Vector2 bounds;

    private Animator anim;

    private BlorzHealth health;
    private Rigidbody2D rigidbody2d;
    private AudioSource audioSource;

    private float timer;
    private bool attacking;

    private bool chasePlayer;
    private bool attackPlayer;
    private bool walk;
    private int direction;

    void Start()
    {
        anim = GetComponent<Animator>();
        health = GetComponent<BlorzHealth>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        audioSource = transform.GetChild(0).GetComponent<AudioSource>();

        InvokeRepeating("PhysicsCheck", 0.1f, 0.1f);
        Invoke("RandomStuff", CRandom.Range(3f, 5f));
    }

    void PhysicsCheck()
    {
        chasePlayer = ExtraFunctions.Overlap(transform.position, GameInfo.player.transform.position, followRange);
        if (chasePlayer)
        {
            direction = ExtraFunctions.FindDirection(transform, GameInfo.player);
        }
    }


    void FixedUpdate()
    {
        // attacking holds movement off from the moment Update starts an attack until
        // ResetAttackAnim clears it.
        if (allowed && health.currentHealth > 0 && !attacking)
        {
            // attackPlayer blocks the chase branch, so a creature whose trigger already holds the
            // player falls back to wandering or stopping instead of running at them.
            if (chasePlayer && GameInfo.playerHealth > 0 && !attackPlayer)
            {
                ExtraFunctions.Walk(rigidbody2d, direction, chaseSpeed, audioSource.gameObject, anim, "Walking");

            }
            else if (walk)
            {
                ExtraFunctions.Walk(rigidbody2d, direction, walkSpeed, audioSource.gameObject, anim, "Walking");

            }
            else
            {
                anim.SetBool("Walking", false);
                audioSource.gameObject.SetActive(false);
            }

            if (rigidbody2d.velocity.x > 0.5f && !facingRight)
            {
                facingRight = ExtraFunctions.Flip(gameObject, facingRight);
            }
            else if (rigidbody2d.velocity.x < -0.5f && facingRight)
            {
                facingRight = ExtraFunctions.Flip(gameObject, facingRight);
            }
        }
    }

    void Update()
    {
        if (!GameInfo.playerAlive)
        {
            attackPlayer = false;
        }
        // timer is zeroed only in Attack, so the cooldown counts from the last hit; attacking
        // stays true until ResetAttackAnim, so Update cannot restart the animation mid-swing.
        if (attackPlayer && timer >= timeBetweenAttacks && GameInfo.playerHealth > 0 && attacking == false)
        {
            anim.SetBool("Attacking", true);

            attacking = true;
        }

        // 1 / (1 / deltaTime) equals deltaTime, e.g. 0.02 at 50 fps.
        timer += 1f / (1f / Time.deltaTime);
    }

    void Attack()
    {
        timer = 0f;

        // Range and player health are checked again at the moment of the hit, so a player who left
        // the trigger after the wind-up takes no damage.
        if (attackPlayer && GameInfo.playerHealth > 0)
        {
            GameInfo.playerScript.TakeDamage(attackDamage, false);
        }
    }

    void ResetAttackAnim()
    {
        anim.SetBool("Attacking", false);
        attacking = false;
    }

    void RandomStuff()
    {
        if (!chasePlayer)
        {
            if (InBounds())
            {
                walk = ExtraFunctions.RandomValue(1, 3);
                direction = ExtraFunctions.RandomInt(-1, 1);
            }
            else
            {
                if(transform.localPosition.x > bounds.y)
                {
                    direction = -1;
                }
                else if(transform.localPosition.x < bounds.x)
                {
                    direction = 1;
                }

                walk = true;
            }

            if (ExtraFunctions.RandomValue(1, 2))
            {
                // Set 1 plays a random clip from the health component's damagedClips.
                health.Audio(1);
            }
        }
        Invoke("RandomStuff", CRandom.Range(3f, 5f));
    }

    public override void ApplyKnockback()
    {
        allowed = false;
        // Allowed runs by name after knockTime seconds and hands movement back to FixedUpdate.
        Invoke("Allowed", knockTime);
    }

    public void Allowed()
    {
        allowed = true;
    }

    private bool InBounds()
    {
        float x = transform.localPosition.x;

        if(x > bounds.x && x < bounds.y)
        {
            return true;
        }

        return false;
    }

    // Trigger stuff!
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            attackPlayer = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            attackPlayer = false;
        }
    }
}
