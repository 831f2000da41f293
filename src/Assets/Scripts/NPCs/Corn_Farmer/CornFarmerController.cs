/*
 * Moves a farmer NPC left and right on a Rigidbody2D, either chasing the player inside an x range
 * or walking back to a home point. OnPreCustomUpdate takes a snapshot of movement and position,
 * and OnPostCustomUpdate compares against it. From that comparison it picks a mode, sets the speed
 * and animation flags, jumps when grounded but stuck, starts or stops footstep audio and updates
 * facing. FixedUpdate then turns that speed and TargetDirection into horizontal velocity.
 * CornFarmer.Instance supplies the chase and talk flags.
 */
using System;
using VelsaVel.EasyAudio;
using UnityEngine;
using AudioType = VelsaVel.EasyAudio.AudioType;

public class CornFarmerController : CustomUpdateMonoBehaviour
{
  public float jumpHeight = 1100f;
  public float maxSpeed = 5f;
  public float maxSpeedAngry = 7f;
  [Space(4f)]
  public Transform jumpCheck;
  public Transform home;
  public LayerMask whatIsGround;
  private float activeMovementSpeedModifer;
  private float targetRange = 3f;
  private Rigidbody2D rigidbody2D;
  private Vector2 previousPosition = Vector2.zero;
  private bool PreviouslyIsMoving;
  private Animator animator;
  private CircleCollider2D groundCollider;
  public Vector2 bounds;
  [SerializeField]
  private AudioClip walkingAudioClip;
  [SerializeField]
  private float walkingClipsVolume = 0.7f;
  [SerializeField]
  private AudioClip sprintingAudioClip;
  [SerializeField]
  private AudioClip jumpAudioClip;
  [SerializeField]
  private float jumpClipVolume = 0.15f;
  private readonly string audioTag = "corn-farmer-controller";

  private Vector2 position
  {
    get => (Vector2) this.transform.position;
    set => this.transform.position = (Vector3) value;
  }

  private Transform Target
  {
    // The player is the target only while chasing is allowed and the farmer is inside the bounds.
    // In every other case the target is home.
    get => this.IsAllowed ? (this.IsInBounds ? Player.instance.transform : this.home.transform) : this.home.transform;
  }

  private int TargetDirection
  {
    get
    {
      // Gives 0 within targetRange (3 units) of the target, which stops the farmer. Otherwise it
      // gives -1 or 1 toward the target's x.
      return CMath.Overlap(this.position, (Vector2) this.Target.position, this.targetRange) ? 0 : ((double) this.position.x > (double) this.Target.position.x ? -1 : 1);
    }
  }

  private float horizontalVelocity
  {
    get => this.rigidbody2D.velocity.x;
    set => this.rigidbody2D.velocity = new Vector2(value, this.rigidbody2D.velocity.y);
  }

  private bool IsMoving => (double) Mathf.Abs(this.horizontalVelocity) > 0.10000000149011612;

  private bool IsGrounded
  {
    get => ((Collider2D) this.groundCollider).IsTouchingLayers((int) this.whatIsGround);
  }

  private bool IsAtHome
  {
    get => CMath.Overlap(this.position, (Vector2) this.home.position, this.targetRange);
  }

  private bool IsInBounds
  {
    get
    {
      return (double) this.position.x > (double) this.bounds.x && (double) this.position.x < (double) this.bounds.y;
    }
  }

  private bool IsPlayerInBounds
  {
    get
    {
      return (double) Player.Position.x > (double) this.bounds.x && (double) Player.Position.x < (double) this.bounds.y;
    }
  }

  private bool IsFacingRight
  {
    get => (double) this.transform.localScale.x > 0.0;
  }

  private bool IsAllowed
  {
    get
    {
      return (UnityEngine.Object) CornFarmer.Instance != (UnityEngine.Object) null && CornFarmer.Instance.playerAvoiding;
    }
  }

  private bool IsTalking
  {
    get
    {
      return (UnityEngine.Object) CornFarmer.Instance != (UnityEngine.Object) null && CornFarmer.Instance.IsTalking;
    }
  }

  protected override void Awake()
  {
    base.Awake();
    this.rigidbody2D = this.GetComponent<Rigidbody2D>();
    this.animator = this.GetComponent<Animator>();
    this.groundCollider = this.GetComponent<CircleCollider2D>();
  }

  /// <summary>
  /// For example, at angry speed 7 with the target to the left, the x velocity becomes -7 and the
  /// current y velocity is kept.
  /// </summary>
  private void FixedUpdate() => this.horizontalVelocity = this.activeMovementSpeedModifer * (float) this.TargetDirection;

