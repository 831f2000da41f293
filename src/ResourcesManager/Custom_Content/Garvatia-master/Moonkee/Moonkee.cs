using System.Collections.Generic;

using UnityEngine;
using VelsaVel.EasyEntities;

using MEC;
using static GameControlDim;

/// <summary>
/// A monster with multiple types.
/// </summary>
public class Moonkee : BaseCreature {

    /// <summary>
    /// The different moonkee types.
    /// </summary>
    protected enum Type {
        /// <summary>
        /// The int value goes to the animator (0 innocent, 1 spear, 2 dart), so reordering these
        /// changes the animations.
        /// </summary>
        Innocent,
        Spear,
        Dart,
    }


    #region Variables

    [Space(10)]
    [SerializeField]
    protected Type type;

    [SerializeField]
    [Tooltip("If nervous, this moonkee will run away from the player even when not angry at the player.")]
    protected bool nervous;

    [SerializeField]
    protected GameObject dartPrefab;

    // The state of all Moonkees. If angry all Moonkees will be hostile toward the player.
    internal static bool angryAtPlayer;


    [Space(4)]
    [SerializeField]
    protected float walkSpeed = 2.5f;

    [SerializeField]
    protected float sprintSpeed = 4f;

    [SerializeField]
    protected float jumpForce = 12f;

    [SerializeField]
    protected float climbSpeed = 5f;


    [Space(4)]
    [SerializeField]
    internal bool walkRandomly;

    /// <summary>
    /// x is the left offset and y is the right offset from the spawn x. For example, (-2, 2) at x =
    /// 10 gives 8 to 12.
    /// </summary>
    [SerializeField]
    internal Vector2 walkBounds = new Vector2(-2f, 2f);

    protected Vector2 randomWalkTarget = Vector2.zero;

    /// <summary>
    /// Zero means not computed yet. Bounds that resolve to exactly (0, 0) are recomputed on every
    /// read.
    /// </summary>
    protected Vector2 cachedWorldSpaceWalkBounds = Vector2.zero;


    /// <summary>
    /// Both ranges are overwritten with random values in Start.
    /// </summary>
    protected float fleeRange = 16f;

    protected float dartRange = 12f;


    [Space(4)]
    [SerializeField]
    protected AudioClipData[] happyIdleAudios;

    [SerializeField]
    protected AudioClipData[] angryAudios;

    [SerializeField]
    protected AudioClipData[] worriedAudios;


    [SerializeField]
    protected AudioClipData jumpAudio;

    [SerializeField]
    protected AudioClipData sprintAudio;


    [Space(2)]
    [SerializeField]
    protected AudioClipData[] spearAttackAudios;

    [SerializeField]
    protected AudioClipData[] dartAttackAudios;


    [Space(4)]
    [SerializeField]
    [Tooltip("The animator name that is assigned for the type (0 = innocent, 1 = spear, 2 = dart).")]
    protected string animationNameType = "type";

    [SerializeField]
    protected string animationNameSprint = "sprinting";

    [SerializeField]
    protected string animationNameClimb = "climbing";

    [SerializeField]
    protected string animationNameHarvest = "harvesting";


    protected CoroutineHandle customUpdateHandle;


    protected MoonkeeTreeZone activeTreeZone = null;

    protected MoonkeeHarvestZone activeHarvestZone = null;

    #endregion


    #region Properties

    // Returns true if this moonkee is the innocent type.
    protected bool IsInnocentType => type == Type.Innocent;

    // Returns true if this moonkee is the dart type.
    protected bool IsDartType => type == Type.Dart;


    // Returns 1 if the target is to the right, -1 if not, 0 when not walking randomly.
    protected int RandomWalkDirectionToTarget {
        get {
            // 0 means no random walk. IsNearRandomWalkTarget and IsRandomlyWalking both treat it
            // that way.
            if (!walkRandomly) {
                return 0;
            }
            var direction = (randomWalkTarget - position).x;
            // A target at exactly the same x counts as left (-1).
            return direction > 0f ? 1 : -1;
        }
    }

