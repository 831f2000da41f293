/*
 * Thrown tomahawk. Start launches it with a velocity and spin mirrored by its facing. For the
 * first 0.2 s it may only hit layer-31 colliders. After that it hits anything except the player
 * and scene-switch triggers, and it hits only once. On impact it plays a sound, stops moving,
 * moves to layer 28, and becomes kinematic if it struck layer 31.
 */
using VelsaVel.EasyAudio;
using UnityEngine;

public class Tomahawk : MonoBehaviour
{
    [SerializeField]
    protected AudioClip[] hitClips;

    [SerializeField]
    protected Vector2 throwStrength = new Vector2(1000f, 500f);

    protected Rigidbody2D rigidbody;
    protected bool started;
    protected bool hit;

    protected void Awake()
    {
        rigidbody = GetComponent<Rigidbody2D>();
        Invoke("DelayedStart", 0.2f);
    }
     
    protected void Start()
    {
        // With a negative x scale, the default (1000, 500) becomes (-1000, 500), and the torque
        // becomes 20000 instead of -20000.
        if (transform.localScale.x < 0f)
            throwStrength.x *= -1f;
        rigidbody.velocity = throwStrength;
        rigidbody.AddTorque(throwStrength.x * -20f);
    }

    protected void DelayedStart() => started = true;

    protected void OnTriggerEnter2D(Collider2D other)
    {
        if (!this.IsAllowedToImpactWith(other))
            return;
        Hit(other.gameObject);
    }

    protected bool IsAllowedToImpactWith(Collider2D collider)
    {
        if (hit)
            return false;
        if (Player.IsPlayerCollider(new Collider2D[] { collider }))
            return false;
        if (!started && collider.gameObject.layer != 31)
            return false;
        if (collider.GetComponent<SwitchScene>() != null)
            return false;
        return true;
    }
    
    protected void Hit(GameObject other)
    {
        EasyAudioCore.PlayClip(hitClips.RandomItem(), 0.7f, null, parent: transform);
        // Only layer-31 surfaces pin the tomahawk in place. On other layers it remains affected by
        // gravity after its velocity is zeroed.
        if (other.layer == 31)
            rigidbody.isKinematic = true;
        gameObject.layer = 28;
        rigidbody.velocity = new Vector2(0.0f, 0.0f);
        rigidbody.angularVelocity = 0.0f;
        hit = true;
    }

    protected void Flip()
    {
        transform.localScale = new Vector3(transform.localScale.x * -1f, transform.localScale.y, transform.localScale.z);
    }
}