  protected override void OnPreCustomUpdate()
  {
    // This snapshot must run before OnPostCustomUpdate, which compares against it to find stuck
    // frames and movement that has just started or stopped.
    this.PreviouslyIsMoving = this.IsMoving;
    this.previousPosition = this.position;
  }

  protected override void OnPostCustomUpdate()
  {
    bool isGrounded = this.IsGrounded;
    // The farmer counts as stuck when it moved less than 0.1 on x since the snapshot, even when it
    // is standing still on purpose. JumpCheck is only reached in the moving modes.
    bool isStuck = (double) Mathf.Abs(this.previousPosition.x - this.position.x) < 0.10000000149011612;
    bool canSprint = false;
    // Chasing also applies when only the player is inside the bounds. Target then still points
    // home, so the farmer runs home at angry speed.
    if (!this.IsTalking && this.IsAllowed && (this.IsInBounds || this.IsPlayerInBounds))
    {
      canSprint = true;
      this.animator.SetBool("Walking", false);
      this.animator.SetBool("Walking Angry", true);
      this.activeMovementSpeedModifer = this.maxSpeedAngry;
      this.JumpCheck(isGrounded, isStuck);
    }
    else if (!this.IsTalking && !this.IsAtHome)
    {
      this.animator.SetBool("Walking", true);
      this.animator.SetBool("Walking Angry", false);
      this.activeMovementSpeedModifer = this.maxSpeed;
      this.JumpCheck(isGrounded, isStuck);
    }
    else
    {
      this.animator.SetBool("Walking", false);
      this.animator.SetBool("Walking Angry", false);
      this.activeMovementSpeedModifer = 0.0f;
    }
    // Audio only reacts to changes in movement: a clip starts when movement begins and the tagged
    // sound fades out over 0.2 s when it stops. Both walk and sprint clips use walkingClipsVolume.
    if (!this.PreviouslyIsMoving && this.IsMoving)
      EasyAudioCore.PlayClip(canSprint ? this.sprintingAudioClip : this.walkingAudioClip, new float?(this.walkingClipsVolume), new AudioType?(AudioType.Creature), new float?(), new bool?(), new bool?(true), this.audioTag, this.transform);
    else if (this.PreviouslyIsMoving && !this.IsMoving)
      EasyAudioCore.Stop(this.audioTag, 0.2f);
    this.FlipCheck(this.IsMoving);
  }

  private void JumpCheck(bool isGrounded, bool isStuck)
  {
    // Jumps only when the farmer is on ground and also stuck, which lets it hop over obstacles
    // blocking its way.
    if (!isGrounded || !isStuck)
      return;
    this.Jump();
  }

  private void FlipCheck(bool isMoving)
  {
    if (isMoving)
    {
      // While moving, the farmer turns only if its velocity points more than 0.1 the opposite way
      // from its facing.
      if ((!this.IsFacingRight || (double) this.horizontalVelocity >= -0.10000000149011612) && (this.IsFacingRight || (double) this.horizontalVelocity <= 0.10000000149011612))
        return;
      this.Flip();
    }
    else
    {
      // While idle, the farmer turns to face the player's side.
      if ((!this.IsFacingRight || (double) Player.Position.x >= (double) this.position.x) && (this.IsFacingRight || (double) Player.Position.x <= (double) this.position.x))
        return;
      this.Flip();
    }
  }

  private void Flip()
  {
    // Facing is stored only in the sign of the x scale, which IsFacingRight reads back.
    this.transform.localScale = new Vector3(-this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);
  }

  private void Jump()
  {
    // A single upward force of jumpHeight is applied on this frame.
    this.rigidbody2D.AddForce(new Vector2(0.0f, this.jumpHeight));
    EasyAudioCore.PlayClip(this.jumpAudioClip, new float?(this.jumpClipVolume), new AudioType?(AudioType.Creature), new float?(), new bool?(), new bool?(), (string) null, this.transform);
  }

  private void OnDrawGizmosSelected()
  {
    Gizmos.color = new Color(1f, 0.0f, 0.0f, 0.15f);
    // Shades the chase range as a translucent red box spanning bounds.x to bounds.y, centred at
    // their midpoint, at y 10 and 70 units tall.
    Gizmos.DrawCube(new Vector3(Mathf.Lerp(this.bounds.x, this.bounds.y, 0.5f), 10f, 0.0f), new Vector3(this.bounds.y - this.bounds.x, 70f, 0.0f));
  }
}