    // Returns the walk bounds offset by the spawn position.
    internal Vector2 WorldSpaceWalkBounds {
        get {
            // Cache world space walk bounds for performancef
            if (Application.isPlaying && cachedWorldSpaceWalkBounds != Vector2.zero) {
                return cachedWorldSpaceWalkBounds;
            }

            // Calculate world space walk bounds and cache it for future performance if it hasn't been cached yet.
            var worldSpaceOffset = walkBounds;
            worldSpaceOffset.x += transform.position.x;
            worldSpaceOffset.y += transform.position.x;
            cachedWorldSpaceWalkBounds = worldSpaceOffset;
            return worldSpaceOffset;
        }
    }


    // Returns true if the moonkee is within the set walk bounds.
    protected bool IsWithinWalkBounds => position.x > WorldSpaceWalkBounds.x && position.x < WorldSpaceWalkBounds.y;

    // Returns true if the moonkee is near the random walk target.
    protected bool IsNearRandomWalkTarget => RandomWalkDirectionToTarget == 0 || CMath.Overlap(position, randomWalkTarget, 0.2f);

    // Returns true if this moonkee is walking randomly.
    protected bool IsRandomlyWalking => IsMovementAllowed && !angryAtPlayer && !(type == Type.Innocent && nervous && IsPlayerInLargerFleeRange) && RandomWalkDirectionToTarget != 0 && !IsNearRandomWalkTarget;
    
    // Returns true if this moonkee is fleeing from the player.
    protected bool IsFleeing => IsMovementAllowed && ((angryAtPlayer && IsPlayerInFleeRange) || (nervous && IsPlayerInFleeRange));

    // Returns true if this moonkee is chasing as a spear warrior.
    protected bool IsChasingAsWarrior => IsMovementAllowed && angryAtPlayer && IsPlayerInChaseRange && !attacking;

    // Returns true if this moonkee is chasing as a dart warrior.
    protected bool IsChasingAsDartWarrior => IsChasingAsWarrior && !IsPlayerInDartRange;


    // Returns true if the player is within chase range.
    protected bool IsPlayerInChaseRange => CMath.Overlap(position, playerPosition, 100f);
        
    // Returns true if the player is within flee range.
    protected bool IsPlayerInFleeRange => CMath.Overlap(position, playerPosition, fleeRange);

    // Returns true if the player is within larger flee range.
    protected bool IsPlayerInLargerFleeRange => CMath.Overlap(position, playerPosition, fleeRange * 1.5f);

    // Returns true if the player is within dart range.
    protected bool IsPlayerInDartRange => CMath.Overlap(position, playerPosition, dartRange);


    // Returns true if this moonkee is allowed to move.
    protected bool IsMovementAllowed => health > 0f && allowed && MoonkeesManager.IsPointWithinJungleBounds(playerPosition);

    #endregion


    #region Main Methods

    // Start is called before the first frame update.
    protected void Start() {
        // Randomised per instance. Speeds vary by plus or minus 20%, e.g. a walk speed of 2.5
        // becomes 2.0 to 3.0.
        fleeRange = CRandom.Range(15.2f, 18.5f);
        dartRange = CRandom.Range(8.75f, 11.75f);

        walkSpeed = CRandom.Range(walkSpeed * 0.8f, walkSpeed * 1.2f);
        sprintSpeed = CRandom.Range(sprintSpeed * 0.8f, sprintSpeed * 1.2f);

        RunCustomUpdate();

        // Both cycles reschedule themselves indefinitely through Invoke.
        Invoke(nameof(RandomizeWalkDirectionCycle), CRandom.Range(1f, 4f));

        Invoke(nameof(PlayIdleAudioRandomlyCycle), CRandom.Range(2f, 5f));
    }

    // Called when the object become enabled and active.
    protected void OnEnable() {
        SetAnimatorInteger(animationNameType, (int)type);
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        // Ends the update loop and clears movement flags and sprint audio when the object is
        // destroyed.
        Timing.KillCoroutines(customUpdateHandle);
        StopMoving();
    }

    // Invokes PlayIdleAudio, then invokes itself with delay.
    protected void PlayIdleAudioRandomlyCycle() {
        PlayIdleAudio();
        Invoke(nameof(PlayIdleAudioRandomlyCycle), CRandom.Range(2f, 5f));
    }

