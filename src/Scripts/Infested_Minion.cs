/*
 * Runs a flying minion that is thrown out with a random velocity on start, waits 0.8 to 1.5 s,
 * then homes in on the player while they are alive and within chasePlayerRange. PhysicsUpdate sets
 * newDirection every 0.1 s and Update blends direction toward it, so turns are smoothed.
 */
using UnityEngine;

public class InfestedMinion : Creature
{
    public float chasePlayerRange = 500;
    public float flySpeed = 4;
    private Vector2 direction;
    private Vector2 newDirection;

    private AudioClip buzz;
    private bool started;
    protected override void Awake()
    {
        base.Awake();
        // The buzz clip is kept so Respawn can restore it after the death clip has played.
        buzz = audioSource.clip;        
        direction = ExtraFunctions.FindDirectionVector(transform.position, GameInfo.player.transform.position);
        Invoke("Started", CRandom.RangeS(0.8f, 1.5f));
        InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
    }
    void Start()
    {        
        // Launch velocity has x from -9 to 10 and y from 6 to 9.
        rigidbody2d.velocity = new Vector2((float)CRandom.RangeS(-9, 10), (float)CRandom.RangeS(6, 9));
    }
    private void Started()
    {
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
        direction = ExtraFunctions.LerpVector(direction, newDirection, Time.deltaTime * 4.5f, Time.deltaTime * 2.5f);
    }

    protected override void Die()
    {
        base.Die();
        audioSource.Stop();
        audioSource.loop = false;
        PlayAudio(ClipType.Death);
        rigidbody2d.gravityScale = 1;
    }

    public override void Respawn()
    {
        base.Respawn();
        audioSource.clip = buzz;
        audioSource.loop = true;
        audioSource.Play();
        rigidbody2d.gravityScale = 0;
    }

    private void FixedUpdate()
    {
        // Nothing is written to the rigidbody before started is set, so the launch arc plays out
        // under physics.
        if (allowed && health > 0 && started)
        {
            if (GameInfo.playerHealth > 0 && CMath.Overlap(Position, playerPos, chasePlayerRange))
            {
                Fly(flySpeed, direction);
            }
            else
            {
                SetRigidbodyVelocity(new Vector2(0, 0));
            }
            FlipWork();
        }
    }
}
