/*
 * Walks a scorpion toward the player along x while the player is within 10 units on LayerPlayer,
 * turning on the walk animation and walking sound, and stops both when the player leaves.
 * Knockback pauses following for knockTime through Allowed. An idle sound is considered every 4 s
 * while the scorpion has health.
 */
using UnityEngine;

public class ScorpionController : BaseController
{
    public float maxSpeed = 12.5f;

    Animator anim;
    private float FollowRadius = 10f;
    public bool facingRight;
    public GameObject Enemy;    
    public bool InSpiderFollowRange;    
    public LayerMask LayerPlayer;
    ScorpionHealth Health;
    public bool Allowed;
    public bool Knockback;
    public AudioSource walkAudio;
    private AudioSource audioSource;
    public AudioClip idleAudio1;
    public AudioClip idleAudio2;
    public AudioClip idleAudio3;

    protected override void Awake()
    {
        base.Awake();
        Allowed = true;
        anim = Enemy.GetComponent<Animator>();
        Health = GetComponent<ScorpionHealth>();
        audioSource = GetComponent<AudioSource>();
        Invoke("RandomAudio", 4f);
    }

    private void FixedUpdate()
    {
        // Checked on every physics step, and the result decides whether SpiderFollowPlayer moves
        // the scorpion or idles it.
        InSpiderFollowRange = Physics2D.OverlapCircle(transform.position, FollowRadius, LayerPlayer);
        SpiderFollowPlayer();
        // ApplyKnockback only sets the flag; it is consumed here on the next physics step, which
        // blocks movement and schedules ResetK to lift the block.
        if (Knockback)
        {            
            Allowed = false;
            Invoke("ResetK", knockTime);            
            Knockback = false;
        }        
    }

    public override void ApplyKnockback()
    {
        Knockback = true;
    }

    void ResetK()
    {
        Allowed = true;
    }

    void RandomAudio()
    {
        if (Health.currentHealth > 0)
        {
            if (gameObject.activeSelf)
            {
                int Sound = 0;

                int Random = CRandom.Range(1, 3);

                // When the first roll is not 1, Sound stays 0 and the clip keeps whatever was last
                // assigned, which is then played again.
                if (Random == 1)
                {
                    Sound = CRandom.Range(1, 4);
                }

                if (Sound == 1)
                {
                    audioSource.clip = idleAudio1;
                }
                else if (Sound == 2)
                {
                    audioSource.clip = idleAudio2;
                }
                else if (Sound == 3)
                {
                    audioSource.clip = idleAudio3;
                }

                if (audioSource.enabled)
                {
                    audioSource.Play();
                }
            }
            // Rescheduling happens only while health is above zero, so the loop ends at death;
            // while the object is inactive the sound is skipped but the loop goes on.
            Invoke("RandomAudio", 4f);
        }
    }

    void SpiderFollowPlayer()
    {
        if (InSpiderFollowRange)
        {
            // When in range but the player is dead, this scorpion is dead or knockback holds,
            // nothing is set, so the animation and velocity stay as they were.
            if (GameInfo.playerScript.health > 0f && Health.currentHealth > 0 && Allowed)
            {
                if (Enemy.activeSelf)
                {
                    anim.SetBool("Walking", true);
                }
                walkAudio.enabled = true;

                float[] Values = Move(GameInfo.player.transform);

                // Only x is driven; the y velocity is kept, so gravity still acts.
                GetComponent<Rigidbody2D>().velocity = new Vector2(Values[1] * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
            }
        }
        else
        {
            anim.SetBool("Walking", false);
            walkAudio.enabled = false;
        }
    }

    void Flip()
    {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    private float[] Move(Transform m)
    {
        float[] hs = new float[2];
        float mX = m.position.x;
        float HorizSpeed = 1;

        // With the scorpion at x=5 and the player at x=2, the result is -1 and the sprite flips
        // until facingRight is true; with the player to the right, it flips until facingRight is
        // false.
        if (transform.position.x > mX)
        {
            HorizSpeed = -1;
            if (!facingRight)
            {
                Flip();
            }
        }
        else if (facingRight)
        {
            Flip();
        }

        hs[1] = HorizSpeed;

        return hs;
    }
}
