/*
 * An enemy's health that counts damage down from startingHealth. At zero it awards 8 experience,
 * counts the kill in StatsAndAchievements and switches the Animator to its dead state. It also
 * silences and disables the ScorpionController, plays the death clip and calls FadeBodyOut. It has
 * no respawn.
 */
using UnityEngine;

public class ScorpionHealth : BaseHealth
{
    public int startingHealth = 60;
    public int currentHealth;
    public bool isDead;
    public AudioClip damagedClip;
    public AudioClip deathClip;
    ScorpionController Controller;
    AudioSource audioSource;
    Animator anim;

    protected override void Awake()
    {
        base.Awake();
        currentHealth = startingHealth;
        Controller = GetComponent<ScorpionController>();
        audioSource = GetComponent<AudioSource>();
        // The Animator is taken from the controller's Enemy object when there is one, and
        // otherwise from this object.
        anim = Controller != null && Controller.Enemy != null ? Controller.Enemy.GetComponent<Animator>() : GetComponent<Animator>();
    }

    public override int getHealth()
    {
        return currentHealth;
    }

    public override void TakeDamage(int amount)
    {
        // Dead scorpions ignore further hits, so Death runs only once.
        if (isDead)
            return;
        currentHealth -= amount;
        PlayClip(damagedClip);
        if (currentHealth <= 0)
            Death();
    }

    protected override void Death()
    {
        ExperienceManager.IncreaseExperience(8f);
        base.Death();
        isDead = true;
        // Overkill can leave health negative, so it is set to zero.
        currentHealth = 0;
        if (StatsAndAchievements.getInstance != null)
            StatsAndAchievements.getInstance.scorpionsKilled += 1;
        if (anim != null)
        {
            anim.SetBool("Walking", false);
            anim.SetBool("Dead", true);
        }
        if (Controller != null)
        {
            if (Controller.walkAudio != null)
                Controller.walkAudio.enabled = false;
            Controller.enabled = false;
        }
        PlayClip(deathClip);
        FadeBodyOut();
    }

    void PlayClip(AudioClip clip)
    {
        if (audioSource != null && clip != null)
        {
            audioSource.clip = clip;
            audioSource.Play();
        }
    }
}
