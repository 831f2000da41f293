/*
 * Pond creature that rises at the first path point, swims through pathPoints to the end and back,
 * sinks, waits, and starts over. The whole cycle runs as one MEC coroutine in the FixedUpdate
 * segment, tied to the game object. Disabling or dying pauses it, and enabling or respawning
 * resumes it where it stopped; only the end of a cycle restarts it from the beginning. Each hit is
 * either taken or deflected, depending on how its facing compares with the player's.
 */
using System.Collections.Generic;
using UnityEngine;
using MEC;
using VelsaVel.Utilities;
using VelsaVel.EasyAudio;

public class Porki2021 : BaseCreature
{
    [Space(10)]
    [SerializeField]
    protected float deflectTime = 0.5f;
    [SerializeField]
    protected string animationNameDeflect = "deflect";

    [Space(6)]
    [SerializeField]
    protected float moveSpeed = 2.5f;
    [SerializeField]
    protected float scaleSpeed = 8f;

    [Space(4)]
    [SerializeField]
    internal List<Vector2> pathPoints = new List<Vector2>();

    [SerializeField]
    protected AudioClipData[] deflectAudioClips;

    // Private Variables
    protected Vector3 originalScale = Vector2.zero;
    protected CoroutineHandle moveHandle;

    //Methods
    protected void AddPoint()
    {
        // Editor helper: records an undo step, then appends the current position as a new path
        // point.
        EditorUndo.RecordUndo(this, "Added a point to porki.");

        pathPoints.Add(position);
    }
    protected void TryPortLegacy()
    {
        EditorUndo.RecordUndo(this, "Ported from legacy Porki.");

        // Copies the path and the facing from a Porkie component on the parent and resets local
        // position and scale. It then moves this object up under the grandparent. The component is
        // looked up before the reparenting changes transform.parent.
        Porkie porkyScript = transform.parent.GetComponent<Porkie>();

        pathPoints = porkyScript?.pathAPoints;

        EditorUndo.RecordUndo(transform, "Ported from legacy Porki.");

        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        currentDirection = porkyScript.facingRight ? Direction2D.Right : Direction2D.Left;

        transform.parent = transform.parent.parent;
    }

    protected override void Awake()
    {
        base.Awake();
        originalScale = localScale;
    }
    protected void OnEnable()
    {
        StartMoving();
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        StopMoving();
    }

    protected void StartMoving(bool killActive = false)
    {
        if (health > 0f)
        {
            // Resumes a paused cycle unless killActive is set. Otherwise it kills any existing
            // coroutine first, so two cycles never run together. Nothing starts while health is
            // zero or below.
            if (!killActive && moveHandle.IsAliveAndPaused)
            {
                Timing.ResumeCoroutines(moveHandle);
            }
            else
            {
                Timing.KillCoroutines(moveHandle);
                moveHandle = Timing.RunCoroutine(Move(), Segment.FixedUpdate, gameObject);
            }
        }
    }
    protected void StopMoving()
    {
        Timing.PauseCoroutines(moveHandle);
    }

