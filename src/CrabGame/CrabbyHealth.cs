/*
 * Holds a creature's health and handles death, item drop and timed respawn for the
 * CrabbyController on the same object. TakeDamage interrupts the walk and attack animations and
 * calls Death at zero or below. Death counts the kill, disables the controller, moves the body to
 * layer 28 and, if respawn is set, schedules Respawn. Respawn returns the object to its saved
 * local position with full health, and isDead blocks damage in between.
 */
using UnityEngine;

public class CrabbyHealth : BaseHealth
{
    public int currentHealth;
    public int startingHealth = 100;

    public bool respawn = true;
    public Vector2 respawnTime = new Vector2(55, 76);

    public bool dropItemOnDeath = true;
    public Vector2 dropAmount;

    public AudioClip[] deathClips;

    private CrabbyController Controller;
    private AudioSource audioSource;
    private Animator anim;

    public bool isDead;

    private Vector2 respawnPos;

    protected override void Awake()
    {
        base.Awake();

        gameObject.layer = 0;
        respawnPos = transform.localPosition;
        
        Controller = GetComponent<CrabbyController>();
        audioSource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();

        currentHealth = startingHealth;

        Invoke("FixLayer", 2f);
    }

    private void FixLayer()
    {
        gameObject.layer = 0;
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
        if (isDead) { return; }
        audioSource.Play();
        currentHealth -= amount;
        anim.SetBool("Walking", false);
        anim.SetBool("Attacking", false);
        anim.SetBool("Damaged", true);

        Invoke("NotD", 0.2f);
        if (currentHealth <= 0)
        {
            Death();
        }
        // Runs on every accepted hit, including the killing one, so a hit cancels the controller's
        // attack state and FixedUpdate can start a fresh attack later.
        Controller.Attacking = false;
    }

    public void NotD()
    {
        anim.SetBool("Damaged", false);
    }

    protected override void Death()
    {
        ExperienceManager.IncreaseExperience(6);

        StatsAndAchievements.getInstance.crabsKilled += 1;
        // Drawn once, so FadeBodyOut and the Respawn delay use the same value.
        float time = CRandom.Range(respawnTime.x, respawnTime.y);
        if (dropItemOnDeath)
        {
            MobDrop(204, dropAmount, transform.position);
        }

        base.Death();
        FadeBodyOut(false, time);

        anim.SetBool("Damaged", false);
        anim.SetBool("Dead", true);
        isDead = true;
        Controller.walkingAudio.enabled = false;
        Controller.enabled = false;

        // As in the controller's clip pickers, an index outside deathClips leaves the current clip
        // in place.
        int random = CRandom.Range(0, deathClips.Length + 1);
        for (int i = 0; i < deathClips.Length; i++)
        {
            if (i == random)
            {
                audioSource.clip = deathClips[i];
            }
        }
        audioSource.Play();

        if (respawn)
        {
            Invoke("Respawn", time);
        }
        gameObject.layer = 28;
    }

    private void Respawn()
    {
        gameObject.layer = 0;
        // Directly teleport
        transform.localPosition = respawnPos;
        // enable stuff
        isDead = false;
        Controller.walkingAudio.enabled = true;
        Controller.enabled = true;
        Controller.Allowed = true;
        Controller.Knockback = false;
        currentHealth = startingHealth;
        anim.SetBool("Dead", false);
        // Plays the clip last loaded into the source.
        audioSource.Play();
    }
}
