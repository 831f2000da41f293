/*
 * Handles the player's jump input, step and jump sounds, and halting when movement is disallowed.
 * Awake caches components, pads the extra-value lists, schedules Reset after 0.6 seconds and runs
 * JumpBoostCheck every second. Update starts the Jump coroutine only while the player is allowed,
 * grounded and cooled. When allowed is false, it zeroes horizontal motion instead. Jump clears
 * jumpCooled, restores it 0.3 seconds later, and keeps jumping set until the jump input is
 * released.
 */
using System.Collections;
using System.Collections.Generic;
using VelsaVel.EasyInventory;
using UnityEngine;

/// <summary>
/// displays the walking/sprinting particles in the player prefab, plays the step and jump audio, stops the player when 
/// movement is not allowed and controls primitive player jumps.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public List<AudioClip> jumpClips = new List<AudioClip>();
    public List<AudioClip> stepWalkClips = new List<AudioClip>();
    public List<AudioClip> stepSprintClips = new List<AudioClip>();
    public bool jumpCooled = true;
    public bool allowed = true;
    public Collider2D feetCollider;
    public AudioSource walkAudioSource;
    public AudioSource sprintAudioSource;
    public AudioSource attackAudioSource;
    public GameObject particals;
    public bool grounded;
    public bool facingRight;
    public bool fullyInWater;
    public bool semiInWater;
    public bool sprinting;
    bool jumping;
    public float currentJumpForceAdded;
    public Vector2 lastPos;
    public float fallAmount;
    public Animator anim;
    public AudioSource audioSource;
    public Rigidbody2D rigidbody2d;

    public List<Collider2D> colliders = new List<Collider2D>();

    // Vector2s
    Vector2 primVelocity = new();

    public Vector2 velocity
    {
        get { return rigidbody2d.velocity; }
        set { rigidbody2d.velocity = value; }
    }

    /// <summary>
    /// Component-wise absolute velocity, so (-3, 2) becomes (3, 2).
    /// </summary>
    public Vector2 velocityAbs { get { return new Vector2(Mathf.Abs(rigidbody2d.velocity.x), Mathf.Abs(rigidbody2d.velocity.y)); } }
    private Vector2 primVelocityAbs { get { return new Vector2(Mathf.Abs(primVelocity.x), Mathf.Abs(primVelocity.y)); } }
    public bool FacingRight
    {
        get { return facingRight; }
        set { facingRight = value; }
    }
    public Vector2 pos { get { return transform.position; } }
    public Vector2 localScale { get { return transform.localScale; } }

    public float baseWalkSpeed = 5.5f;
    /// <summary>
    /// The constructor argument sets capacity only, so these lists start empty until SetLists pads
    /// them.
    /// </summary>
    public List<float> extraWalkSpeed = new List<float>(6);

    public float baseSprintSpeed = 10;
    public List<float> extraSprintSpeed = new List<float>(6);

    public float baseJumpForce = 1050;
    public List<float> extraJumpForce = new List<float>(6);

    float minDetectionSpeed = 0.001f;

    public void SetAnimatorIdleInstant(bool idleInstant) => anim.SetBool("instantIdle", idleInstant);

    private void Reset()
    {
        // Aligns facingRight with the sign of scale.x: positive scale means not facing right,
        // negative means facing right, and zero leaves it unchanged.
        if (transform.localScale.x > 0 && facingRight == true)
            facingRight = false;
        else if (transform.localScale.x < 0 && facingRight == false)
            facingRight = true;

        if (enabled == false)
            enabled = true;

        allowed = true;
    }

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        GetComponentsInChildren<Collider2D>(true, colliders);

        particals.SetActive(true);

        SetLists();

        // Called through Invoke, so the facing and allowed state are reset 0.6 seconds after
        // Awake.
        Invoke(nameof(Reset), 0.6F);

        InvokeRepeating(nameof(JumpBoostCheck), 1, 1);
    }
    /// <summary>
    /// Pads each list to six entries with zeros and keeps values already set. This makes fixed
    /// indexes like extraJumpForce[0] exist before JumpBoostCheck first runs, one second after
    /// Awake.
    /// </summary>
    public void SetLists()
    {
        // Extra Walk Speed
        while (extraWalkSpeed.Count < 6)
            extraWalkSpeed.Add(0);

        // Extra Sprint Speed
        while (extraSprintSpeed.Count < 6)
            extraSprintSpeed.Add(0);

        // Extra Jump Force
        while (extraJumpForce.Count < 6)
            extraJumpForce.Add(0);
    }

    private void EnergyCheck()
    {
    }

    protected void JumpBoostCheck()
    {
        if (PlayerInventory.IsEquiped(ItemNameID.BoostHat))
        {
            // Slot 0 of extraJumpForce follows the boost hat: 200 while it is equipped, and back
            // to 0 on the next check otherwise.
            extraJumpForce[0] = 200;
        }
        else
        {
            extraJumpForce[0] = 0;
        }
    }

    void FixedUpdate()
    {
       
    }

    private void Update()
    {
        if (allowed && grounded && jumpCooled)
        {
            if (InputManager.Player.Jump)
            {
                StartCoroutine(Jump());
            }
        }

        // Runs every frame while not allowed, so horizontal velocity is zeroed again each frame.
        if (!allowed)
            Stop();
    }

    public void StepWalkAudio()
    {
        walkAudioSource.clip = stepWalkClips.RandomItem();
        walkAudioSource.Play();
    }

    public void StepSprintAudio()
    {
        sprintAudioSource.clip = stepSprintClips.RandomItem();
        sprintAudioSource.Play();
    }

    IEnumerator Jump()
    {
        jumpCooled = false;

        currentJumpForceAdded = 0;

        // The cooldown runs on a fixed timer, so jumpCooled returns after 0.3 seconds even if the
        // button is still held.
        Invoke(nameof(JumpCooled), 0.3F);

        audioSource.clip = jumpClips.GetRandomItem();
        audioSource.Play();
        jumping = true;

        // Yields one frame at a time until the jump input is released.
        while (InputManager.Player.Jump)
        {
            yield return null;
        }

        jumping = false;
    }

    void JumpCooled()
    {
        jumpCooled = true;
    }

    void Stop()
    {
        // Keeps vertical velocity so falling continues while horizontal motion and the movement
        // animations stop.
        rigidbody2d.velocity = new Vector2(0, rigidbody2d.velocity.y);
        anim.SetFloat("speed", 0);
        anim.SetBool("sprinting", false);
        anim.SetBool("attacking", false);
    }
}
