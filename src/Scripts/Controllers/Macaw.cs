/*
 * Flies a macaw sideways at constant speed and flips the sprite to match its direction. On leaving
 * the bounds of the scene sprite it reverses once and pushes its next random direction change back
 * by 5 to 8 seconds. inScene, which RandomStuff sets again once the bird is back inside, stops
 * that reversal from repeating every physics step.
 */
using UnityEngine;

public class Macaw : BaseController
{
    private Rigidbody2D rigidbody2d;
    public float maxSpeed = 3f;
    public bool facingRight;
    private bool Allowed = true;
    private bool inScene = true;
    public SpriteRenderer scene;

    protected override void Start()
    {
        base.Start();
        rigidbody2d = this.GetComponent<Rigidbody2D>();
        RandomStuff();
    }

    private void FixedUpdate()
    {
        // y velocity is forced to zero, so the bird keeps its height.
        rigidbody2d.velocity = new Vector2(maxSpeed, 0);

        if (facingRight && rigidbody2d.velocity.x < 0 && Allowed)
        {
            Flip();
        }
        else if (!facingRight && rigidbody2d.velocity.x > 0 && Allowed)
        {
            Flip();
        }

        if (!scene.bounds.Contains(transform.position) && inScene)
        {
            maxSpeed *= -1;
            CancelInvoke("RandomStuff");
            Invoke("RandomStuff", CRandom.Range(5.105f, 8.23f));
            inScene = false;
        }
    }

    public override void ApplyKnockback()
    {

    }

    void RandomStuff()
    {
        int RandomNum1 = CRandom.Range(1, 3);

        if (RandomNum1 == 1)
        {
            maxSpeed *= 1f;
        }
        else if (RandomNum1 == 2)
        {
            maxSpeed *= -1f;
        }

        if (scene.bounds.Contains(transform.position))
        {
            inScene = true;
        }

        Invoke("RandomStuff", CRandom.Range(2.105f, 5.23f));
    }

    void Flip()
    {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }
}
