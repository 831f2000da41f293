/*
 * Runs a creature that fades in, wanders, and leaps once at the player each time they come near.
 * Awake rolls a per-instance radius, speed and jump height, hides and deactivates the object, and
 * StartFade later brings it back. PhysicsUpdate runs every 0.1 s, tracks followPlayer and triggers
 * the Jump animation, while Coords keeps direction current. FixedUpdate walks only while the
 * creature is grounded and not mid-jump.
 */
using UnityEngine;

public class DarkBeing : Creature
{
    public Vector2 randomFollowRadius = new Vector2(10, 12);
    private float followRadius = 11;

    public Vector2 randomWalkSpeed = new Vector2(4.5f, 6);
    private float walkSpeed = 5;

    public Vector2 randomJumpHeight = new Vector2(400, 600);
    private float jumpHeight = 500;

    private bool followPlayer;

    private int direction;

    private bool walk;

    private bool jumped;
    private bool jumping;

    private AudioSource walkingAudio;
    private AudioSource jumpAudio;

    private CircleCollider2D bodyColl;

    protected override void Awake()
    {
        base.Awake();

        followRadius = CRandom.RangeS(randomFollowRadius);
        walkSpeed = CRandom.RangeS(randomWalkSpeed);
        jumpHeight = CRandom.RangeS(randomJumpHeight);

        walkingAudio = transform.GetChild(0).GetComponent<AudioSource>();
        jumpAudio = transform.GetChild(1).GetComponent<AudioSource>();

        bodyColl = GetComponent<CircleCollider2D>();


        Invoke("Coords", 0.5f);
        InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);

        spriteRenderer.color = new Color(1, 1, 1, 0);
        gameObject.SetActiveSafe(false);
        Invoke("StartFade", CRandom.RangeS(0.6f, 2f));
    }

    private void StartFade()
    {
        gameObject.SetActiveSafe(true);
        StartCoroutine(FadeBodyIn());
    }

    private System.Collections.IEnumerator FadeBodyIn()
    {
        PlayAudio(ClipType.Regular);
        while (spriteRenderer.color.a < 0.98f)
        {
            // Each frame closes deltaTime × 2 of the remaining gap, so at 60 fps alpha passes 0.98
            // after about 115 frames, roughly 2 s; the line after the loop then snaps it to fully
            // opaque.
            spriteRenderer.color = Color.Lerp(spriteRenderer.color, new Color(1, 1, 1, 1), Time.deltaTime * 2);
            yield return null;
        }
        spriteRenderer.color = new Color(1, 1, 1, 1);
    }

    protected override void PhysicsUpdate()
    {
        if (!gameObject.activeInHierarchy) { return; }
        base.PhysicsUpdate();

        bool prevValue = followPlayer;
        followPlayer = CMath.Overlap(Position, PlayerPos, followRadius);
        // On entering range, the pending Coords is cancelled and run at once, so direction points
        // at the player immediately instead of after up to 3 s, and the one jump per approach is
        // re-armed.
        if(!prevValue && followPlayer)
        {
            jumped = false;
            CancelInvoke("Coords");
            Coords();
        }

        // The jump zone is 60% of followRadius, e.g. 6.6 for a radius of 11; jumping holds off
        // walking until 0.6 s after Jump applies the force.
        if (!jumped && followPlayer && CMath.Overlap(Position, PlayerPos, followRadius - followRadius / 2.5f))
        {
            SetTriggerAnim("Jump");
            jumping = true;
            jumped = true;
        }
    }

    public void Jump()
    {
        rigidbody2d.AddForce(new Vector2(jumpHeight * direction, jumpHeight));
        if (jumpAudio.isActiveAndEnabled)
        {
            jumpAudio.Play();
        }
        Invoke("JumpingFalse", 0.6f);
    }

    private void JumpingFalse()
    {
        jumping = false;
    }

    private void Coords()
    {
        if (followPlayer)
        {
            direction = ExtraFunctions.FindDirection(Position, PlayerPos);
            // Each call schedules exactly one successor, and PhysicsUpdate cancels before calling
            // directly, so only one Coords chain runs at a time.
            Invoke("Coords", 0.5f);
        }
        else
        {
            walk = CRandom.Boolean(2, 3);
            direction = CRandom.Direction;
            Invoke("Coords", 3f);
        }
    }

    protected override void GiveDamage()
    {
        PlayerScript.hunger -= 30;

        base.GiveDamage();
    }

    private bool grounded { get { return bodyColl.IsTouchingLayers(LayerMask.GetMask("Locations")); } }

    protected override void Die()
    {
        StatsAndAchievements.getInstance.darkBeingsKilled += 1;
        base.Die();
        StopCoroutine("Fade");
        StartCoroutine(Fade(false, true, 0));
    }

    private void FixedUpdate()
    {
        // Coords does not change walk while following, so if the player is dead the creature moves
        // only when the last wander roll left walk true.
        if (health > 0 && grounded && !jumping && ((followPlayer && playerHealth > 0) || walk))
        {
            Walk(walkSpeed, direction, walkingAudio.gameObject, true, "Walking");
            FlipWork();
        } else
        {
            Walk(walkSpeed, direction, walkingAudio.gameObject, false, "Walking");
        }
    }
}