    // Plays an idle audio.
    protected void PlayIdleAudio() {
        if (health > 0f) {
            if (type == Type.Innocent) {
                if (angryAtPlayer || (nervous && IsPlayerInLargerFleeRange)) {
                    PlayRandomAudio(worriedAudios);
                } else {
                    PlayRandomAudio(happyIdleAudios);
                }
            } else {
                PlayRandomAudio(angryAtPlayer ? angryAudios : happyIdleAudios);
            }
        }
    }

    // Invokes RandomizeWalkDirection, then invokes it self with delay.
    protected void RandomizeWalkDirectionCycle() {
        // Half the time the moonkee picks a new x inside the bounds at its current height.
        // Otherwise it targets its own position, which counts as arrived and makes it stand still.
        if (walkRandomly && CRandom.Bool) {
            randomWalkTarget = Vector2.Lerp(new Vector2(WorldSpaceWalkBounds.x, position.y), new Vector2(WorldSpaceWalkBounds.y, position.y), CRandom.Range(0f, 1f));
        } else {
            randomWalkTarget = position;
        }

        Invoke(nameof(RandomizeWalkDirectionCycle), CRandom.Range(1f, 4f));
    }

    // Called on trigger enter.
    protected override void OnTriggerEnter2D(Collider2D coll) {
        // Base handling runs first. A zone matches only if the collider sits on the same
        // GameObject as a registered zone.
        base.OnTriggerEnter2D(coll);
        // Try to get attached zones.
        var tree = MoonkeesManager.TryGetAttachedTreeZone(coll);
        var harvest = MoonkeesManager.TryGetAttachedHarvestZone(coll);

        // Try enter tree zone.
        if (tree != null) {
            activeTreeZone = tree;
            EnterTreeZone();
        }
        // Try enter harvest zone.
        if (harvest != null) {
            activeHarvestZone = harvest;
            EnterHarvestZone();
        }
    }

    // Called on trigger exit.
    protected override void OnTriggerExit2D(Collider2D coll) {
        base.OnTriggerExit2D(coll);
        var tree = MoonkeesManager.TryGetAttachedTreeZone(coll);
        var harvest = MoonkeesManager.TryGetAttachedHarvestZone(coll);
        // Try exit tree zone.
        if (tree != null) {
            // Leaving any tree zone clears the reference, even if another tree zone still
            // overlaps.
            activeTreeZone = null;
            ExitTreeZone();
        }

        // Try exit harvest zone.
        if (harvest != null) {
            activeHarvestZone = null;
            ExitHarvestZone();
        }
    }

    // Called when the entity enters a MoonkeeTreeZone.
    protected void EnterTreeZone() {

    }

    // Called when the entity exits a MoonkeeTreeZone.
    protected void ExitTreeZone() {
        
    }


    // Called when the entity enters an harvest zone.
    protected void EnterHarvestZone() {
        // Only calm innocents start harvesting. Exiting clears the animation regardless of anger.
        if (!angryAtPlayer && type == Type.Innocent) SetAnimatorBool(animationNameHarvest, true);
    }

    // Called when the entity exits an harvest zone.
    protected void ExitHarvestZone() {
        if (type == Type.Innocent) SetAnimatorBool(animationNameHarvest, false);
    }


    protected void RunCustomUpdate() {
        // Called from Start and again at the end of each pass, so the old handle is killed first
        // to keep a single loop running.
        Timing.KillCoroutines(customUpdateHandle);
        customUpdateHandle = Timing.RunCoroutine(CustomUpdate(), gameObject);
    }

