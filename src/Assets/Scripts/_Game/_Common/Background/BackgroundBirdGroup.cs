/*
 * Moves a decorative group across a scene sprite by a fixed amount each physics step, and wraps it
 * to the opposite edge when it leaves an inset copy of the sprite's bounds. Awake sets the facing
 * and the per-step velocity first. It then works out the inset bounds, which FixedUpdate reads on
 * every step.
 */
using UnityEngine;
public class BackgroundBirdGroup : MonoBehaviour
{
    [Space(6)]
    [SerializeField]
    private Vector2 speed = new Vector2(1f, 0f);
    private Vector2 modifiedSpeed = Vector2.zero;

    [Space(4)]
    [SerializeField]
    private float size = 5.5f;
    [SerializeField]
    private SpriteRenderer scene;

    //Variables
    private Bounds sceneBounds;
    /// <summary>
    /// Uses the signed x scale, so the value can be negative once CalculateSpeed has flipped the
    /// object.
    /// </summary>
    private float Size
        => transform.localScale.x * size;
    private Vector2 Position
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.position = value;
        }
    }
    private Vector2 Center
        => new Vector2(Position.x + Size / 2f, Position.y);
    private Vector3 FullSize
        => new Vector2(Size, Size * 0.75f);

    //Methods
    void Awake()
    {
        CalculateSpeed();
        // Runs after CalculateSpeed, so it reads the x scale after any flip.
        CalculateBounds();
    }
    void CalculateSpeed()
    {
        // Flips the x scale whenever its sign matches the sign of speed.x, so the two end up with
        // opposite signs; a zero on either side leaves the scale alone.
        if (speed.x > 0f && transform.localScale.x > 0f || speed.x < 0f && transform.localScale.x < 0f)
        {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
        // This is the movement for each FixedUpdate call: a speed of (1, 0) moves 0.02 units per
        // step.
        modifiedSpeed = speed * 0.02f;
    }
    void CalculateBounds()
    {
        sceneBounds = scene.bounds;

        // Insets each side by FullSize: with x scale 1 and size 5.5, that is 5.5 horizontally and
        // 4.125 vertically.
        sceneBounds.min += FullSize;
        sceneBounds.max -= FullSize;
    }

    void FixedUpdate()
    {
        Translate();
        BoundsCheck();
    }
    void Translate()
    {
        transform.Translate(modifiedSpeed);
    }
    void BoundsCheck()
    {
        if (Position.x > sceneBounds.max.x)
        {
            Position = new Vector2(sceneBounds.min.x, Position.y);
        }
        if (Position.x < sceneBounds.min.x)
        {
            Position = new Vector2(sceneBounds.max.x, Position.y);
        }
        if (Position.y > sceneBounds.max.y)
        {
            Position = new Vector2(Position.x, sceneBounds.min.y);
        }
        if (Position.y < sceneBounds.min.y)
        {
            Position = new Vector2(Position.x, sceneBounds.max.y);
        }
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(0f, 1f, 1f, 0.2f);
        Gizmos.DrawCube(sceneBounds.center, sceneBounds.size);
        Gizmos.color = new Color(0f, 0f, 1f, 0.2f);
        Gizmos.DrawCube(Center, FullSize);
    }
}
