/*
 * Tracks a monkey's hit points and runs its damage, death and respawn sequence with the
 * MonkeyNEWController on the same object. A hit provokes every monkey collected at Awake by
 * setting attackAllowed, and also canWalk for spear and dart monkeys. It then plays a damaged
 * sound and raises the Damaged animator bool, which NotD clears after 0.2 s. At zero health or
 * below, Death grants experience and disables the controller. It then either fades the body and
 * calls Respawn after a random delay within respawnTime, or only fades the body.
 */
using UnityEngine;

public class MonkeyNEWHealth : BaseHealth
{
    //This is currenthealth, startinghealth it the amount of max monkey health, some anims bools, audio

    public bool respawn = true;
    /// <summary>
    /// Respawn delay range in seconds, minimum in x and maximum in y.
    /// </summary>
    public Vector2 respawnTime = new Vector2(300, 600);

    public int currentHealth;
    public int startingHealth = 100;

    public AudioClip[] deathClips;
    public AudioClip[] damagedClips;

    MonkeyNEWController[] otherControllers;
    MonkeyNEWController Controller;
    private AudioSource audioSource;
    private Animator anim;

    private Vector2 respawnPos;

    public bool isDead;

    protected override void Awake()
    {
        // Snapshot taken once: monkeys created later are not included, and destroyed ones turn
        // null, which is why TakeDamage checks each entry.
        otherControllers = FindObjectsOfType<MonkeyNEWController>();
        base.Awake();
        gameObject.layer = 20;
        currentHealth = startingHealth;
        // Local spawn position that Respawn puts the monkey back to.
        respawnPos = transform.localPosition;
        Controller = GetComponent<MonkeyNEWController>();
        audioSource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        // Layer 20 is applied again after 2 s, overriding any change made in the meantime.
        Invoke("FixLayer", 2);
    }

    void FixLayer()
    {
        gameObject.layer = 20;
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
        // Hits on a dead monkey are ignored, so Death cannot run twice.
        if (isDead)
        {
            return;
        }
        else
        {
            foreach (MonkeyNEWController controller in otherControllers)
            {
                if (controller != null)
                {
                    controller.attackAllowed = true;
                    if (controller.spearMonkey || controller.dartMonkey)
                    {
                        controller.canWalk = true;
                    }
                }
            }

            Audio(1);
            // Health is not clamped: 12 health hit for 20 becomes -8 and triggers Death.
            currentHealth -= amount;
            anim.SetBool("Attacking", false);
            anim.SetBool("Damaged", true);
            Invoke("NotD", 0.2f);
            if (currentHealth <= 0)
            {
                Death();
            }
        }
    }

    /// <summary>
    /// Runs 0.2 s after a hit and re-enables attacking and acting on this monkey's controller as
    /// well as clearing Damaged.
    /// </summary>
    public void NotD()
    {
        Controller.attackCooldown = true;
        Controller.attackAllowed = true;
        Controller.Allowed = true;
        anim.SetBool("Damaged", false);
    }

    /// <summary>
    /// A value of 1 plays a random damaged clip, 2 plays the first death clip, and any other value
    /// plays nothing.
    /// </summary>
    public void Audio(int whatSet)
    {
        if (whatSet == 1)//Damaged
        {
            int rand = CRandom.Range(0, damagedClips.Length + 1);
            for (int i = 0; i < damagedClips.Length; i++)
            {
                if (i == rand)
                {
                    audioSource.clip = damagedClips[i];
                }
            }
            audioSource.Play();
        }
        if (whatSet == 2)//Death
        {
            audioSource.clip = deathClips[0];
            audioSource.Play();
        }

    }

    protected override void Death()
    {
        ExperienceManager.IncreaseExperience(9f);
        base.Death();
        Audio(2);
        anim.SetBool("Damaged", false);
        anim.SetBool("Dead", true);
        isDead = true;
        // Disabling the controller stops its FixedUpdate movement and attacks while the body is
        // dead.
        Controller.enabled = false;
        if (respawn)
        {
            //Respawn After time
            float respawnAfter = CRandom.Range(respawnTime.x, respawnTime.y);
            FadeBodyOut(false, respawnAfter);
            Invoke("Respawn", respawnAfter);
        }
        else if (!respawn)
        {
            //Destroy Monkey and body
            FadeBodyOut();
        }
        // Layer 28 marks the body while dead; Respawn restores layer 20.
        gameObject.layer = 28;
    }

    void Respawn()
    {
        gameObject.layer = 20;
        transform.localPosition = respawnPos;
        anim.SetBool("Dead", false);
        isDead = false;
        Controller.enabled = true;
        Controller.Allowed = true;
        Controller.Knockback = false;
        currentHealth = startingHealth;
        // Replays the clip last set on the shared AudioSource, which after Death is the first
        // death clip.
        audioSource.Play();
    }
}
