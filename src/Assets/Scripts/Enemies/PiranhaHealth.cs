/*
 * Keeps the swimming enemy's hit points and plays its hurt sounds. On death it awards experience,
 * optionally drops an item and floats the body up; when respawn is set, it restores the fish at
 * its starting spot after a random delay. It drives PiranhaController through Gravity, Velocity,
 * attackCooled and Allowed, and disables the controller while dead.
 */
using UnityEngine;

public class PiranhaHealth : BaseHealth
{
    public bool respawn = true;
    public Vector2 respawnTime = new Vector2(300, 600);
    public int startingHealth = 19;
    public int currentHealth;

    public AudioClip[] hurtAudio;

    private PiranhaController Controller;
    private AudioSource audioSource;
    private Animator anim;

    public bool isDead;

    private Vector2 respawnPos;

    public bool dropItemOnDeath;
    public int dropId;
    public Vector2 dropAmount = new Vector2(0, 1);

    protected override void Awake()
    {
        currentHealth = startingHealth;
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        Controller = GetComponent<PiranhaController>();
        audioSource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();

        // Zero gravity lets the fish hover in water; the 2 s FixLayer repeats these settings after
        // the controller's own 1 s reset of the layer to 0.
        Controller.Gravity(0);
        gameObject.layer = 19; //attackable

        respawnPos = transform.localPosition;

        Invoke("FixLayer", 2);
    }

    void FixLayer()
    {
        Controller.Gravity(0);
        gameObject.layer = 19; //attackable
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
        // Once dead, hits do nothing until Respawn clears isDead.
        if (isDead) { return; }

        Audio();

        currentHealth -= amount;

        anim.SetBool("Attacking", false);
        anim.SetBool("Damaged", true);
        Invoke("NotD", 0.25f);

        if (currentHealth <= 0)
        {
            Death();
        }

        // Any hit marks the controller's attack as cooled, alongside clearing Attacking above.
        Controller.attackCooled = true;
    }

    public void NotD()
    {
        anim.SetBool("Damaged", false);
    }

    protected override void Death()
    {
        StatsAndAchievements.getInstance.piranhasKilled += 1;
        ExperienceManager.IncreaseExperience(3);

        if (dropItemOnDeath && dropId != 0)
        {
            MobDrop(dropId, dropAmount, transform.position);
        }


        base.Death();

        if (respawn)
        {
            // The same delay is passed both to FadeBodyOut and to the Respawn timer.
            float random = CRandom.Range(respawnTime.x, respawnTime.y);

            FadeBodyOut(false, random);

            Invoke("Respawn", random);
        }
        else if (!respawn)
        {
            FadeBodyOut();
        }

        Audio();

        anim.SetBool("Damaged", false);
        anim.SetBool("Dead", true);
        isDead = true;

        Controller.enabled = false;
        // Negative gravity makes the body rise, and zeroing velocity removes any motion it had.
        Controller.Gravity(-0.35f);
        Controller.Velocity(new Vector2(0, 0));

        gameObject.layer = 28; //unattackable
    }

    void Audio()
    {
        audioSource.volume = 1;
        // Volume is reset to 1 because the controller's bite sound lowers it on the same source.
        int random = CRandom.Range(0, hurtAudio.Length + 1);
        for (int i = 0; i < hurtAudio.Length; i++)
        {
            if (i == random)
            {
                audioSource.clip = hurtAudio[i];
            }
        }
        audioSource.Play();
    }

    private void Respawn()
    {
        Controller.Gravity(0);
        gameObject.layer = 19; //attackable

        // Respawn puts the fish back at its Start position and clears Knockback, so a queued
        // knockback cannot pause it on return.
        transform.localPosition = respawnPos;
        isDead = false;
        Controller.enabled = true;
        Controller.Allowed = true;
        Controller.Knockback = false;

        currentHealth = startingHealth;

        anim.SetBool("Dead", false);

        audioSource.Play();
    }
}
