/*
 * Drives a larva that wanders at random, squirms with one of four sounds, plays dead when knocked
 * back and respawns after a delay. Start caches the player's colliders, its own colliders and the
 * colliders under its parent, and switches off solid contact between them. It then starts
 * RandomStuff, which reschedules itself every 3 to 7 seconds to pick a direction and whether to
 * walk. FixedUpdate turns those flags into animator parameters, schedules one respawn per death,
 * and flips the sprite from the actual horizontal velocity.
 */
using UnityEngine;

public class LarvaController : BaseController
{
    private AudioSource audioSource;
    private Rigidbody2D rigidbody2d;
    private GameObject Player;
    private Collider2D[] playerColliders;
    private Collider2D[] theseColliders;
    private Collider2D[] siblingColliders;
    /// <summary>
    /// Lets FixedUpdate schedule Respawn only once per death; Respawn sets it back to true.
    /// </summary>
    private bool RespawnCooldown = true;
    public float maxspeed = 2f;
    public float respawnTime = 40f;
    private Animator anim;
    private bool Move;
    public bool facingright;
    public bool Dead;
    public AudioClip moveAudio1;
    public AudioClip moveAudio2;
    public AudioClip moveAudio3;
    public AudioClip moveAudio4;

    protected override void Start()
    {
        base.Start();

        Player = GameObject.FindGameObjectWithTag("Player");
        playerColliders = Player.GetComponents<Collider2D>();
        // Assumes the larva has a parent; GetComponentsInChildren searches the parent's whole
        // hierarchy, so this also returns the larva's own colliders.
        siblingColliders = transform.parent.GetComponentsInChildren<Collider2D>();
        theseColliders = this.GetComponents<Collider2D>();

        audioSource = this.GetComponent<AudioSource>();
        rigidbody2d = this.GetComponent<Rigidbody2D>();
        anim = this.GetComponent<Animator>();

        IgnoreCollisions();
        Invoke("RandomStuff", CRandom.Range(3f, 7f));
    }

    void Squirm()
    {
        if (!Dead)
        {
            // Only x is set, from the sign chosen by RandomStuff; y is kept so gravity still acts.
            rigidbody2d.velocity = new Vector2(maxspeed, rigidbody2d.velocity.y);

            // Values 1 to 4 each pick a clip; any other value replays the clip already set.
            int RandomNumber = CRandom.Range(1, 5);

            if (RandomNumber == 1)
            {
                audioSource.clip = moveAudio1;
            }
            else if (RandomNumber == 2)
            {
                audioSource.clip = moveAudio2;
            }
            else if (RandomNumber == 3)
            {
                audioSource.clip = moveAudio3;
            }
            else if (RandomNumber == 4)
            {
                audioSource.clip = moveAudio4;
            }

            audioSource.Play();
        }
    }

    private void FixedUpdate()
    {
        if (!Dead)
        {
            if (Move)
            {
                anim.SetBool("Walking", true);
            }
            else if (!Move)
            {
                anim.SetBool("Walking", false);
            }
        }
        else if (Dead && RespawnCooldown)
        {
            anim.SetBool("Dead", true);
            Invoke("Respawn", respawnTime);
            RespawnCooldown = false;
        }

        // The 0.8 dead zone stops small jitter from flipping the sprite; moving at -2 while facing
        // right flips it once, and then facingright is false.
        if (facingright && rigidbody2d.velocity.x < -0.8f)
        {
            Flip();
        }
        else if (!facingright && rigidbody2d.velocity.x > 0.8f)
        {
            Flip();
        }
    }

    public override void ApplyKnockback()
    {
        Dead = true;
    }

    void Respawn()
    {
        RespawnCooldown = true;
        Dead = false;
        anim.SetBool("Dead", false);
        anim.SetTrigger("Respawn");
    }

    void Flip()
    {
        facingright = !facingright;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }


    void RandomStuff()
    {
        int RandomNumber1 = CRandom.Range(1, 3);
        int RandomNumber2 = CRandom.Range(1, 3);

        // A roll of 1 makes maxspeed negative and 2 makes it positive; its size never changes.
        if (RandomNumber1 == 1)
        {
            if (maxspeed > 0)
            {
                maxspeed *= -1;
            }
        }
        else if (RandomNumber1 == 2)
        {
            if (maxspeed < 0)
            {
                maxspeed *= -1;
            }
        }

        if (RandomNumber2 == 1)
        {
            Move = true;
        }
        else if (RandomNumber2 != 1)
        {
            Move = false;
        }

        Invoke("RandomStuff", CRandom.Range(3f, 7f));
    }

    private void IgnoreCollisions()
    {
        // Only non-trigger colliders are paired, so trigger areas still report overlaps.
        foreach (Collider2D PlayerColliders in playerColliders)
        {
            if (!PlayerColliders.isTrigger)
            {
                foreach (Collider2D TheseColliders in theseColliders)
                {
                    if (!TheseColliders.isTrigger)
                    {
                        Physics2D.IgnoreCollision(TheseColliders, PlayerColliders, true);
                    }
                }
            }
        }

        foreach (Collider2D SiblingColliders in siblingColliders)
        {
            if (!SiblingColliders.isTrigger)
            {
                foreach (Collider2D TheseColliders in theseColliders)
                {
                    if (!TheseColliders.isTrigger)
                    {
                        Physics2D.IgnoreCollision(TheseColliders, SiblingColliders, true);
                    }
                }
            }
        }
    }
}
