/*
 * Moves an umbee at random inside a local x range. GetValues re-rolls walking, speed, jump height
 * and jump interval every 5 seconds, and Jump pushes the body and reschedules itself with the
 * latest interval. FixedUpdate applies walking, flips the sprite and records whether the umbee is
 * in range, for use by the next GetValues.
 */
using UnityEngine;

public class UmbeeController : BaseController
{
    public Vector2 minAndMaxPositionX;
    public Vector2 minAndMaxWalkSpeed;
    public Vector2 minAndMaxJumpHeight;
    public Vector2 minAndMaxJumpTime;
    public bool facingRight;

    AudioSource audioSource;
    Rigidbody2D rigidbody2d;
    Animator anim;

    Vector2 velocity;
    Vector2 position;
    float randomHeight;
    float randomSpeed;
    float invokeJumpTime;
    bool walk;
    bool inBounds;

    protected override void Start()
    {
        base.Start();
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        rigidbody2d = GetComponent<Rigidbody2D>();

        GetValues();

        Invoke(nameof(Jump), invokeJumpTime);
    }

    void FixedUpdate()
    {
        // Velocity is read before the walk overwrites it, so flipping reacts to the previous
        // step's motion.
        velocity = rigidbody2d.velocity;
        position = transform.localPosition;

        if (walk)
        {
            anim.SetBool("Walking", true);
            rigidbody2d.velocity = new Vector2(randomSpeed, rigidbody2d.velocity.y);
        }
        else
        {
            anim.SetBool("Walking", false);
        }

        if(!facingRight && velocity.x > 0.2f)
        {
            Flip();
        }
        else if(facingRight && velocity.x < -0.2f)
        {
            Flip();
        }

        if(position.x > minAndMaxPositionX.x && position.x < minAndMaxPositionX.y)
        {
            inBounds = true;
            return;
        }

        inBounds = false;
    }

    /// <summary>
    /// Left empty, so knockback has no effect on this creature.
    /// </summary>
    public override void ApplyKnockback()
    {
        
    }

    void Jump()
    {
        if (gameObject.activeSelf)
        {
            if (!audioSource.isPlaying && audioSource.enabled) audioSource.Play();
            rigidbody2d.AddForce(new Vector2(randomSpeed, randomHeight));
        }

        Invoke(nameof(Jump), invokeJumpTime);
    }

    void GetValues()
    {
        // Draws of 1 and 2 turn walk on or off; any other draw keeps the previous value.
        int rand = CRandom.Range(0, 3);

        if (rand == 1)
        {
            walk = true;
        }
        else if (rand == 2)
        {
            walk = false;
        }

        randomHeight = CRandom.Range(minAndMaxJumpHeight.x, minAndMaxJumpHeight.y);
        invokeJumpTime = CRandom.Range(minAndMaxJumpTime.x, minAndMaxJumpTime.y);

        if (inBounds)
        {
            randomSpeed = CRandom.Range(minAndMaxWalkSpeed.x, minAndMaxWalkSpeed.y);
        }
        else
        {
            // Outside the range the speed points back in at 3 units; for example, range (-4, 4)
            // and x = -5 give 3. On the first call from Start no FixedUpdate has run yet, so
            // inBounds is false and position is (0, 0).
            if(position.x < minAndMaxPositionX.x)
            {
                randomSpeed = 3;
            }
            else if(position.x > minAndMaxPositionX.y)
            {
                randomSpeed = -3;
            }
        }

        Invoke(nameof(GetValues), 5);
    }
    void Flip()
    {
        facingRight = !facingRight;
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }
}
