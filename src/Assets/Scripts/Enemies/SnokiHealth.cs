/*
 * Keeps the shelled walker's hit points and cuts damage to a quarter while shelled. On death it
 * awards experience, drops items, fades the body and schedules a respawn at its starting spot. It
 * reads SnokiController's shelled state, turns the controller and its walking sound off on death,
 * and turns them back on in Respawn.
 */
using UnityEngine;

public class SnokiHealth : BaseHealth
{
    public bool respawn = true;
    public Vector2 respawnTime = new Vector2(55, 76);
    public int startingHealth = 100;
    public int currentHealth;

    public AudioClip[] deathClips;

    private SnokiController Controller;
    private AudioSource audioSource;
    private Animator anim;

    public bool isDead;

    private Vector2 respawnPos;

    protected override void Awake()
    {
        base.Awake();

        gameObject.layer = 0;

        respawnPos = transform.localPosition;
        Controller = GetComponent<SnokiController>();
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
        // Returns true in every case; respawn only decides whether Death schedules Respawn.
        return true;
    }

    public override int getHealth()
    {
        return currentHealth;
    }

    public override void TakeDamage(int amount)
    {
        if (isDead)
        {
            return;
        }

        audioSource.Play();

        anim.SetBool("Walking", false);
        anim.SetBool("Damaged", true);
        Invoke("NotD", 0.2f);

        if (Controller.shelled)
        {
            // Integer division rounds down, e.g. 7 becomes 1 and 3 becomes 0.
            amount = amount / 4;
        }

        currentHealth -= amount;

        if (currentHealth <= 0)
        {
            Death();
        }
    }

    public void NotD()
    {
        anim.SetBool("Damaged", false);
    }

    protected override void Death()
    {
        ExperienceManager.IncreaseExperience(9);

        // The loop bound is re-rolled on every pass.
        for (int i = 0; i < CRandom.Range(1, 4); i++)
        {
            ExtraFunctions.DropItem(gameObject, 380);
        }


        // The same delay feeds both FadeBodyOut and the Respawn timer.
        var random = CRandom.Range(respawnTime.x, respawnTime.y);

        base.Death();

        FadeBodyOut(false, random);

        anim.SetBool("Damaged", false);
        anim.SetBool("Dead", true);
        isDead = true;

        Controller.walkingAudio.enabled = false;
        Controller.enabled = false;

        // A roll outside the clip indices leaves the source's current clip in place.
        int num = CRandom.Range(0, deathClips.Length + 1);
        for (int k = 0; k < deathClips.Length; k++)
        {
            if (k == num)
            {
                audioSource.clip = deathClips[k];
            }
        }
        audioSource.Play();

        if (respawn)
        {
            Invoke("Respawn", random);
        }

        gameObject.layer = 28; //unattackable
    }

    private void Respawn()
    {
        gameObject.layer = 0; //attackable

        // Respawn restores full health at the Awake position and clears a queued knockback.
        transform.localPosition = respawnPos;
        isDead = false;
        Controller.walkingAudio.enabled = true;
        Controller.enabled = true;
        Controller.Allowed = true;
        Controller.Knockback = false;

        currentHealth = startingHealth;

        anim.SetBool("Dead", false);

        audioSource.Play();
    }
}
