/*
 * Moves a shelled walker back and forth between two local x points and attacks the player on
 * trigger contact once per second. At half health or below it retreats home in its shell at
 * reduced speed, with no knockback pause. GetCords reruns itself every 0.5 s and picks direction
 * from the goA, goB and goHome flags; FixedUpdate applies that direction as velocity while
 * Allowed. Rest, knockback and ResetK toggle Allowed, and SnokiHealth reads shelled and
 * walkingAudio and disables this component on death.
 */
using UnityEngine;

public class SnokiController : BaseController
{
    public float normalSpeed = 3f;
    public float shelledSpeed = 1.5f;
    public int attackDamage = 12;
    public float idleAtPointTime = 5;
    public bool Allowed = true;
    public float knockBackTime = 0.15f;
    private Rigidbody2D rigidbody2d;
    private SnokiHealth Health;
    private AudioSource audioSource;
    private Animator anim;
    private MobCheck attackable;

    public bool facingRight;
    public bool Knockback;

    public Vector2 pointAPointB;
    public Vector2 home;

    public AudioSource walkingAudio;
    private float attackCooldown;
    private bool inAttackRange;
    public bool startGoA;
    public bool shelled;

    private int direction;

    private bool goA;
    public bool goB;
    private bool goHome;
    public bool goOnLog;

    protected override void Start()
    {
        base.Start();
        rigidbody2d = GetComponent<Rigidbody2D>();
        Health = GetComponent<SnokiHealth>();
        anim = GetComponent<Animator>();
        attackable = GetComponent<MobCheck>();
        audioSource = GetComponent<AudioSource>();
        walkingAudio = transform.GetChild(0).GetComponent<AudioSource>();
        walkingAudio.enabled = false;

        goHome = false;
        goA = false;
        goB = false;

        // Exactly one of goA and goB starts true.
        if (startGoA)
        {
            goA = true;
        }
        else if (!startGoA)
        {
            goB = true;
        }

        GetCords();
    }

    void Update()
    {
        if (goOnLog)
        {
            Vector3 rotation = transform.rotation.eulerAngles;
            if (rotation.z > 75 && rotation.z < 200)
            {
                // On a log, tilts between 75 and 200 degrees are snapped to 20 so the body does
                // not roll over.
                rotation.z = 20;
            }
            transform.rotation = Quaternion.Euler(rotation);
        }

        attackCooldown += Time.deltaTime;
    }

    public void GetCords()
    {
        // Half health uses integer division, e.g. a startingHealth of 100 switches home at 50 or
        // less; Allowed is set so that a rest or knockback does not hold it in place.
        if (Health.currentHealth <= (Health.startingHealth / 2) && !goHome)
        {
            Allowed = true;

            goHome = true;

            goA = false;
            goB = false;
        }
        else if (Health.currentHealth > (Health.startingHealth / 2))
        {
            goHome = false;
        }

        float currentPosition = transform.localPosition.x;

        // Passing point A while heading there turns it toward B, and the reverse happens at point
        // B; each turn is followed by a rest.
        if (currentPosition < pointAPointB.x && Allowed == true && goA == true)
        {
            goHome = false;

            goA = false;
            goB = true;
            Rest();
        }
        else if (currentPosition > pointAPointB.y && Allowed == true && goB == true)
        {
            goA = true;
            goB = false;
            Rest();
        }

        if (goHome)
        {
            direction = Move(home.x);
        }
        else if (goA)
        {
            
            direction = Move(pointAPointB.x);
        }
        else if (goB)
        {
            direction = Move(pointAPointB.y);
        }

        if (goHome)
        {
            // While shelled, a knockBackTime of 0 means a hit barely pauses it.
            knockBackTime = 0;
            shelled = true;
        }
        else
        {
            knockBackTime = 0.15f;
            shelled = false;
        }

        // Cancelling first keeps a single pending call when GetCords is also called from outside.
        CancelInvoke("GetCords");
        Invoke("GetCords", 0.5f);
    }

    void Rest()
    {
        // Rest stops walking for idleAtPointTime and turns round halfway through, e.g. 5 s gives a
        // flip at 2.5 s.
        Invoke("Flip", idleAtPointTime / 2);
        Invoke("ResetK", idleAtPointTime);
        Allowed = false;
    }

    void FixedUpdate()
    {
        anim.SetBool("Shelled", shelled);
        
        if (GameInfo.CurrentPlayerHealth <= 0)
        {
            inAttackRange = false;
        }

        if (Allowed == true)
        {
            // attackCooldown counts seconds in Update, so a touching player takes attackDamage at
            // most once per second.
            if (attackCooldown >= 1 && inAttackRange == true && GameInfo.playerScript.health > 0 && Health.currentHealth > 0)
            {
                Attack();

                attackCooldown = 0;
            }

            if (Health.currentHealth > 0)
            {
                walkingAudio.enabled = true;
                anim.SetBool("Walking", true);

                if (!shelled)
                {
                    walkingAudio.pitch = 1;
                    rigidbody2d.velocity = new Vector2(normalSpeed * direction, rigidbody2d.velocity.y);
                }
                else if (shelled)
                {
                    walkingAudio.pitch = 0.8f;
                    rigidbody2d.velocity = new Vector2(shelledSpeed * direction, rigidbody2d.velocity.y);
                }
            }
            else if (Allowed)
            {
                walkingAudio.enabled = false;

                anim.SetBool("Walking", false);
                rigidbody2d.velocity = new Vector2(0, rigidbody2d.velocity.y);
            }

            // Facing follows the sign of horizontal velocity.
            if (Allowed && Health.currentHealth > 0)
            {
                if (facingRight && rigidbody2d.velocity.x < 0 && Allowed == true)
                {
                    Flip();
                }
                else if (!facingRight && rigidbody2d.velocity.x > 0 && Allowed == true)
                {
                    Flip();
                }
            }
        }
        else
        {
            walkingAudio.enabled = false;

            anim.SetBool("Walking", false);
        }


        if (Knockback == true)
        {
            walkingAudio.enabled = false;

            Allowed = false;
            // MobCheck receives the same knockback time that this pause uses.
            attackable.knockbackTime = knockBackTime;

            Invoke("ResetK", knockBackTime);
            Knockback = false;
        }
    }

    void OnDisable()
    {
        // Clears contact so a re-enabled controller, such as after respawn, starts out of range.
        inAttackRange = false;
    }

    public override void ApplyKnockback()
    {
        Knockback = true;
    }

    private void ResetK()
    {
        Allowed = true;
    }

    private void Attack()
    {
        if (inAttackRange == true)
        {
            GameInfo.playerScript.TakeDamage(attackDamage, false);
        }
    }

    private void Flip()
    {
        if (Health.currentHealth > 0)
        {
            facingRight = !facingRight;

            Vector3 newScale = transform.localScale;
            newScale.x *= -1;
            transform.localScale = newScale;
        }
    }

    private int Move(float GoToX)
    {
        // Returns the sign of the offset from its local x to GoToX, or 0 when they are equal.
        float myCurrentPositionX = transform.localPosition.x;

        int returnValue = 0;

        if (myCurrentPositionX > GoToX)
        {
            returnValue = -1;
        }
        else if (myCurrentPositionX < GoToX)
        {
            returnValue = 1;
        }

        return returnValue;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            inAttackRange = true;
            
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            inAttackRange = false;
        }
    }
}
