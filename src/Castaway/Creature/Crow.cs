/*
 * Drives a perching bird that sits at its respawn position until the player is within
 * chasePlayerRange. It then flies toward a point just above the player and flies back to the perch
 * once the player leaves. Each physics step FixedUpdate picks Fly or Idle, switching gravity
 * between the rigidbody's original scale and zero. It caws whenever the chase state changes. Awake
 * starts peck and caw timers with random delays and periods.
 */
using VelsaVel.EasyEntities;
using UnityEngine;

public class Crow : BaseCreature
{
    [Space(10)]
    public float chasePlayerRange = 10;

    [Space(6)]
    public float speed = 5f;

    private bool previouslyChasePlayer;
    private bool chasePlayer => IsPlayerWithinRadius(chasePlayerRange);
    private float vanillaGravityScale;
    private Vector2 direction;
    /// <summary>
    /// Being within 0.25 units of respawnPosition counts as perched.
    /// </summary>
    private bool IsAtPerch => CMath.Overlap(position, respawnPosition, .25f);

    protected override void Awake()
    {
        base.Awake();
        // The starting gravity scale is cached before Idle can zero it, so Fly can restore it.
        vanillaGravityScale = rigidbody.gravityScale;

        InvokeRepeating(nameof(Peck), CRandom.Range(1f, 3f), CRandom.Range(1f, 3f));
        InvokeRepeating(nameof(PlayCawAudio), CRandom.Range(2f, 3f), CRandom.Range(2f, 3f));
    }

    private void FixedUpdate()
    {
        if (!IsDead && allowed)
        {
            if (chasePlayer || !IsAtPerch) Fly();
            else Idle();

            // Comparing with the previous step makes the caw play only when the chase starts or
            // stops.
            if (previouslyChasePlayer != chasePlayer) PlayCawAudio();
            previouslyChasePlayer = chasePlayer;
        }
        else SetMove(speed, direction, false);
    }

    private void PlayCawAudio()
	{
        if (IsPlayerWithinRadius(35)) this.PlayAudio(ClipType.Regular);
	}

    private void Fly()
    {
        if (rigidbody.gravityScale != vanillaGravityScale)
            rigidbody.gravityScale = vanillaGravityScale;

        SetMove(speed, direction);
        FlipCheck();

        // The heading eases toward its target, so the bird turns gradually; with speed 5 and a
        // 0.02 s step, each step closes 10% of the gap.
        direction = Vector2.Lerp(direction, CMath.Direction(position, chasePlayer ? playerPosition + new Vector2(0, 0.7f) : respawnPosition), Time.deltaTime * speed);
    }

    private void Idle()
    {
        if (rigidbody.gravityScale != 0f)
            rigidbody.gravityScale = 0f;

        SetMove(speed, direction, false);

        // Snapping onto the perch while gravity is zero holds the bird still there.
        position = respawnPosition;
    }

    private void Peck() => SetAnimatorTrigger("peck");

    protected override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();

        DrawRadiusGizmo(chasePlayerRange);
    }
}
