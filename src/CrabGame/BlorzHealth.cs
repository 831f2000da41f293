/*
 * Holds a creature's health, picks its sound clips and runs death and optional respawn. TakeDamage
 * lowers currentHealth and calls Death at zero or below; Death disables the BlorzController until
 * Respawn enables it again.
 */
using UnityEngine;

public class BlorzHealth : BaseHealth
{
    public int currentHealth;
    public int startingHealth = 90;

    public bool respawn = true;
    public Vector2 respawnTime = new Vector2(600, 1200);

    public AudioClip[] deathClips;
    public AudioClip[] damagedClips;
    public AudioClip[] attackClips;

    private Animator anim;
    private AudioSource audioSource;
    private BlorzController controller;

    private Vector2 respawnPos;

    protected override void Awake()
    {
        base.Awake();

        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        controller = GetComponent<BlorzController>();

        currentHealth = startingHealth;

        // Stored in world space, and Respawn restores it in world space.
        respawnPos = transform.position;
    }

    public override bool canRespawnOnDeath()
    {
        return respawn;
    }

    public override int getHealth()
    {
        return currentHealth;
    }

    public override void TakeDamage(int amount)
    {
        // Hits on a dead creature are ignored, so Death runs once per life; with 90 health and
        // hits of 25, health goes 65, 40, 15, and then -10 triggers Death.
        if (currentHealth <= 0) { return; }
        Audio(1);
        currentHealth -= amount;
        anim.SetBool("Damaged", true);
        // Damaged is cleared after the controller's knockTime, so the hurt pose lasts exactly as
        // long as the knockback.
        Invoke("ResetAnim", controller.knockTime);

        if (currentHealth <= 0)
        {
            Death();
        }
    }

    private void ResetAnim()
    {
        anim.SetBool("Damaged", false);
    }

    public void Audio(int whatSet)
    {
        // 0 picks a death clip, 1 a damaged clip and 2 an attack clip; any other value replays the
        // current clip. Playback is skipped if the source is inactive or disabled.
        if(whatSet == 0)
        {
            audioSource.clip = ExtraFunctions.GetRandomItem(deathClips);
        }
        else if(whatSet == 1)
        {
            audioSource.clip = ExtraFunctions.GetRandomItem(damagedClips);
        }
        else if(whatSet == 2)
        {
            audioSource.clip = ExtraFunctions.GetRandomItem(attackClips);
        }

        if (audioSource.isActiveAndEnabled)
        {
            audioSource.Play();
        }
    }

    protected override void Death()
    {
        base.Death();

        ExperienceManager.IncreaseExperience(18);
        Audio(0);
        anim.SetBool("Damaged", false);
        anim.SetBool("Dead", true);
        controller.enabled = false;

        if (respawn)
        {
            float time = CRandom.Range(respawnTime.x, respawnTime.y);

            Invoke("Respawn", time);
            FadeBodyOut(false, time);
        }
        else
        {
            FadeBodyOut();
        }
    }

    private void Respawn()
    {
        transform.position = respawnPos;
        anim.SetBool("Dead", false);
        controller.enabled = true;
        controller.allowed = true;
        currentHealth = startingHealth;
        Audio(1);
    }
}
