/*
 * Moves a crawler enemy sideways with a Rigidbody2D, wandering at random and fleeing the player
 * once scared. Three loops share state: PhysicsCheck sets nearPlayer every 0.1 s, RandomStuff
 * rerolls speed and wander choices every 2.2 to 5.5 s, and FixedUpdate applies velocity, facing
 * and stuck-reversal. Scared and NotScared toggle fleePlayer. ScareFriends spreads fear to every
 * crawler in the scene. Knockback blocks movement through the allowed flag.
 */
using UnityEngine;

public class CrawlerController : BaseController
{
  public Vector2 maxSpeed = new Vector2(7f, 10f);
  public float fleeRadius = 8f;
  public bool facingRight = true;
  private bool flipCooled = true;
  private bool allowed = true;
  private float speed;
  private GameObject walkAudio;
  private Rigidbody2D rigidbody2d;
  private CrawlerHealth heath;
  private Animator anim;
  private int direction;
  private bool nearPlayer;
  private bool fleePlayer;
  private bool walk;
  private Vector3 previous;
  /// <summary>
  /// Measured from how far the transform moved between physics frames, not read from the rigidbody.
  /// This lets FixedUpdate notice when the crawler is pushing but not moving.
  /// </summary>
  private Vector3 velocity;

  public bool Allowed
  {
    get => this.allowed;
    set => this.allowed = value;
  }

  private void Start()
  {
    // Child 0 is taken to be the walking-sound object. CrawlerHealth also toggles that same child
    // on death and respawn.
    this.walkAudio = this.transform.GetChild(0).gameObject;
    this.rigidbody2d = this.GetComponent<Rigidbody2D>();
    this.heath = this.GetComponent<CrawlerHealth>();
    this.anim = this.GetComponent<Animator>();
    this.CoolFlip();
    this.RandomStuff();
    this.InvokeRepeating("PhysicsCheck", 0.0f, 0.1f);
  }

  private void PhysicsCheck()
  {
    this.nearPlayer = ExtraFunctions.Overlap((Vector2) GameInfo.player.transform.position, (Vector2) this.transform.position, this.fleeRadius);
    if (!this.nearPlayer || !this.fleePlayer)
      return;
    // A scared crawler near the player takes its direction from FindDirection on each check,
    // replacing its random wander direction.
    this.direction = ExtraFunctions.FindDirection((Vector2) GameInfo.player.transform.position, (Vector2) this.transform.position);
  }

  private void FixedUpdate()
  {
    this.velocity = (this.transform.position - this.previous) / Time.deltaTime;
    this.previous = this.transform.position;
    if (this.heath.currentHealth > 0)
    {
      // Moves either when fleeing nearby or when wandering, and in both cases only while knockback
      // is not in effect.
      if (this.nearPlayer && this.fleePlayer && this.allowed || this.walk && this.allowed)
      {
        this.anim.SetBool("Walking", true);
        this.rigidbody2d.velocity = new Vector2((float) this.speed * (float) this.direction, this.rigidbody2d.velocity.y);
      }
      else
        this.anim.SetBool("Walking", false);
      // The ±1 dead zone keeps the crawler from flipping while it is nearly at rest.
      if ((double) this.rigidbody2d.velocity.x > 1.0 && !this.facingRight)
        this.facingRight = ExtraFunctions.Flip(this.gameObject, this.facingRight);
      else if ((double) this.rigidbody2d.velocity.x < -1.0 && this.facingRight)
        this.facingRight = ExtraFunctions.Flip(this.gameObject, this.facingRight);
    }
    else
      this.walkAudio.SetActive(false);
    // Keeps the walking-sound object active exactly when the Walking animation flag is set.
    if (this.walkAudio.activeSelf != this.anim.GetBool("Walking"))
      this.walkAudio.SetActive(this.anim.GetBool("Walking"));
    // Stuck reversal happens when the crawler is trying to move but its measured speed is below
    // 0.25. The direction is then reversed, and further reversals are blocked for 0.25 s so it
    // does not turn back and forth every frame.
    if ((double) Mathf.Abs(this.velocity.x) >= 0.25 || !this.allowed || !this.flipCooled || (!this.nearPlayer || !this.fleePlayer) && !this.walk)
      return;
    this.direction *= -1;
    this.Invoke("CoolFlip", 0.25f);
    this.flipCooled = false;
  }

  private void CoolFlip() => this.flipCooled = true;

  /// <summary>
  /// Blocks self-driven movement for knockTime seconds, which leaves the knockback velocity in
  /// place.
  /// </summary>
  public override void ApplyKnockback()
  {
    this.allowed = false;
    this.Invoke("FixKnockback", this.knockTime);
  }

  private void FixKnockback() => this.allowed = true;

  private void RandomStuff()
  {
    this.speed = CRandom.Range(this.maxSpeed.x, this.maxSpeed.y);
    // While fleeing near the player, this keeps the flee direction. Only the speed is rerolled.
    if (!this.fleePlayer || !this.nearPlayer)
    {
      this.walk = CRandom.Range(0, 3) == 0;
      this.direction = CRandom.Range(0, 2) != 0 ? 1 : -1;
      if (CRandom.Range(1, 3) == 1)
        this.heath.PlayAudio();
    }
    // Reschedules itself, so one call from Start keeps the loop going for the crawler's lifetime.
    this.Invoke("RandomStuff", (float) CRandom.Range(2.2f, 5.5f));
  }

  /// <summary>
  /// Disabling a crawler scares it and every other crawler. CrawlerHealth disables the controller
  /// on death, so a kill sets the whole group fleeing.
  /// </summary>
  private void OnDisable()
  {
    this.Scared();
    this.ScareFriends();
  }

  public void ScareFriends()
  {
    // The loop includes this crawler, so it also gets a NotScared timer.
    foreach (CrawlerController crawlerController in Object.FindObjectsOfType<CrawlerController>())
    {
      if ((Object) crawlerController != (Object) null)
      {
        crawlerController.Scared();
        crawlerController.Invoke("NotScared", (float) CRandom.Range(15, 30));
      }
    }
  }

  public void Scared() => this.fleePlayer = true;

  /// <summary>
  /// Fear does not end while the player is close. The check retries every 2 s until the player has
  /// left the flee radius.
  /// </summary>
  public void NotScared()
  {
    if (this.nearPlayer)
      this.Invoke("NotScared", 2f);
    else
      this.fleePlayer = false;
  }
}
