/*
 * Moves a non-hostile boar between waypoints or at random, and plays its sounds by switching audio
 * child objects on and off. Awake switches every sound object off, then runs GoPlaces once and
 * starts RandomAudio. RandomAudio reschedules itself every 2 seconds while the boar has health.
 * GoPlaces picks walking or standing, and FixedUpdate applies the chosen speed, keeps the sprite
 * facing the sign of maxSpeed, and turns a knockback request into a pause of knockTime seconds.
 */
using UnityEngine;

public class PassiveBoarController : BaseController
{
    private Rigidbody2D rigidbody2d;
    private BoarHealth boarHealth;

    public float maxSpeed = 8f;
    public float jumpHeight;
    public bool facingRight = true;
    public GameObject Boar;
    private Transform player;

    private Animator anim;
    /// <summary>
    /// The last walk-or-idle choice (1 walks, 2 stands); it is rerolled only while walkingcooldown
    /// is true.
    /// </summary>
    private int M;
    /// <summary>
    /// Cleared when a choice is made and set again by ResetCooldown after a random delay, so
    /// GoPlaces calls in between keep the current choice.
    /// </summary>
    private bool walkingcooldown = true;
    public bool Walking;
    public bool Allowed = true;
    public bool AtA;
    public bool AtB;

    public bool Knockback;

    public GameObject WalkingAudio;
    public GameObject Idle1;
    public GameObject Idle2;
    public GameObject Idle3;
    public GameObject Idle4;
    public GameObject Hit1;
    public GameObject Hit2;
    public GameObject Hit3;
    public GameObject Die;

    protected override void Awake()
    {
        base.Awake();

        rigidbody2d = GetComponent<Rigidbody2D>();

        WalkingAudio.SetActive(false);
        Idle1.SetActive(false);
        Idle2.SetActive(false);
        Idle3.SetActive(false);
        Idle4.SetActive(false);
        Hit1.SetActive(false);
        Hit2.SetActive(false);
        Hit3.SetActive(false);
        Die.SetActive(false);

        anim = Boar.GetComponent<Animator>();
        boarHealth = Boar.GetComponent<BoarHealth>();

        GoPlaces();
        RandomAudio();
    }

    void RandomAudio()
    {
        // A first roll of 1 plays one of four idle sounds, which RebootAudio switches off 1.5
        // seconds later; once health is 0 the loop stops rescheduling.
        if (boarHealth.currentHealth > 0)
        {
            int RandomNumber1 = CRandom.Range(1, 3);

            if (RandomNumber1 == 1 && boarHealth.currentHealth > 0)
            {
                int RandomNumber2 = CRandom.Range(1, 5);

                if (RandomNumber2 == 1)
                {
                    Idle1.SetActive(true);
                }
                else if (RandomNumber2 == 2)
                {
                    Idle2.SetActive(true);
                }
                else if (RandomNumber2 == 3)
                {
                    Idle3.SetActive(true);
                }
                else if (RandomNumber2 == 4)
                {
                    Idle4.SetActive(true);
                }
                Invoke("RebootAudio", 1.5f);
            }
            Invoke("RandomAudio", 2f);
        }
    }

    public void GoPlaces()
    {
        // At A the boar walks right at 4, at B left at -4; both flags set, or neither, falls
        // through to the random choice.
        if (AtA && !AtB && boarHealth.currentHealth > 0 && Allowed)
        {
            maxSpeed = 4f;
            Walking = true;
            anim.SetBool("Walking", true);
            WalkingAudio.SetActive(true);
        }
        else if (AtB && !AtA && boarHealth.currentHealth > 0 && Allowed)
        {
            maxSpeed = -4f;
            Walking = true;
            anim.SetBool("Walking", true);
            WalkingAudio.SetActive(true);
        }
        else
        {
            if (boarHealth.currentHealth > 0 && Allowed)
            {
                if (walkingcooldown)
                {
                    M = CRandom.Range(1, 3);
                }

                if (M == 1)
                {
                    // L is the walk time in seconds before the choice may be rerolled; R picks the
                    // direction.
                    int L = CRandom.Range(2, 7);
                    int R = CRandom.Range(1, 3);

                    if (R == 1 && walkingcooldown)
                    {
                        maxSpeed = CRandom.Range(2, 4);
                    }
                    else if (R == 2 && walkingcooldown)
                    {
                        maxSpeed = CRandom.Range(-2, -4);
                    }
                    
                    Walking = true;
                    walkingcooldown = false;
                    Invoke("ResetCooldown", L);
                    WalkingAudio.SetActive(true);
                    anim.SetBool("Walking", true);
                }
                else if (M == 2)
                {
                    Walking = false;
                    int A = CRandom.Range(2, 5);
                    WalkingAudio.SetActive(false);
                    anim.SetBool("Walking", false);
                    walkingcooldown = false;
                    Invoke("ResetCooldown", A);
                }
            }
            else
            {
                // Dead or knocked back: walking sound off.
                WalkingAudio.SetActive(false);
            }
        }
    }

    private void FixedUpdate()
    {
        if (Walking && boarHealth.currentHealth > 0 && Allowed)
        {
            rigidbody2d.velocity = new Vector2(maxSpeed, rigidbody2d.velocity.y);
        }

        // Facing follows the sign of maxSpeed, not the actual velocity, so the sprite turns as
        // soon as a new direction is set, even while standing.
        if (!facingRight && maxSpeed > 0)
        {
            Flip();
            facingRight = true;
        }
        else if (facingRight && maxSpeed < 0)
        {
            Flip();
            facingRight = false;
        }

        // ApplyKnockback sets the request and it is consumed here; with Allowed false, FixedUpdate
        // stops applying speed until ResetK runs knockTime seconds later.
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

    void ResetCooldown()
    {
        walkingcooldown = true;
    }

    /// <summary>
    /// Switches off all sound objects, including hit and death, not just the idle ones.
    /// </summary>
    void RebootAudio()
    {
        Idle1.SetActive(false);
        Idle2.SetActive(false);
        Idle3.SetActive(false);
        Idle4.SetActive(false);
        Hit1.SetActive(false);
        Hit2.SetActive(false);
        Hit3.SetActive(false);
        Die.SetActive(false);
    }

    void Flip()
    {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }
}
