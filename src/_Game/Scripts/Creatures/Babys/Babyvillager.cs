/*
 * Drives a wandering villager child. Every 5 seconds RandomStuff re-rolls direction, whether to
 * walk, walk speed and jump force. Every 3 seconds Jump may hop, and FixedUpdate applies the walk
 * through the inherited Walk while keeping the child inside bounds.
 */
using VelsaVel.EasyAudio;
using VelsaVel.Utilities;
using UnityEngine;

public class BabyVillager : Creature
{
    public Vector2 randomWalkSpeed = new Vector2(2, 4);
    public float walkSpeed = 3f;
    public Vector2 randomJumpForce = new Vector2(6, 8);
    public float jumpForce = 7f;
    public Vector2 bounds;
    public GameObject walkingAudio;

    public int direction;

    public bool walk;

    protected override void Awake()
    {
        base.Awake();

        InvokeRepeating(nameof(Jump), 3, 3);
        InvokeRepeating(nameof(RandomStuff), 1, 5);
    }
    void FixedUpdate()
    {
        if (walk)
        {
            Walk(walkSpeed, direction, walkingAudio, true, "Walking");
            BoundsCheck();
            FlipWork();
        }
        else
        {
            Walk(walkSpeed, direction, walkingAudio, false, "Walking");
        }
    }

    /// <summary>
    /// Treats bounds as a local x range, with x as the minimum and y as the maximum, and only ever
    /// turns the child back toward it. For example, bounds (-5, 5) and x = -6 give direction 1;
    /// inside the range the rolled direction stands.
    /// </summary>
    void BoundsCheck()
    {
        if(localPosition.x < bounds.x)
        {
            direction = 1;
        }
        else if(localPosition.x > bounds.y)
        {
            direction = -1;
        }
    }
    void Jump()
    {
        if (!gameObject.activeInHierarchy) return;
        if (ExtraFunctions.RandomValue(1, 3))
        {
            rigidbody2d.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
            audioSource.Play();
        }
    }

    void RandomStuff()
    {
        if (!gameObject.activeSelf) return;
        direction = ExtraFunctions.RandomInt(-1, 1);
        walk = ExtraFunctions.RandomValue(1, 2);
        walkSpeed = CRandom.Range(randomWalkSpeed);
        jumpForce = CRandom.Range(randomJumpForce);
    }
}
