/*
 * Makes a flying creature that moves horizontally inside bounds and drops miniSkyBird spawns while
 * the player is inside bounds and within 20 units. PhysicsUpdate runs every 0.1 s and turns the
 * bird back toward bounds once it leaves them. FixedUpdate flies it at a fixed speed, and
 * DropBirds spawns up to maxDrops per visit, resetting the count when the player leaves. Gravity
 * is turned on at death so the body falls, and turned off again on respawn.
 */
using MEC;
using UnityEngine;

public class SkyBird : Creature
{
    public Vector2 randomFlySpeed = new Vector2(7, 10);
    private float flySpeed = 8.5f;
    public Vector2 bounds;
    /// <summary>
    /// Starts at 0 and only changes in PhysicsUpdate when the bird is outside bounds, so the bird
    /// holds still until then.
    /// </summary>
    private int direction;
    public GameObject miniSkyBird;
    private int drops, maxDrops;
    private bool dropAllowed => Extensions.Contains(bounds, PlayerPos) && CMath.Overlap(Position, PlayerPos, 20);

    protected override void Awake()
    {
        base.Awake();
        flySpeed = CRandom.Range(randomFlySpeed);
        maxDrops = CRandom.Range(2, 5);
        InvokeRepeating(nameof(PhysicsUpdate), 0.1f, 0.1f);
        InvokeRepeating(nameof(IdleAudio), 2, CRandom.Range(1.5f, 4));
        // With a 0.2 to 0.25 s interval, a batch of up to maxDrops spawns comes out within about a
        // second.
        InvokeRepeating(nameof(DropBirds), 0.2f, CRandom.Range(0.2f, 0.25f));
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
        if (!Extensions.Contains(bounds, Position))
            direction = Extensions.Direction(bounds, Position);
    }

    private void FixedUpdate()
    {
        if (allowed && health > 0)
        {
            Fly(flySpeed, new Vector2(direction, 0));
            FlipWork();
        }
    }

    private void DropBirds()
    {
        if (drops < maxDrops && health > 0 && dropAllowed)
        {
            Extras.InstantiateObject(miniSkyBird, Position, Quaternion.identity);
            drops++;
        }
        else if (!dropAllowed)
        {
            // Losing the player clears the count, so the next visit allows a fresh batch.
            drops = 0;
        }
    }

    private void IdleAudio()
    {
        if (health > 0)
            PlayAudio(ClipType.Regular);
    }

    protected override void Die()
    {
        base.Die();
        rigidbody2d.gravityScale = 1;
    }

    public override void Respawn()
    {
        base.Respawn();
        rigidbody2d.gravityScale = 0;
    }
}
