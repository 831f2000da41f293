/*
 * Tracks hit points for a small flying enemy and, when they run out, awards experience, drops the
 * body under gravity, disables its controller, plays a death sound and fades it out.
 */
using UnityEngine;

public class MiniSkyBirdHealth : BaseHealth
{
    public int startingHealth = 5;
    public int currentHealth;

    private Rigidbody2D rigidbody2d;
    private AudioSource audioSource;
    private MiniSkyBirdController controller;
    private Animator anim;

    public AudioClip[] dieAudio;

    protected override void Awake()
    {
        base.Awake();

        rigidbody2d = GetComponent<Rigidbody2D>();
        controller = GetComponent<MiniSkyBirdController>();
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

        currentHealth = startingHealth;
    }

    public override int getHealth()
    {
        return currentHealth;
    }

    public override void TakeDamage(int amount)
    {
        // Hits after death are ignored, so Death runs only once.
        if (currentHealth <= 0)
        {
            return;
        }

        currentHealth -= amount;

        if (currentHealth <= 0)
        {
            Death();
        }
    }

    protected override void Death()
    {
        ExperienceManager.IncreaseExperience(2);
        base.Death();

        anim.SetBool("Dead", true);
        rigidbody2d.gravityScale = 1;
        controller.enabled = false;

        // If the roll lands outside the clip indices, no clip is assigned and the source replays
        // whatever clip it already holds.
        int random = CRandom.Range(0, dieAudio.Length + 1);
        for (int i = 0; i < dieAudio.Length; i++)
        {
            if (i == random)
            {
                audioSource.clip = dieAudio[i];
            }
        }
        audioSource.Play();

        // Layer 28 is the layer that the other health scripts here label unattackable.
        gameObject.layer = 28;

        FadeBodyOut();
    }
}
