/*
 * Throws a grenade on Start and plays a random fuse clip attached to it. When that clip's length
 * has passed, it spawns the explosion prefab and destroys itself.
 */
using UnityEngine;
using VelsaVel.EasyAudio;

public class Explosive : MonoBehaviour
{
    [SerializeField]
    protected Vector2 force = new Vector2(700f, 200f);
    [Space(6f)]
    [SerializeField]
    protected GameObject explosionPrefab;
    [Space(6f)]
    [SerializeField]
    protected float clipsVolume = 0.8f;
    [SerializeField]
    protected AudioClip[] fuseClips;

    protected Rigidbody2D rigidbody2d;

    protected void Start()
    {
        rigidbody2d = GetComponent<Rigidbody2D>();

        // A positive x scale flips the throw, so the default force of (700, 200) becomes (-700,
        // 200).
        if(transform.localScale.x > 0f)
        {
            force.x *= -1f;
        }
        rigidbody2d.AddForce(force);

        AudioClip fuse = fuseClips.RandomItem();
        EasyAudioCore.PlayClip(fuse, clipsVolume, attachTo : transform);
        Invoke("Explode", fuse.length);
    }

    protected void Explode()
    {
        Instantiate(explosionPrefab, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
