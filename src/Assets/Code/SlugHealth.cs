/*
 * An enemy's health that counts damage down from startingHealth and plays a random hurt or death
 * clip. On death it awards experience and disables its SlugController. When respawn is set, it
 * returns after a random delay at the local position it had in Awake, with full health and its
 * controller enabled again.
 */
using UnityEngine;

public class SlugHealth : BaseHealth
{
    public int startingHealth = 120;
    public int currentHealth;
    public bool isDead;
    public bool respawn = true;
    /// <summary>
    /// Seconds between which the respawn delay is drawn: x is the low end and y the high end.
    /// </summary>
    public Vector2 respawnTime = new Vector2(300f, 600f);
    public AudioClip[] damagedClips;
    public AudioClip[] deathClips;
    SlugController Controller;
    AudioSource audioSource;
    Animator anim;
    Vector2 respawnPos;

    protected override void Awake()
    {
        base.Awake();
        currentHealth = startingHealth;
        respawnPos = transform.localPosition;
        Controller = GetComponent<SlugController>();
        audioSource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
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
        // Once dead, hits are ignored until Respawn clears isDead, so Death runs only once per
        // life.
        if (isDead)
            return;
        currentHealth -= amount;
        PlayClip(damagedClips);
        if (anim != null)
        {
            anim.SetBool("Damaged", true);
            // NotD clears the Damaged flag 0.2 seconds later. It is only scheduled when there is
            // an Animator, the same case in which NotD is safe to call.
            Invoke(nameof(NotD), 0.2f);
        }
        if (currentHealth <= 0)
            Death();
    }

    void NotD()
    {
        anim.SetBool("Damaged", false);
    }

    protected override void Death()
    {
        ExperienceManager.IncreaseExperience(6f);
        base.Death();
        isDead = true;
        // Overkill can leave health negative, e.g. 5 left and a hit of 12 gives -7, so it is set
        // to zero.
        currentHealth = 0;
        PlayClip(deathClips);
        if (anim != null)
            anim.SetBool("Dead", true);
        if (Controller != null)
            Controller.enabled = false;
        float time = CRandom.Range(respawnTime.x, respawnTime.y);
        FadeBodyOut(!respawn, time);
        if (respawn)
            Invoke(nameof(Respawn), time);
    }

    void Respawn()
    {
        transform.localPosition = respawnPos;
        if (anim != null)
            anim.SetBool("Dead", false);
        isDead = false;
        currentHealth = startingHealth;
        if (Controller != null)
        {
            Controller.enabled = true;
            Controller.Allowed = true;
            Controller.Knockback = false;
        }
    }

    void PlayClip(AudioClip[] clips)
    {
        if (audioSource != null && clips != null && clips.Length > 0)
        {
            audioSource.clip = clips[CRandom.Range(0, clips.Length)];
            audioSource.Play();
        }
    }
}
