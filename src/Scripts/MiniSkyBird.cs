/*
 * Runs a small flying creature that drops with half gravity and a Fall animation for 0.65 s, then
 * flies at the player at a randomised speed. PhysicsUpdate refreshes the target direction every
 * 0.1 s and Update blends direction toward it. FixedUpdate flies while the player is alive and
 * holds still otherwise.
 */
using UnityEngine;

public class MiniSkyBird : Creature
{
    public Vector2 randomFlySpeed = new Vector2(4, 6);
    private float flySpeed = 5;
    private Vector2 direction;
    private Vector2 newDirection;
    private bool started;
    protected override void Awake()
    {
        base.Awake();
        direction = ExtraFunctions.FindDirectionVector(transform.position, GameInfo.player.transform.position);
        // Speed is drawn once from randomFlySpeed.
        flySpeed = CRandom.Range(randomFlySpeed);
        rigidbody2d.gravityScale = 0.5f;
        SafeAnimator.SetBool("Fall", true);
        Invoke("Activate", 0.65f);
        InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
    }

    private void Activate()
    {
        rigidbody2d.gravityScale = 0;
        SafeAnimator.SetBool("Fall", false);
        // Until this runs, FixedUpdate does nothing, so the drop plays out under gravity.
        started = true;
    }

    protected override void PhysicsUpdate()
    {
        base.PhysicsUpdate();
        newDirection = ExtraFunctions.FindDirectionVector(transform.position, GameInfo.player.transform.position);
    }

    protected override void Update()
    {
        base.Update();
        direction = ExtraFunctions.LerpVector(direction, newDirection, Time.deltaTime * 5, Time.deltaTime * 3);
    }

    protected override void Die()
    {
        base.Die();
        // The dead body falls with full gravity; Respawn sets gravity back to 0.
        rigidbody2d.gravityScale = 1;
    }

    public override void Respawn()
    {
        base.Respawn();
        rigidbody2d.gravityScale = 0;
    }

    private void FixedUpdate()
    {
        if (started && allowed && health > 0)
        {
            if (GameInfo.playerAlive)
            {
                Fly(flySpeed, direction);
                FlipWork();
            }
            else
            {
                SetRigidbodyVelocity(new Vector2(0, 0));
            }
            FlipWork();
        }
    }
}
