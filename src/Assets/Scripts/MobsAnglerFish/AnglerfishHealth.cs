/*
 * Holds the angler fish's hit points, plays hurt sounds, and handles death and optional respawn,
 * switching AnglerFishController's gravity, layer and enabled state to match. Death awards
 * experience, may drop an item, and then either fades the body out for good or fades it and
 * schedules Respawn after a random delay within respawnTime. Respawn restores the position
 * captured in Start, full health and the controller's movement flags.
 */
using UnityEngine;

public class AnglerFishHealth : BaseHealth
{
    public int startingHealth = 19;
    public int currentHealth;

    public AudioClip[] hurtAudio;

    AnglerFishController Controller;
    AudioSource audioSource;
    Animator anim;

    public bool isDead;
    public bool respawn = true;

    Vector2 respawnPos;
    public Vector2 respawnTime = new Vector2(300f, 600f);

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
        Controller = GetComponent<AnglerFishController>();
        audioSource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        // The same zero gravity and layer are applied again two seconds later by FixLayer.
        Controller.Gravity(0);
        gameObject.layer = 19;
        respawnPos = transform.localPosition;
        Invoke("FixLayer", 2);
    }

    void FixLayer()
    {
        Controller.Gravity(0);
        gameObject.layer = 19;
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
        // Once dead, further hits are ignored until Respawn clears isDead.
        if (isDead) return;
        Audio();
        currentHealth -= amount;
        anim.SetBool("Attacking", false);
        anim.SetBool("Damaged", true);
        // The Damaged flag is cleared 0.25 seconds after each hit.
        Invoke("NotD", 0.25f);
        if (currentHealth <= 0){
            Death();
        }
        // Re-arms the controller's attack, which otherwise comes back only through the
        // AttackAllowed(1) animation event, since Attacking was cleared above.
        Controller.attackCooled = true;
    }

    public void NotD()
    {
        anim.SetBool("Damaged", false);
    }

    protected override void Death()
    {
        ExperienceManager.IncreaseExperience(3f);
        if (dropItemOnDeath && dropId != 0)
            MobDrop(dropId, dropAmount, transform.position);

        base.Death();

        if (respawn){
            // With the default range this is 300 to 600 seconds, and the same value times both the
            // fade and the respawn.
            float time = CRandom.Range(respawnTime.x, respawnTime.y);
            FadeBodyOut(false, time);
            Invoke("Respawn", time);
        }
        else if (!respawn){
            FadeBodyOut();
        }

        Audio();
        transform.GetChild(0).gameObject.SetActive(false);
        anim.SetBool("Damaged", false);
        anim.SetBool("Dead", true);
        isDead = true;
        Controller.enabled = false;
        // A negative gravity scale makes the body drift slowly upward once velocity is zeroed.
        Controller.Gravity(-0.35f);
        Controller.Velocity(new Vector2(0, 0));
        gameObject.layer = 28;
    }

    void Audio()
    {
        audioSource.volume = 1f;
        // A roll that matches no index leaves the previous clip in place, which is then played
        // again.
        int rand = CRandom.Range(0, hurtAudio.Length + 1);
        for (int i = 0; i < hurtAudio.Length; i++){
            if (i == rand){
                audioSource.clip = hurtAudio[i];
            }
        }
        audioSource.Play();
    }

    void Respawn()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        Controller.Gravity(0);
        gameObject.layer = 19;
        // respawnPos was taken in Start, so the fish returns to where it began rather than where
        // it died.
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
