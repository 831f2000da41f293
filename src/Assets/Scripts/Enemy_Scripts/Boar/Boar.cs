/*
 * Drives a wandering creature that walks at random inside an x range and runs from the player only
 * while angry. Awake randomizes speed and flee radius, then starts two repeating timers.
 * PhysicsUpdate refreshes tooClose every 0.1 s, and Randomize rerolls walking and direction every
 * few seconds. FixedUpdate reads those flags to choose between wandering, fleeing and standing.
 * Damage makes the boar angry, and a Forgive timer later clears that anger.
 */
using System;
using UnityEngine;

public class Boar : Creature
{
  public State playerState;
  [SerializeField]
  private float walkSpeed = 3.5f;
  [SerializeField]
  private float fleeRadius = 11.5f;
  public Vector2 bounds = new Vector2(1799f, 1870.2f);
  public AudioSource walkAudio;
  public Vector2 randomWalkSpeed = new Vector2(3f, 6f);
  public Vector2 randomFleeRadius = new Vector2(12f, 16f);
  [SerializeField]
  private bool walk;
  [SerializeField]
  private bool tooClose;
  [SerializeField]
  private int direction;
  [SerializeField]
  private bool goBack;

  protected override void Awake()
  {
    base.Awake();
    this.walkSpeed = (float) CRandom.Range(this.randomWalkSpeed);
    this.fleeRadius = (float) CRandom.Range(this.randomFleeRadius);
    // The repeat intervals are fixed at Awake, so each boar keeps its own random rhythm for its
    // whole life.
    this.InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
    this.InvokeRepeating("Randomize", (float) CRandom.Range(2f, 5f), (float) CRandom.Range(2f, 5f));
  }

  protected override void PhysicsUpdate()
  {
    base.PhysicsUpdate();
    // Fleeing is only ever triggered while the boar is angry. A neutral boar ignores the player
    // however close the player is.
    if (this.playerState == State.Angry)
      this.tooClose = ExtraFunctions.Overlap(this.PlayerPos, this.Position, this.fleeRadius);
    else
      this.tooClose = false;
  }

  private bool inBounds
  {
    // The test is strict, so a boar standing exactly on either edge counts as out of bounds.
    get => (double) this.Position.x > (double) this.bounds.x && (double) this.Position.x < (double) this.bounds.y;
  }

  private int boundsDirection
  {
    get
    {
      // Within 4 units of the left edge this gives 1 and within 4 of the right edge it gives -1.
      // Elsewhere it keeps the current direction. With bounds (1799, 1870.2), x = 1801 gives 1 and
      // x = 1867 gives -1.
      return (double) this.Position.x < (double) this.bounds.x + 4.0 ? 1 : ((double) this.Position.x > (double) this.bounds.y - 4.0 ? -1 : this.direction);
    }
  }

  private void FixedUpdate()
  {
    ((Behaviour) this.walkAudio).enabled = this.health > 0;
    if (this.health <= 0)
    {
      // Dead boars still go through Walk with the moving flag off, so they stay still.
      this.Walk(this.walkSpeed, this.direction, this.walkAudio.gameObject, false, "Walking");
    }
    else
    {
      if (this.walk && !this.tooClose)
      {
        if (!this.inBounds)
          this.direction = this.boundsDirection;
        this.Walk(this.walkSpeed, this.direction, this.walkAudio.gameObject, true, "Walking");
        this.FlipWork();
      }
      else if (this.tooClose)
      {
        // Flee direction is FindDirection's result for the boar and player positions, with its
        // sign reversed.
        this.direction = ExtraFunctions.FindDirection(this.Position, this.PlayerPos) * -1;
        // goBack latches for 4 s once a fleeing boar leaves the bounds. During that time the
        // direction comes from boundsDirection instead of the flee direction, so the boar heads
        // back inside rather than running further out.
        if (!this.inBounds && !this.goBack)
        {
          this.goBack = true;
          this.Invoke("ResetBack", 4f);
        }
        if (this.goBack)
          this.direction = this.boundsDirection;
        // Fleeing moves 1 unit per second faster than the normal walk speed.
        this.Walk(this.walkSpeed + 1f, this.direction, this.walkAudio.gameObject, true, "Walking");
        this.FlipWork();
      }
      else
        this.Walk(this.walkSpeed, this.direction, this.walkAudio.gameObject, false, "Walking");
    }
  }

  private void ResetBack() => this.goBack = false;

  /// <summary>
  /// Each hit cancels the pending Forgive and schedules a new one 60 to 360 s away, so anger lasts
  /// from the last hit, not the first.
  /// </summary>
  public override void TakeDamage(int amount)
  {
    this.playerState = State.Angry;
    base.TakeDamage(amount);
    this.CancelInvoke("Forgive");
    this.Invoke("Forgive", CRandom.Range(60f, 360f));
  }

  protected override void Die()
  {
    // Forgive runs on death, so a respawned boar starts neutral.
    base.Die();
    this.Forgive();
  }

  public override void Respawn() => base.Respawn();

  private void Forgive() => this.playerState = State.Neutral;

  private void Randomize()
  {
    this.walk = CRandom.Boolean(1, 3);
    this.direction = CRandom.Direction;
    // Only about half of the rerolls also play a regular sound.
    if (!CRandom.Bool)
      return;
    this.PlayAudio(ClipType.Regular);
  }
}
