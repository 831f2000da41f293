/*
 * Tracks the lizard's health and runs its damage, death and respawn cycle. TakeDamage lowers
 * currentHealth and plays a short damaged animation, and reaching zero calls Death. Death awards
 * experience, disables LizardController, moves the object to layer 28 and, if respawn is set,
 * schedules Respawn after 55 to 76 s. Respawn puts the lizard back at its starting local position
 * with full health and the controller running again.
 */
using UnityEngine;

public class LizardHealth : BaseHealth
{
    public int startingHealth = 100;
    public int currentHealth;
    public AudioClip deathClip1;
    public AudioClip deathClip2;
    public AudioClip deathClip3;
    private LizardController Controller;
    private AudioSource audioSource;
    private Animator anim;
    public bool isDead;
    private Vector2 respawnPos;
    public bool respawn = true;
    public Vector2 respawnTime = new Vector2(55, 76);
    protected override void Awake()
    {
        base.Awake();
        // Layer 0 is set now and again 2 s later by FixLayer.
        gameObject.layer = 0;
        // The local position captured here is where every respawn returns to.
        respawnPos = transform.localPosition;
        Controller = GetComponent<LizardController>();
        audioSource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        currentHealth = startingHealth;

        Invoke("FixLayer", 2);
    }
    void FixLayer()
    {
        gameObject.layer = 0;        
    }
    public override bool canRespawnOnDeath()
    {
        return true;
    }

    public override int getHealth()
    {
        return currentHealth;
    }

    public override void TakeDamage(int amount)
    {
        // Hits on a dead lizard are ignored, so Death runs once per life.
        if (isDead)
            return;
        audioSource.Play();
        currentHealth -= amount;
        anim.SetBool("Walking", false);        
        anim.SetBool("Attacking", false);
        anim.SetBool("Damaged", true);
        // The Damaged flag is cleared 0.2 s later by NotD.
        Invoke("NotD", 0.2f);
        if (currentHealth <= 0)
        {
            Death();
        }
        // Any attack in progress is cancelled by a hit.
        Controller.Attacking = false;
    }

    public void NotD()
    {
        anim.SetBool("Damaged", false);
    }

    protected override void Death()
    {
        ExperienceManager.IncreaseExperience(9);
        base.Death();
        anim.SetBool("Damaged", false);
        anim.SetBool("Dead", true);
        isDead = true;
        Controller.walkingAudio.enabled = false;
        Controller.enabled = false;
        // If the value is none of 1 to 3, the clip set last on the source is played.
        int Rand = CRandom.Range(1, 4);
        if (Rand == 1)
        {
            audioSource.clip = deathClip1;
        }
        else if (Rand == 2)
        {
            audioSource.clip = deathClip2;
        }
        else if (Rand == 3)
        {
            audioSource.clip = deathClip3;
        }
        audioSource.Play();
        if (respawn)
        {
            Invoke("Respawn", CRandom.Range(respawnTime.x, respawnTime.y));
        }
        gameObject.layer = 28;
    }

    void Respawn()
    {
        gameObject.layer = 0;
        transform.localPosition = respawnPos;
        anim.SetBool("Walking", true);
        anim.SetBool("Dead", false);
        isDead = false;
        Controller.walkingAudio.enabled = true;
        Controller.enabled = true;
        // Clears the knockback state so the controller can move at once.
        Controller.Allowed = true;
        Controller.Knockback = false;
        currentHealth = startingHealth;
        audioSource.Play();
    }
}
