/*
 * Steers a swimming enemy toward either the player or a randomly chosen patrol point, and plays
 * its bite. Three timers share state: PhysicsCheck every 0.1 s picks targetPos, GetCords every 0.5
 * s turns it into a per-axis direction, and RandomStuff periodically rerolls which patrol point to
 * use. FixedUpdate eases velocity toward that direction, or starts the Attacking animation when in
 * bite range. Update rotates the sprite along its velocity. Knockback is queued by ApplyKnockback
 * and applied in FixedUpdate as a timed pause.
 */
using UnityEngine;

public class PiranhaController : BaseController
{
    public float maxSpeed = 3f;
    public float turnSpeed = 0.25f;
    public int attackDamage = 12;
    public bool Allowed = true;
    public bool attackCooled = true;
    public Vector2 randomPointTime = new Vector2(3, 6);

    private Rigidbody2D rigidbody2d;
    private PiranhaHealth Health;
    private AudioSource audioSource;
    private Animator anim;

    public float followRange;

    public bool facingRight;
    public bool Knockback;

    /// <summary>
    /// Bite range is a fixed 1.2-unit overlap with the player position.
    /// </summary>
    private bool inAttackRange
    {
        get
        {
            return CMath.Overlap(transform.position, GameInfo.playerPos, 1.2f);
        }
    }

    public LayerMask playerLayer;

    public AudioClip[] attackAudio;

    public bool facingUp;
    private Vector2 direction;
    private Vector3 originalPosition;

    private bool followPlayer;

    public Vector3[] points;
    public Vector3 targetPos;
    private int randomPoint;
    
    protected override void Awake()
    {
        base.Awake();

        // The object's collision setup is replaced: the circle colliders and the player-ignore
        // component are removed, and a trigger box collider takes their place.
        Destroy(GetComponent<IgnoreCollisionPlayer>());

        CircleCollider2D[] c = GetComponents<CircleCollider2D>();
        foreach (CircleCollider2D i in c)
        {
            if (i != null)
            {
                Destroy(i);
            }
        }

        gameObject.layer = 0; //default

        var box = gameObject.AddComponent<BoxCollider2D>();
        box.isTrigger = true;


        rigidbody2d = GetComponent<Rigidbody2D>();
        Health = GetComponent<PiranhaHealth>();
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();


        targetPos = GameInfo.player.transform.position;
        originalPosition = transform.position;

        // The layer is forced back to 0 after one second; PiranhaHealth sets 19 at Start and again
        // at 2 s, so the later call wins.
        Invoke("FixLayer", 1);

        // The repeat interval is drawn once here, not per call.
        InvokeRepeating("RandomStuff", 0, CRandom.Range(randomPointTime.x, randomPointTime.y));
        InvokeRepeating("PhysicsCheck", 0.1f, 0.1f);
        InvokeRepeating("GetCords", 0.5f, 0.5f);
    }

    void FixLayer()
    {
        gameObject.layer = 0;
    }

    void GetCords()
    {
        direction = Move(targetPos);
    }

    public void Gravity(float newGrav)
    {
        rigidbody2d.gravityScale = newGrav;
    }

    public void Velocity(Vector2 newVelocity)
    {
        rigidbody2d.velocity = newVelocity;
    }

    private void RandomStuff()
    {
        randomPoint = CRandom.Range(0, points.Length);
    }

    void PhysicsCheck()
    {
        // The player is only followed while within followRange + 4 and fully in water; otherwise
        // the fish heads to its current patrol point, so points needs at least one entry.
        followPlayer = CMath.Overlap(transform.position, GameInfo.playerPos, followRange + 4);
        if (followPlayer && GameInfo.playerScript.fullyInWater)
        {
            targetPos = GameInfo.playerPos;
        }
        else
        {
            targetPos = points[randomPoint];
        }
    }

    void FixedUpdate()
    {
        if (Allowed)
        {
            // In range with the attack cooled, the Attacking animation starts and Swim is skipped,
            // so velocity is left as it was.
            if (attackCooled && inAttackRange && GameInfo.playerHealth > 0 && Health.currentHealth > 0)
            {
                anim.SetBool("Damaged", false);
                anim.SetBool("Attacking", true);
            }
            else if (followPlayer && Health.currentHealth > 0)
            {
                Swim();
            }
            else if (Health.currentHealth > 0 && Allowed)
            {
                Swim();
            }
            else if (Allowed)
            {
                rigidbody2d.velocity = new Vector2(0, 0);
            }

        }

        // Knockback is handled even when not Allowed, pausing movement for knockTime before ResetK
        // restores it.
        if (Knockback)
        {
            Allowed = false;
            Invoke("ResetK", knockTime);
            Knockback = false;
        }
    }

