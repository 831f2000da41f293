/*
 * Runs a ground creature that wanders at random, runs from the player or chases it while the
 * shared playerState is Angry, and otherwise hunts and attacks the nearest active florp. Awake
 * starts several repeating timers: FlorpCheck picks a target, PhysicsUpdate works out tooClose and
 * atTarget every 0.1 s, RandomlyJump makes it jump, and Randomize rerolls its movement values. A
 * MEC coroutine samples the position every 0.5 s to set isPhysicallyMoving and isStuck.
 * FixedUpdate reads all of these flags to choose one movement branch. Outside Angry, TakeDamage is
 * ignored and only TakeDirectDamage can hurt it.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;
using VelsaVel.EasyAudio;
using AudioType = VelsaVel.EasyAudio.AudioType;

public class Rockzin : Creature
{
    /// <summary>
    /// Static, so one value is shared by every Rockzin; setting it to Angry switches them all from
    /// florp hunting to dealing with the player at once.
    /// </summary>
    public static State playerState;
    public bool randomlyWalk = true;
    public bool canAttackFlorps;
    public bool facePlayer;
    /// <summary>
    /// Each Vector2 is a min/max pair that Randomize draws walkSpeed, jumpForce and fleeRadius
    /// from.
    /// </summary>
    public Vector2 randomWalkSpeed = new Vector2(3, 6);
    public Vector2 randomJumpForce = new Vector2(4, 6);
    public Vector2 randomFleeRadius = new Vector2(9, 14);
    [SerializeField] private float walkSpeed = 4.5f;
    [SerializeField] private float jumpForce = 5;
    [SerializeField] private float fleeRadius = 11.5f;
    [SerializeField] private bool walk;
    /// <summary>
    /// Only true while playerState is Angry and the player is within fleeRadius; PhysicsUpdate
    /// refreshes it every 0.1 s.
    /// </summary>
    [SerializeField] private bool tooClose = false;
    /// <summary>
    /// Direction sign passed to Walk; while it is 0, Jump and StuckJumpCheck do nothing.
    /// </summary>
    [SerializeField] private int direction = 0;
    private bool jumpCooled = true;
    /// <summary>
    /// Set for 4 s after the creature is found outside villageBounds; while set, the flee direction
    /// is forced back toward the inside.
    /// </summary>
    private bool goBack;
    private bool atTarget;
    private FlorpHealth currentTarget;
    private bool isPhysicallyMoving;
    private bool isStuck;

    public AudioSource walkAudio, runAudio;
    /// <summary>
    /// Holds a min x in x and a max x in y, both in world units along the horizontal axis.
    /// </summary>
    public static Vector2 villageBounds = new Vector2(1220.36f, 1429.3f);
    public FlorpHealth TargetFlorp => currentTarget;
    private bool IsTargetFlorpValid => IsHuntingFlorps && currentTarget != null && currentTarget.IsActive;
    private bool IsHuntingFlorps => canAttackFlorps && health > 0 && gameObject.activeInHierarchy && playerState != State.Angry;
    /// <summary>
    /// An attack needs the cooldown to be elapsed, no attack in progress, a live florp target, and
    /// the creature within 2 units of it.
    /// </summary>
    private bool IsAtFlorpTargetAndCanAttack => (attackTimer >= timeBetweenAttack && !attacking && IsHuntingFlorps && IsTargetFlorpValid && atTarget);

    private bool IsFacePlayerAllowed
    {
        get
        {
            // Facing the player is only an idle behaviour, so it is turned off while a florp is
            // targeted or while the creature is moving.
            if (IsTargetFlorpValid) return false;
            if (IsRigidbodyMoving || isPhysicallyMoving) return false;
            return facePlayer;
        }
    }

    private CoroutineHandle isMovingCheckHandle;

    protected override void Awake()
    {
        base.Awake();
        RunIsMovingCheck();
        // Each interval is drawn once here, so every Rockzin keeps its own fixed rhythm and the
        // instances do not tick in step.
        InvokeRepeating(nameof(FlorpCheck), 0.1f, CRandom.Range(2f, 3f));
        InvokeRepeating(nameof(PhysicsUpdate), 0.1f, 0.1f);
        InvokeRepeating(nameof(RandomlyJump), CRandom.Range(4f, 8f), CRandom.Range(4f, 8f));
        InvokeRepeating(nameof(Randomize), CRandom.Range(2f, 5f), CRandom.Range(2f, 5f));
        RokzinsManager.Register(this);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        RokzinsManager.Deregister(this);
        // The moving check reschedules itself, so it has to be stopped explicitly here.
        Timing.KillCoroutines(isMovingCheckHandle);
    }

    private void FlorpCheck()
    {
        // Runs only every 2 to 3 s, so currentTarget can briefly point at a florp that is no
        // longer the closest.
        if (IsHuntingFlorps)
            currentTarget = FlorpsManager.GetClosestActiveFlorp(Position);
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();

        tooClose = playerState == State.Angry ? PlayerPos.Overlap(Position, fleeRadius) : false;

        // Uses half the flee radius; with fleeRadius 11.5 the "Player Close" flag turns on within
        // 5.75 units.
        if (canAttack && SafeAnimator.isActiveAndEnabled)
            SafeAnimator.SetBool("Player Close", PlayerPos.Overlap(Position, fleeRadius * 0.5f));

        // atTarget keeps its last value while there is no target, but every place that reads it
        // also checks for a valid target.
        if (!canAttackFlorps || currentTarget == null)
            return;

        if (currentTarget != null)
            atTarget = gameObject.Overlap(currentTarget.gameObject, 2);
    }

    protected override void Update()
    {
        base.Update();

        // In Angry mode the florp attack and target clearing are skipped, so a florp target stays
        // stored until the mode ends.
        if (playerState == State.Angry)
            return;

        if (IsAtFlorpTargetAndCanAttack)
            Attack();

        if (!IsTargetFlorpValid && currentTarget != null)
            currentTarget = null;
    }

    private void FixedUpdate()
    {
        // When either the creature or the player is dead, Walk is called with walking false so
        // movement, walk audio and animations stop.
        if (health <= 0 || playerHealth <= 0)
        {
            Walk(walkSpeed, direction, walkAudio.gameObject, false, "Walking");
            if (runAudio != null) runAudio.gameObject.SetActiveSafe(false);
            SetBoolAnim("Sprinting", false);
            return;
        }

        // Reduces to randomlyWalk && walk && (canAttack || !tooClose); a non-attacker that is too
        // close skips this branch and flees instead.
        if (randomlyWalk && walk && ((tooClose == false && canAttack == false) || canAttack))
        {
            Walk(walkSpeed, direction, walkAudio.gameObject, true, "Walking");
            if (runAudio != null) runAudio.gameObject.SetActiveSafe(false);
            SetBoolAnim("Sprinting", false);
            FlipWork();
        }
        else if (tooClose || IsTargetFlorpValid)
        {
            if (canAttack == false)
            {
                // Picks the direction away from the player.
                direction = Position.FindDirection(PlayerPos) * -1;

                if (Position.x < villageBounds.x || Position.x > villageBounds.y)
                {
                    // The !goBack guard schedules only one ResetBack per 4 s window.
                    if (!goBack)
                    {
                        goBack = true;
                        Invoke(nameof(ResetBack), 4);
                    }
                }

                if (goBack)
                {
                    // Within 6 units of either edge, the direction turns inward; with x at 1224,
                    // 1224 < 1220.36 + 6 gives direction 1.
                    if (Position.x < villageBounds.x + 6)
                        direction = 1;
                    else if (Position.x > villageBounds.y - 6)
                        direction = -1;
                }

                // Flees at walkSpeed + 1 with the run audio, and mutes the walk audio so the two
                // sounds never overlap.
                Walk(walkSpeed + 1, direction, runAudio != null ? runAudio.gameObject : null, true, "Sprinting");
                walkAudio.gameObject.SetActiveSafe(false);
                FlipWork();
            }
            else if (!attacking)
            {
                // An attacker closes in at walkSpeed + 1, on the player in Angry mode and on the
                // florp otherwise.
                if (playerState == State.Angry)
                    direction = Position.FindDirection(PlayerPos);
                else if (IsTargetFlorpValid)
                    direction = Position.FindDirection(currentTarget.transform.position);

                Walk(walkSpeed + 1, direction, walkAudio.gameObject, true, "Walking");
                FlipWork();
            }
            else
            {
                // While an attack is playing, it stands still.
                Walk(walkSpeed, direction, walkAudio.gameObject, false, "Walking");
                if (runAudio != null) runAudio.gameObject.SetActiveSafe(false);
                SetBoolAnim("Sprinting", false);
            }
        }
        else
        {
            Walk(walkSpeed, direction, walkAudio.gameObject, false, "Walking");
            if (runAudio != null) runAudio.gameObject.SetActiveSafe(false);
            SetBoolAnim("Sprinting", false);
        }

        FacePlayerCheck();
    }

    private void RunIsMovingCheck()
    {
        // The Overwrite singleton on the stored handle keeps only one check running; IsMovingCheck
        // calls this again at its end, which makes a 0.5 s loop.
        isMovingCheckHandle = Timing.RunCoroutineSingleton(IsMovingCheck(), isMovingCheckHandle, Segment.Update, SingletonBehavior.Overwrite);
    }

    private IEnumerator<float> IsMovingCheck()
    {
        Vector2 position = Position;
        yield return Timing.WaitForSeconds(0.5f);
        // Only horizontal travel counts; moving 0.05 units in 0.5 s gives not moving, and with
        // walk set that also means stuck.
        isPhysicallyMoving = Mathf.Abs(position.x - Position.x) > 0.1f;
        isStuck = walk && !isPhysicallyMoving;
        RunIsMovingCheck();
    }

    private void FacePlayerCheck()
    {
        if (IsFacePlayerAllowed)
        {
            // && binds tighter than ||, so this flips whenever the creature faces away from the
            // player's side.
            if (!facingRight && PlayerPos.x > Position.x || facingRight && PlayerPos.x < Position.x)
                this.Flip();
        }
    }

    public void Move(int newDirection)
    {
        direction = newDirection;
        walk = true;
        randomlyWalk = true;
    }

    public void Move(GameObject moveTowards)
    {
        // Same as requiring either no target or a target whose health is above 0.
        if ((currentTarget == null || currentTarget != null && currentTarget.currentHealth > 0))
        {
            direction = Position.FindDirection(moveTowards.transform.position);
            walk = true;
            randomlyWalk = true;
        }
    }

    protected override void Walk(float speed, int direction, GameObject walkingAudio, bool walking, string walkAnimName = "Walking")
    {
        base.Walk(speed, direction, walkingAudio, walking, walkAnimName);
        // The stuck jump is only tried on frames where movement is actually requested.
        if (walking)
            StuckJumpCheck();
    }

    protected override void GiveDamage()
    {
        // In Angry mode the base damage logic applies; otherwise only a living florp in reach
        // takes the hit.
        if (playerState == State.Angry)
        {
            base.GiveDamage();
            return;
        }

        if (IsTargetFlorpValid && atTarget)
        {
            if (currentTarget.currentHealth > 0)
                currentTarget.TakeDamage(attackDamage);

            // Without an attack animation, ResetAttack runs at half the interval; with
            // timeBetweenAttack 1 that is 0.5 s.
            if (!hasAttackAnim)
                Invoke(nameof(ResetAttack), timeBetweenAttack / 2);
        }
    }

    private void ResetBack()
    {
        goBack = false;
    }

    public override void TakeDamage(int amount)
    {
        // Outside Angry mode, incoming damage through this path is dropped completely.
        if (playerState == State.Angry)
            base.TakeDamage(amount);
    }

    public void TakeDirectDamage(int amount)
    {
        // Skips the Angry check above, so this is the only way to hurt the creature outside Angry
        // mode.
        base.TakeDamage(amount);
    }

    protected override void Die()
    {
        // Drops one item for each count rolled here; a roll of 0 drops nothing.
        int baserandom = CRandom.Range(0, 3);
        if (baserandom > 0)
            for (int i = 0; i < baserandom; i++)
                DropItem(1, 1, 129);
        base.Die();
    }

    protected override void Attack()
    {
        // When the attack is not allowed, resetting attackTimer makes IsAtFlorpTargetAndCanAttack
        // wait a full interval again.
        if (playerState == State.Angry || currentTarget != null && canAttackFlorps && atTarget)
            base.Attack();
        else
            attackTimer = 0;
    }

    private void StuckJumpCheck()
    {
        if (direction != 0 && isStuck)
            Jump();
    }

    private void RandomlyJump()
    {
        if (isPhysicallyMoving)
            Jump();
    }

    public void Jump()
    {
        // jumpCooled limits jumps to one per 0.3 s, and direction 0 means no movement is wanted.
        if (health > 0 && playerHealth > 0 && jumpCooled && direction != 0)
            JumpWork();
    }

    private void JumpWork()
    {
        rigidbody2d.Jump(jumpForce);
        EasyAudioCore.PlayClip("jump", null, AudioType.Creature, null, null, null, null, transform, null, null, 120f, 5f, 25f);
        jumpCooled = false;
        Invoke(nameof(CoolJump), 0.3f);
    }

    private void CoolJump()
    {
        jumpCooled = true;
    }

    private void RandomizeAttack()
    {
        SetIntAnim("Attack Varient", CRandom.Range(1, 3));
    }

    private void RandomizeIdle()
    {
        SetIntAnim("Idle Varient", CRandom.Range(1, 3));
    }

    private void Randomize()
    {
        // Rerolls walk and direction through Extensions.Randomize, then draws fresh speed, jump
        // force and flee radius from their ranges.
        walk = Extensions.Randomize(walk, 1, 3);
        direction = Extensions.Randomize(direction, -1, 1);
        walkSpeed = CRandom.Range(randomWalkSpeed);
        jumpForce = CRandom.Range(randomJumpForce);
        fleeRadius = CRandom.Range(randomFleeRadius);
    }
}
