/*
 * Walks a ground enemy toward the player while in range and not attacking, plays idle sounds on a
 * timer, and may drop an item on death.
 */
using UnityEngine;

public class Scorpion : Creature
{
    public Vector2 randomFollowRadius = new Vector2(7, 9);
    private float followRadius = 9.5f;

    public Vector2 randomWalkSpeed = new Vector2(4.5f, 6);
    private float walkSpeed = 4.5f;

    private bool followPlayer;

    public GameObject walkingAudio;

    private int direction;

    protected override void Awake()
    {
        base.Awake();
        // Both values are drawn once per spawn from their Inspector ranges.
        followRadius = CRandom.Range(randomFollowRadius);
        walkSpeed = CRandom.Range(randomWalkSpeed);

        InvokeRepeating("IdleAudio", 2, CRandom.Range(3f, 5f));
        InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
    }

    void IdleAudio()
    {
        this.PlayAudio(ClipType.Regular);
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
        // The chase radius is the drawn value plus 7, e.g. 7 to 9 gives 14 to 16.
        followPlayer = ExtraFunctions.Overlap(Position, PlayerPos, followRadius + 7);
        direction = ExtraFunctions.FindDirection(Position, PlayerPos);
    }

    void FixedUpdate()
    {
        // FlipWork only runs while moving, so the scorpion keeps its facing while stopped or
        // attacking.
        if (followPlayer && health > 0 && playerHealth > 0 && !attacking)
        {
            Walk(walkSpeed, direction, walkingAudio, true, "Walking");

            FlipWork();
        }
        else
        {
            Walk(walkSpeed, direction, walkingAudio, false, "Walking");
        }
    }

    protected override void Die()
    {
        StatsAndAchievements.getInstance.scorpionsKilled += 1;

        if (CRandom.Boolean(1, 3))
        {
            DropItem(1, 1, 300);
        }
        base.Die();
    }
}
