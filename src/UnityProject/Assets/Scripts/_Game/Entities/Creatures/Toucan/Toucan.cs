/*
 * Nesting bird driven by an MEC coroutine that restarts itself. It passes through three phases in
 * order: chase the player, fly back to the nest, then wait in it. A phase whose condition fails is
 * skipped, and after one frame the coroutine replaces itself and begins again. The chase direction
 * is refreshed every 0.3 s, not every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using MEC;

public class Toucan : BaseCreature
{
    [Space(10)]
    [SerializeField]
    protected float moveSpeed = 9f;
    [SerializeField]
    protected float chaseRange = 14f;

    // Private Variables
    protected CoroutineHandle customUpdateHandle;

    protected Vector2 chasePlayerDirection = Vector2.zero;

    //Variables
    protected bool IsPlayerInChaseRange
        => respawnPosition.Overlap(playerPosition, chaseRange * (IsInNest ? 1f : 1.5f));

    protected bool IsInNest
        => position.Overlap(respawnPosition, 0.2f);

    //Methods
    protected override void Awake()
    {
        base.Awake();
        Randomize();
        RunCustomUpdate();
        InvokeRepeating("DataUpdate", 0.3f, 0.3f);
    }
    protected void Randomize()
    {
        moveSpeed *= CRandom.Range(0.8f, 1.2f);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Timing.KillCoroutines(customUpdateHandle);
    }
    
    // Data Update
    protected void DataUpdate()
    {
        chasePlayerDirection = (playerPosition - position).normalized;
        // Stretches the vertical part without normalising again, so steep chases are faster: (0.6,
        // 0.8) becomes (0.6, 1.0).
        chasePlayerDirection.y *= 1.25f;
    }

    // Custom Update
    protected void RunCustomUpdate()
    {
        customUpdateHandle = Timing.RunCoroutineSingleton(CustomUpdate(), customUpdateHandle, Segment.Update, SingletonBehavior.Overwrite);
    }
    protected IEnumerator<float> CustomUpdate()
    {
        while (IsAllowedAndAlive && IsPlayerInChaseRange) // chase player
        {
            SetMove(moveSpeed, chasePlayerDirection);
            FlipCheck();
            yield return Timing.WaitForOneFrame;
        }
        while (IsAllowedAndAlive && !IsPlayerInChaseRange && !IsInNest) // return to nest
        {
            SetMove(moveSpeed, (respawnPosition - position).normalized);
            FlipCheck();
            yield return Timing.WaitForOneFrame;
        }
        while (IsAllowedAndAlive && !IsPlayerInChaseRange && IsInNest) // idle in nest
        {
            position = respawnPosition;
            SetMove(moveSpeed, Vector2.zero, false);
            yield return Timing.WaitForOneFrame;
        }
        yield return Timing.WaitForOneFrame;
        RunCustomUpdate();
    }

    //Dying and Respawn
    protected override void Die(VelsaVel.EasyEntities.DamageType damageType = VelsaVel.EasyEntities.DamageType.Default)
    {
        base.Die(damageType);
        // A dead toucan falls under normal gravity; Respawn sets gravity back to zero for flight.
        rigidbody.gravityScale = 1f;
    }
    protected override void Respawn()
    {
        base.Respawn();
        rigidbody.gravityScale = 0f;
    }

    //Editor Draw
    protected override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();
        DrawRadiusGizmo(chaseRange);
    }
}
