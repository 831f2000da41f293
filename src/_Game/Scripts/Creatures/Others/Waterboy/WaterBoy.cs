/*
 * Walks a character through a loop between home, sea and pipe targets. Every 0.1 s, CustomUpdate
 * updates the walking direction. On reaching a target it starts the scooping or pouring animation,
 * or schedules GoSea from home, then clears allowed so the character stops. Only SetTarget,
 * reached through GoSea, GoPipe or GoHome, sets a new target and allows movement again.
 * FixedUpdate walks toward the target while allowed, and Jump hops every 3–6 seconds.
 */
using VelsaVel.EasyAudio;
using System;
using UnityEngine;

public class WaterBoy : MonoBehaviour
{
    [SerializeField] Transform home, sea, pipe;
    Transform target;
    string AudioTag => gameObject.GetInstanceID().ToString();
    /// <summary>
    /// True once the target is within 1.2 of this position as judged by CMath.Overlap; false when
    /// there is no target.
    /// </summary>
    bool IsAtTarget => target != null ? CMath.Overlap(transform.position, target.position, 1.2f) : false;
    /// <summary>
    /// Cleared on arrival, so walking, jumping and further arrival checks pause until SetTarget
    /// sets it again.
    /// </summary>
    bool IsAllowed => allowed && gameObject.activeInHierarchy;

    Animator animator;
    AudioSource walkAudio;

    new Rigidbody2D rigidbody2D;

    public float maxSpeed = 5;
    public float jumpHeight = 100;
    public bool facingRight = true;

    int direction;

    bool allowed = true;

    void Awake()
    {
        animator = GetComponent<Animator>();
        walkAudio = GetComponent<AudioSource>();
        rigidbody2D = GetComponent<Rigidbody2D>();
        
        target = home;

        Invoke(nameof(Jump), CRandom.Range(3f, 6f));

        InvokeRepeating(nameof(CustomUpdate), 0.1f, 0.1f);
    }

    void CustomUpdate()
    {
        if (IsAllowed)
        {
            if (IsAtTarget && target == sea)
            {
                animator.SetBool("Scooping", true);
                allowed = false;
            }
            else if (IsAtTarget && target == pipe)
            {
                animator.SetBool("Pouring", true);
                allowed = false;
            }
            else if (IsAtTarget && target == home)
            {
                // Clearing allowed here also keeps this Invoke from being scheduled again on the
                // next 0.1 s tick.
                Invoke(nameof(GoSea), CRandom.Range(4.5f, 6.5f));
                allowed = false;
            }
        }

        direction = ExtraFunctions.FindDirection(transform, target);
    }

    void Jump()
    {
        if (IsAllowed)
        {
            rigidbody2D.AddForce(new Vector2(0, jumpHeight));
            EasyAudioCore.PlayClip(
                    clipDatabaseTag: "jump",
                    volume: null,
                    type: VelsaVel.EasyAudio.AudioType.Creature,
                    pitch: null,
                    pitchAffectedByTime: null,
                    loop: null,
                    tag: null,
                    targetTransform: transform,
                    position: null,
                    spatialBlend: null,
                    spread: 120,
                    minDistance: 5,
                    maxDistance: 25);
        }

        // Cancels any other pending Jump before rescheduling, so only one hop timer is pending at
        // a time.
        CancelInvoke(nameof(Jump));
        Invoke(nameof(Jump), CRandom.Range(3f, 6f));
    }

    void FixedUpdate()
    {
        if (IsAllowed && !IsAtTarget) Walk();
        else StopWalking();

        // The 0.8 speed threshold keeps small drifts from flipping the sprite back and forth.
        if (rigidbody2D.velocity.x > 0.8f && !facingRight) Flip();
        else if (rigidbody2D.velocity.x < -0.8f && facingRight) Flip();
    }

    void Walk()
    {
        rigidbody2D.velocity = new Vector2(direction * maxSpeed, rigidbody2D.velocity.y);
        // Only the switch into walking starts the looping step sound, so it is not restarted on
        // every physics step. The tag built from the instance ID lets StopWalking stop just this
        // object's loop.
        if (!animator.GetBool("Walking"))
        {
            animator.SetBool("Walking", true);
            EasyAudioCore.PlayClip(
                    clipDatabaseTag: "steps-dirt",
                    volume: null,
                    type: VelsaVel.EasyAudio.AudioType.Creature,
                    pitch: null,
                    pitchAffectedByTime: null,
                    loop: true,
                    tag: AudioTag,
                    targetTransform: transform,
                    position: null,
                    spatialBlend: null,
                    spread: 120,
                    minDistance: 5,
                    maxDistance: 25);
        }
    }

    void StopWalking()
    {
        if (animator.GetBool("Walking"))
        {
            animator.SetBool("Walking", false);
            EasyAudioCore.Stop(AudioTag, 0.2f);
        }
    }

    void Flip()
    {
        facingRight = !facingRight;
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
    }

    void GoSea()
    {
        SetTarget(sea);
    }

    void GoPipe()
    {
        SetTarget(pipe);
    }

    void GoHome()
    {
        SetTarget(home);
    }

    void SetTarget(Transform value)
    {
        target = value;
        allowed = true;
        ResetAnimator();
    }

    void ResetAnimator()
    {
        animator.SetBool("Scooping", false);
        animator.SetBool("Pouring", false);
    }
}
