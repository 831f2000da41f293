/*
 * Walks a creature back and forth and flips its sprite to match its motion. walkAndHomePosition.x
 * is the left limit and .y the right limit. Past a limit, GoLeft or GoRight stops it, sets the
 * sign of its speed, flips after 2 seconds, walks again after 4 and checks again after 6. Inside
 * the range Check runs again every 2 seconds.
 */
using UnityEngine;

public class PorkieController : MonoBehaviour
{
    public Animator anim;
    private Rigidbody2D rigidbody2d;
    public float maxSpeed;
    private float vanillaSpeed;
    public bool facingRight;
    public Vector2 walkAndHomePosition;
    public bool walk = true;
    private Vector2 velocity, position;

    private void Start()
    {
        // The stored size lets GoLeft and GoRight set direction by sign alone, whatever sign the
        // inspector value has.
        vanillaSpeed = Mathf.Abs(maxSpeed);
        anim = GetComponent<Animator>();
        rigidbody2d = GetComponent<Rigidbody2D>();

        Check();
    }

    void FixedUpdate()
    {
        velocity = rigidbody2d.velocity;
        position = transform.localPosition;

        if (walk)
        {
            anim.SetBool("Walking", true);
            rigidbody2d.velocity = new Vector2(maxSpeed, rigidbody2d.velocity.y);
        }
        else
        {
            anim.SetBool("Walking", false);
        }

        // velocity was read before this step's assignment, so flips follow the previous step's
        // motion; the 0.4 threshold ignores near-zero speeds.
        if (!facingRight && velocity.x > 0.4f)
        {
            Flip();
        }
        else if (facingRight && velocity.x < -0.4f)
        {
            Flip();
        }
    }

    void Check()
    {
        if(position.x < walkAndHomePosition.x)
        {
            GoRight();
        }
        else if(position.x > walkAndHomePosition.y)
        {
            GoLeft();
        }
        else
        {
            CallCheck(2f);
            Walk();
        }
    }

    public void GoLeft()
    {
        walk = false;
        maxSpeed = vanillaSpeed * -1f;
        CallCheck(6f);
        Invoke("Walk", 4f);
        Invoke("Flip", 2f);
    }

    public void GoRight()
    {
        walk = false;
        maxSpeed = vanillaSpeed;
        CallCheck(6f);
        Invoke("Walk", 4f);
        Invoke("Flip", 2f);
    }

    void CallCheck(float callTime)
    {
        // Cancelling first keeps a single pending Check, so timers started by Check and by GoLeft
        // or GoRight do not pile up.
        CancelInvoke("Check");
        Invoke("Check", callTime);
    }

    void Walk()
    {
        walk = true;
    }

    void Flip()
    {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }
}
