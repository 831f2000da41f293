/*
 * Flying creature that homes in on the player while they are within chasePlayerRange and otherwise
 * flies back to its respawn spot. Once Overlap places it on that spot, it is hidden, taken out of
 * physics and pinned there until the player comes back in range.
 */
using UnityEngine;
using VelsaVel.EasyEntities;

public class Bee : BaseCreature
{
    public enum Type
    {
        Normal,
        Angry
    }

    [Space(10)]
    public Type type;
    [Space(6)]
    public float chasePlayerRange = 10f;

    [Space(6)]
    public float speed = 5f;

    //Variables
    private Vector2 direction;
    private float verticalModifier;
    private float verticalModiferTimer;

    private bool chasePlayer
        => IsPlayerWithinRadius(chasePlayerRange);
    private bool idling
        => position.Overlap(respawnPosition, 0.1f);

    protected override void Awake()
    {
        base.Awake();
        speed += CRandom.Range(-1f, 1f);
    }
    private void RandomizeVerticalModifier()
    {
        verticalModifier = CRandom.Range(-0.4f, 0.8f);
        verticalModiferTimer = 0f;
    }
    protected override void Update()
    {
        base.Update();
        // The time between re-rolls grows with the size of the offset: 0.8 holds until the timer
        // reaches 2, -0.4 until it reaches 1, and an offset near zero is re-rolled almost at once.
        if (verticalModiferTimer >= Mathf.Abs(verticalModifier) * 2.5f) RandomizeVerticalModifier();
        verticalModiferTimer += CMath.updateTime;
    }

    private void FixedUpdate()
    {
        if (!IsDead && allowed)
        {
            if (chasePlayer || !idling)
            {
                Fly();
            }
            else
            {
                Idle();
            }
        }
    }

    private void Fly()
    {
        renderer.enabled = true;
        rigidbody.simulated = true;
        SetMove(speed, direction);
        FlipCheck();
        // SetMove uses the direction from the last step. That direction then eases toward the
        // player (raised by verticalModifier) or toward the respawn point at a rate of deltaTime
        // times speed, so turns are gradual.
        direction = Vector2.Lerp(direction, CMath.Direction(position, chasePlayer ? playerPosition + new Vector2(0f, verticalModifier) : respawnPosition), Time.deltaTime * speed);
    }

    private void Idle()
    {
        renderer.enabled = false;
        rigidbody.simulated = false;
        SetMove(speed, direction, false);
        position = respawnPosition;
    }

    protected override void Die(DamageType damageType = DamageType.Default)
    {
        // Counted only for Angry bees, and only when the stats instance exists.
        if (type == Type.Angry && StatsAndAchievements.getInstance != null)
        {
            StatsAndAchievements.getInstance.angryBeesKilled++;
        }
        SetMove(speed, direction, false);
        base.Die(damageType);
    }
}