    private void Update()
    {
        if (Health.currentHealth > 0)
        {

            var v = rigidbody2d.velocity;

            if (v != Vector2.zero)
            {
                // Atan2 gives the heading in degrees, so the fish points along its motion.
                var angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;

                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }

            var a = transform.rotation.eulerAngles;

            // Headings between 90 and 250 degrees mirror the sprite vertically; it is unmirrored
            // once the angle is below 120 or above 230.
            if (a.z < 250 && a.z > 90 && !facingUp)
            {
                facingUp = true;
                FlipVertical();
            }


            if (a.z < 120 && facingUp)
            {
                facingUp = false;
                FlipVertical();
            }

            if (a.z > 230 && facingUp)
            {
                facingUp = false;
                FlipVertical();
            }
        }
    }

    void FlipVertical()
    {
        if (Health.currentHealth > 0)
        {
            Vector3 newScale = transform.localScale;
            newScale.y *= -1;
            transform.localScale = newScale;
        }
    }

    private void Swim()
    {
        Vector2 velocity = rigidbody2d.velocity;
        // Each fixed step closes 10% of the gap to maxSpeed on each axis, e.g. x goes 0, 0.3, 0.57
        // toward 3; a diagonal direction reaches maxSpeed on both axes.
        velocity.x = Mathf.Lerp(rigidbody2d.velocity.x, (maxSpeed * direction.x), 0.1f);
        velocity.y = Mathf.Lerp(rigidbody2d.velocity.y, (maxSpeed * direction.y), 0.1f);
        rigidbody2d.velocity = velocity;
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
        if (inAttackRange)
        {
            GameInfo.playerScript.TakeDamage(attackDamage, false);
        }

        // A roll outside the clip indices leaves the previous clip in place; volume is set to 0.5
        // because PiranhaHealth plays hurt sounds at 1 on the same source.
        int random = CRandom.Range(0, attackAudio.Length + 1);
        audioSource.volume = 0.5f;
        for (int i = 0; i < attackAudio.Length; i++)
        {
            if (i == random)
            {
                audioSource.clip = attackAudio[i];
            }
        }

        audioSource.Play();
    }

    /// <summary>
    /// 0 starts the cooldown; 1 ends it and clears Attacking; any other value does nothing.
    /// </summary>
    private void AttackAllowed(int allowed)
    {
        if (allowed == 0)
        {
            attackCooled = false;
        }
        else if (allowed == 1)
        {
            attackCooled = true;
            anim.SetBool("Attacking", false);
        }
    }

    private Vector3 Move(GameObject whatToFollow)
    {
        //sets up vector 2 instances
        Vector2 targetPos = transform.position;
        Vector2 followPos = whatToFollow.transform.position;

        Vector3 returnValue = new Vector2(0, 0);

        if (targetPos.x > followPos.x)
        {
            returnValue.x = -1;
        }
        else if (targetPos.x < followPos.x)
        {
            returnValue.x = 1;
        }

        if (targetPos.y > followPos.y)
        {
            returnValue.y = -1;
        }
        else if (targetPos.y < followPos.y)
        {
            returnValue.y = 1;
        }

        return returnValue;
    }

    private Vector3 Move(Vector3 whatToFollow)
    {
        //sets up vector 2 instances
        Vector2 targetPos = transform.position;
        // Here the local targetPos is the fish's own position and hides the field of that name;
        // each axis of the result is the sign of the offset to the target, e.g. from (2,5) to
        // (4,5) the result is (1,0).
        Vector2 followPos = whatToFollow;

        Vector3 returnValue = new Vector2(0, 0);

        if (targetPos.x > followPos.x)
        {
            returnValue.x = -1;
        }
        else if (targetPos.x < followPos.x)
        {
            returnValue.x = 1;
        }

        if (targetPos.y > followPos.y)
        {
            returnValue.y = -1;
        }
        else if (targetPos.y < followPos.y)
        {
            returnValue.y = 1;
        }

        return returnValue;
    }
}
