/*
 * Makes a frog hop on its own. Every 0.1 s it tests for ground under it and passes the result to
 * the animator. GoPlaces reschedules itself every 2 to 4.5 seconds, each time launching the frog
 * with a random velocity and flipping its sprite toward the jump. Knockback is ignored.
 */
using UnityEngine;

public class PassiveFrogController : BaseController
{
    public bool facingRight = true;

    private Animator anim;
    private AudioSource audioSource;
    private Rigidbody2D rigidbody2d;

    private bool grounded;
    public LayerMask ground;

    protected override void Awake()
    {
        base.Awake();

        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        rigidbody2d = GetComponent<Rigidbody2D>();

        InvokeRepeating(nameof(PhysicsUpdate), 0, 0.1f);
        Invoke(nameof(GoPlaces), CRandom.Range(2, 4.5f));
    }

    private void PhysicsUpdate()
    {
        if (gameObject.activeSelf)
        {
            // Ground is detected by a circle of radius 1.5 around the pivot, tested against the
            // ground layer mask.
            grounded = Physics2D.OverlapCircle(transform.position, 1.5f, ground);
            anim.SetBool("grounded", grounded);
        }
    }

    public void GoPlaces()
    {
        if (enabled && gameObject.activeSelf)
        {
            int facing = CRandom.Range(0, 2);
            // A roll of 0 becomes -1, so with x 8 and y 10 the velocity is (-8, 10); any other
            // roll keeps its value as the sign.
            if (facing == 0) { facing = -1; }
            float x = CRandom.Range(5, 12);
            float y = CRandom.Range(9, 13);

            audioSource.Play();
            rigidbody2d.velocity = new Vector2(x * facing, y);

            if (!facingRight && rigidbody2d.velocity.x > 1)
            {
                Flip();
            }
            else if (facingRight && rigidbody2d.velocity.x < 1)
            {
                Flip();
            }
        }
        
        // The next hop is scheduled whether or not this one fired, so a skipped hop does not end
        // the cycle.
        Invoke(nameof(GoPlaces), CRandom.Range(2, 4.5f));
    }

    public override void ApplyKnockback() { }

    private void Flip()
    {
        facingRight = !facingRight;
        Vector3 Scale = transform.localScale;
        Scale.x *= -1;
        transform.localScale = Scale;
    }
}