    /// <summary>
    /// One pass runs random walking, then the type behaviour, then waits a frame and restarts.
    /// Movement is stopped only if something actually moved.
    /// </summary>
    protected IEnumerator<float> CustomUpdate() {
        bool moved = false;

        // Randomly walk.
        while (IsRandomlyWalking) {
            moved = true;

            SetHorizontalMove(walkSpeed, RandomWalkDirectionToTarget, true);
            FlipCheck();

            yield return Timing.WaitForOneFrame;
        }

        switch (type) {
            // Innocent fleeing, climbing when inside a tree zone.
            case Type.Innocent:
                while (IsFleeing) {
                    moved = true;

                    if (activeTreeZone != null) {
                        SetMove(sprintSpeed, new Vector2(0f, 1f), true, animationNameClimb, sprintAudio);
                        SetAnimatorBool(animationNameSprint, false);

                        FlipCheck();
                    } else {
                        SetHorizontalMove(sprintSpeed, (position - playerPosition).x > 0f ? 1 : -1, true, animationNameSprint, sprintAudio);
                        SetAnimatorBool(animationNameClimb, false);

                        FlipCheck();
                    }

                    yield return Timing.WaitForOneFrame;
                }
                break;

            // Spear logic.
            case Type.Spear:
                // Chase as warrior.
                while (IsChasingAsWarrior) {
                    moved = true;
                    SetHorizontalMove(sprintSpeed, (playerPosition - position).x > 0f ? 1 : -1, true, animationNameSprint, sprintAudio);

                    FlipCheck();

                    yield return Timing.WaitForOneFrame;
                }
                break;

            // Dart logic.
            case Type.Dart:
                while (IsChasingAsDartWarrior) {
                    moved = true;

                    SetHorizontalMove(sprintSpeed, (playerPosition - position).x > 0f ? 1 : -1, true, animationNameSprint, sprintAudio);

                    FlipCheck();

                    yield return Timing.WaitForOneFrame;
                }

                // Attack mid air.
                if (IsMovementAllowed && !attacking && IsPlayerInDartRange) {
                    Attack();
                }
                break;
        }

        if (moved) {
            StopMoving();
            PlayIdleAudio();
        }
        // Yields a frame before restarting so a pass with no movement still returns control each
        // frame.
        yield return Timing.WaitForOneFrame;

        RunCustomUpdate();
    }

    /// <summary>
    /// Stops moving this moonkee.
    /// </summary>
    protected void StopMoving() {
        // Clears the plain, climbing and sprinting variants so no animator flag or sprint audio is
        // left on.
        SetHorizontalMove(0f, 0, false);
        SetHorizontalMove(0f, 0, false, animationNameClimb);
        SetHorizontalMove(0f, 0, false, animationNameSprint, sprintAudio);
    }

    #endregion


    #region Overrides

    // The monkee becomes angry when hit by the player.
    public override void TakeDamage(int amount, DamageType type) {
        base.TakeDamage(amount, type);

        // Being hit angers all moonkees and ends this one's harvesting animation.
        angryAtPlayer = true;
        ExitHarvestZone();
        StopMoving();
    }
    
    // Stops moving this moonkee when it dies.
    protected override void Die(DamageType damageType = DamageType.Default) {
        base.Die(damageType);

        StopMoving();
    }

    // Flips the moonkee to face the player, then attacks.
    protected override void Attack() {
        // Innocents never attack, and the other types attack only when angry.
        if (type != Type.Innocent && angryAtPlayer) {
            // Flip to face player.
            if ((playerPosition.x > position.x && currentDirection != Direction2D.Right) || (playerPosition.x < position.x && currentDirection != Direction2D.Left)) {
                Flip();
            }

            base.Attack();
        }
    }

    // Plays a random attack audio.
    protected override void PlayAttackAudio() {
        // The innocent type plays no attack audio.
        switch (type) {
            case Type.Spear:
                PlayRandomAudio(spearAttackAudios);
                break;

            case Type.Dart:
                PlayRandomAudio(dartAttackAudios);
                break;
        }
    }

    // Damages the player and instantiates a dart if dart type.
    protected override void GiveDamage() {
        base.GiveDamage();

        // Spawn a dart when it is the dart type.
        if (type == Type.Dart) {
            // The dart spawns 0.5 units ahead in the facing direction and 0.5 units up.
            PrefabManager.Instantiate(dartPrefab, new Vector2(transform.position.x + (currentDirection == Direction2D.Right ? 0.5f : -0.5f), transform.position.y + 0.5f));
        }
    }

    // Called when the object is selected in the hierarchy.
    protected override void OnDrawGizmosSelected() {
        base.OnDrawGizmosSelected();
        if (walkRandomly) {
            Gizmos.color = new Color(0f, 0f, 1f, 0.2f);
            Gizmos.DrawCube(randomWalkTarget, Vector3.one);

            Gizmos.color = Color.red;
            Gizmos.DrawLine(new Vector2(WorldSpaceWalkBounds.x, transform.position.y), new Vector2(WorldSpaceWalkBounds.y, transform.position.y));
        }
    }

    #endregion

}