    protected IEnumerator<float> Move()
    {
        float progress = 0f;
        // Needs at least one path point. The creature starts 0.55 below that point at zero scale
        // and stays hidden for a random 0 to 3 s.
        Vector2 startPosition = new Vector2(pathPoints[0].x, pathPoints[0].y - 0.55f);
        position = startPosition;
        localScale = Vector3.zero;
        yield return Timing.WaitForSeconds(Random.Range(0f, 3f));
        while (progress < 1f)
        {
            localScale = Vector3.Lerp(Vector3.zero, originalScale, uMath.SmoothStep(progress));
            position = Vector2.Lerp(startPosition, pathPoints[0], uMath.SmoothStep(progress));
            // With scaleSpeed 8, progress reaches 1 after one eighth of a second of summed
            // deltaTime.
            progress += Time.deltaTime * scaleSpeed;
            yield return Timing.WaitForOneFrame;
        }
        localScale = originalScale;
        // swim to other side of pond
        SetAnimatorBool(animationNameMove, true);
        for (int i = 0; i < pathPoints.Count; i++)
        {
            Vector2 point = pathPoints[i];
            // Flips only when the next point lies more than 0.5 units toward the side the creature
            // is not facing, so nearly vertical segments keep the current facing.
            float direction = (point - position).x;
            if (direction > 0.5f && currentDirection == Direction2D.Left ||
               direction < -0.5f && currentDirection == Direction2D.Right)
                Flip();
            while (!position.Overlap(point, 0.1f))
            {
                position = Vector2.MoveTowards(position, point, moveSpeed * Time.deltaTime);
                yield return Timing.WaitForOneFrame;
            }
        }
        SetAnimatorBool(animationNameMove, false);
        yield return Timing.WaitForSeconds(1f);
        // Turns around at the far end, then retraces the path from the last point back to the
        // first.
        Flip();
        yield return Timing.WaitForSeconds(2.5f);
        // swim back
        SetAnimatorBool(animationNameMove, true);
        for (int i = pathPoints.Count - 1; i >= 0; i--)
        {
            Vector2 point = pathPoints[i];
            float direction = (point - position).x;
            if (direction > 0.5f && currentDirection == Direction2D.Left ||
               direction < -0.5f && currentDirection == Direction2D.Right)
                Flip();
            while (!position.Overlap(point, 0.1f))
            {
                position = Vector2.MoveTowards(position, point, moveSpeed * Time.deltaTime);
                yield return Timing.WaitForOneFrame;
            }
        }
        SetAnimatorBool(animationNameMove, false);
        yield return Timing.WaitForSeconds(0.75f);
        progress = 0f;
        startPosition = position;
        originalScale = localScale;
        while (progress < 1f)
        {
            localScale = Vector3.Lerp(originalScale, Vector3.zero, uMath.SmoothStep(progress));
            position = Vector2.Lerp(pathPoints[0], startPosition, uMath.SmoothStep(progress));
            // Shrinks 1.3 times faster than it grew.
            progress += Time.deltaTime * scaleSpeed * 1.3f;
            yield return Timing.WaitForOneFrame;
        }
        localScale = Vector3.zero;
        yield return Timing.WaitForSeconds(CRandom.RangeS(3f, 6f));
        // Kills this coroutine through moveHandle and launches a new one, so the next cycle begins
        // again with the random delay and the rise.
        StartMoving(true);
    }

    //Damage
    public override void TakeDamage(int amount, VelsaVel.EasyEntities.DamageType type)
    {
        // Damage applies only when the creature's facing differs from Player.FacingDirection;
        // otherwise the hit is deflected and does no harm.
        if (currentDirection != Player.FacingDirection)
        {
            base.TakeDamage(amount, type);
        }
        else
        {
            Deflect();
        }
    }
    protected void Deflect()
    {
        // The deflect animator bool also works as a lock: while it is set, further deflects are
        // ignored. ResetDeflectState clears it after deflectTime, and since it is invoked by name,
        // renaming that method stops the reset.
        if (ableToDie && !IsDead && !GetAnimatorBool(animationNameDeflect))
        {
            SetAnimatorBool(animationNameDeflect, true);
            var clip = deflectAudioClips.RandomItem();
            EasyAudioCore.PlayClip(clip.clip, clip.volume, VelsaVel.EasyAudio.AudioType.Creature, null, null, null, null, transform, null, null, 120f, 5f, 25f);
            Invoke("ResetDeflectState", deflectTime);
        }
    }
    protected void ResetDeflectState()
    {
        SetAnimatorBool(animationNameDeflect, false);
    }

    //Die & Respawn
    protected override void Die(VelsaVel.EasyEntities.DamageType damageType = VelsaVel.EasyEntities.DamageType.Default)
    {
        base.Die(damageType);
        // Pauses the cycle rather than killing it, so Respawn resumes it in the middle of the
        // path.
        StopMoving();
        foreach (Collider2D collider in colliders)
        {
            if (collider != null) collider.enabled = false;
        }
    }
    protected override void Respawn()
    {
        base.Respawn();
        StartMoving();
        foreach (Collider2D collider in colliders)
        {
            if (collider != null) collider.enabled = true;
        }
    }

    // Editor Draw
    protected override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();
        if (pathPoints.Count > 1)
        {
            for (int i = 0; i < pathPoints.Count - 1; i++)
            {
                int index = i + 1;
                Gizmos.color = Color.red;
                Gizmos.DrawLine(pathPoints[i], pathPoints[index]);
            }
        }
    }
}
