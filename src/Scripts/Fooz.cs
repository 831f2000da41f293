/*
 * Flies a creature straight at the player for as long as the player lives, smoothing its heading.
 * PhysicsUpdate recomputes the target direction every 0.1 s, Update blends direction toward it
 * each frame, and FixedUpdate flies with the blended value.
 */
using UnityEngine;

public class Fooz : Creature
{
    public float flySpeed = 4;
    private Vector2 direction;
    private Vector2 newDirection;

    private AudioClip buzz;
    protected override void Awake()
    {
        base.Awake();
        // The looping clip is kept so Respawn can put it back after the death sound.
        buzz = audioSource.clip;
        direction = ExtraFunctions.FindDirectionVector(transform.position, GameInfo.player.transform.position);
        InvokeRepeating("PhysicsUpdate", 0.1f, 0.1f);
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
        // With gravity restored the dead body falls; Respawn sets it back to 0 for flight.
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
        if(allowed && health > 0)
        {
            if (GameInfo.playerHealth > 0)
            {                
                Fly(flySpeed, direction);
            }
            else
            {
                // Holds still while the player is dead.
                SetRigidbodyVelocity(new Vector2(0, 0));
            }
            FlipWork();
        }
    }
}       
