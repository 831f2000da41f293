/*
 * Worm health with its own death and respawn cycle. TakeDamage plays a random hurt clip, lowers
 * currentHealth and shows Damaged for 0.2 seconds. At zero, Death reports the kill to RokzinChief
 * when one exists, grants 8 experience, plays the first death clip, disables WormController and
 * fades the body. Respawn later restores position, health and control, and isDead blocks damage in
 * between.
 */
using UnityEngine;

public class WormHealth : BaseHealth
{
    public bool respawn = true;
    public Vector2 respawnTime = new Vector2(300f, 600f);
    WormController Controller;
    AudioSource audioSource;
    Animator anim;
    Vector2 respawnPos;
    public int startingHealth = 100;
    public int currentHealth;
    public bool isDead;
    public AudioClip[] deathClips;
    public AudioClip[] damagedClips;

    protected override void Awake()
    {
        base.Awake();
        // Layer 0 is set at wake and again two seconds later by FixLayer. Death moves the worm to
        // layer 28, and Respawn moves it back to 0.
        gameObject.layer = 0;
        currentHealth = startingHealth;
        respawnPos = transform.localPosition;
        Controller = GetComponent<WormController>();
        audioSource = GetComponent<AudioSource>();
        anim = GetComponent <Animator>();
        Invoke(nameof(FixLayer), 2f);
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
        if (isDead) {
            return;
        }
        Audio(1);
        currentHealth -= amount;
        anim.SetBool("Walking", false);
        anim.SetBool("Damaged", true);
        Invoke(nameof(NotD), 0.2f);
        if (currentHealth <= 0) {
            Death();
		}
	}
	public void NotD()
    {
        anim.SetBool("Damaged", false);
    }

    /// <summary>
    /// whatSet 1 picks a random damaged clip and 2 plays deathClips[0]; any other value plays
    /// nothing.
    /// </summary>
    void Audio(int whatSet)
    {
        if (whatSet == 1) {
            int num = CRandom.Range(0, damagedClips.Length + 1);
            for (int i = 0; i < damagedClips.Length; i++) {
                if (i == num) {
                    audioSource.clip = damagedClips[i];
                }
            }
            audioSource.Play();
        }
        if (whatSet == 2) {
            audioSource.clip = deathClips[0];
            audioSource.Play();
        }
    }

    protected override void Death()
    {
        RokzinChief.Instance?.OnWormKilled();
        ExperienceManager.IncreaseExperience(8f);
        base.Death();
        Audio(2);
        anim.SetBool("Damaged", false);
        anim.SetBool("Dead", true);
        isDead = true;
        Controller.enabled = false;
        // The delay (300 to 600 seconds by default) always drives the fade, but Respawn is
        // scheduled only when respawn is set.
        float time = CRandom.Range(respawnTime.x, respawnTime.y);
        FadeBodyOut(false, time);
        if (respawn) {
            Invoke(nameof(Respawn), time);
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
        Controller.enabled = true;
        Controller.Allowed = true;
        Controller.Knockback = false;
        currentHealth = startingHealth;
        audioSource.Play();
    }
}
