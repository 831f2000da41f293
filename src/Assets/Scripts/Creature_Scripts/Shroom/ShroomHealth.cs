/*
 * Tracks the shroom's health and its death/respawn cycle. Damage only counts while the
 * controller's open flag is false. Each hit flashes "Damaged" for 0.2 s and plays a damage clip,
 * and reaching 0 calls Death. Death gives 5 experience, fades the body, disables the controller,
 * moves the object to layer 28, and schedules Respawn after a random delay taken from respawnTime.
 * Respawn restores health, the layer and the controller.
 */
using UnityEngine;

public class ShroomHealth : BaseHealth
{
    public bool respawn = true;
    /// <summary>
    /// Seconds, from x to y; the same random value sets both the fade and the respawn delay.
    /// </summary>
    public Vector2 respawnTime = new Vector2(300, 600);
    public int startingHealth = 100;
    public int currentHealth;
    private ShroomController Controller;
    private Animator anim;
    private AudioSource audioSource;
    public AudioClip[] dieAudio, damageAudio, openAudio;
    protected override void Awake()
    {
        base.Awake();
        audioSource = GetComponent<AudioSource>();
        Controller = GetComponent<ShroomController>();
        anim = GetComponent<Animator>();
        currentHealth = startingHealth;
        // Puts the object on layer 0 two seconds after Awake.
        Invoke(nameof(ResetLayer), 2);
    }
    void ResetLayer()
    {
        gameObject.layer = 0;
    }

    public override int getHealth()
    {
        return currentHealth;
    }

    public override void TakeDamage(int amount)
    {
        if (!Controller.open)
        {
            // Stops a dead shroom from taking more hits or running Death a second time.
            if (currentHealth <= 0)
                return;
            currentHealth -= amount;
            anim.SetBool("Damaged", true);
            Invoke(nameof(ResetDamage), 0.2f);
            PlayAudio("Damaged");
            if (currentHealth <= 0)
                Death();
        }
    }
    void PlayAudio(string whatToPlay)
    {
        // Each sound group accepts four spellings of its key.
        if (whatToPlay.Equals("Damaged") || whatToPlay.Equals("damaged") || whatToPlay.Equals("Damage") || whatToPlay.Equals("damage"))
        {
            // Rolls an index and the loop assigns the clip whose position matches it.
            int randomdamage = CRandom.Range(0, damageAudio.Length + 1);
            for (int i = 0; i < damageAudio.Length; i++)
            {
                if (i == randomdamage)
                {

                    audioSource.clip = damageAudio[i];
                }
            }
            audioSource.Play();
        }
        else if (whatToPlay.Equals("Death") || whatToPlay.Equals("death") || whatToPlay.Equals("Die") || whatToPlay.Equals("die"))
        {
            int randomdeath = CRandom.Range(0, dieAudio.Length + 1);
            for (int i = 0; i < dieAudio.Length; i++)
            {
                if (i == randomdeath)
                {
                    audioSource.clip = dieAudio[i];
                }
            }
            audioSource.Play();
        }
        else if (whatToPlay.Equals("Slice") || whatToPlay.Equals("slice") || whatToPlay.Equals("Open") || whatToPlay.Equals("open") || whatToPlay.Equals("Close") || whatToPlay.Equals("close"))
        {
            int randomslice = CRandom.Range(0, openAudio.Length + 1);
            for (int i = 0; i < openAudio.Length; i++)
            {
                if (i == randomslice)
                {
                    audioSource.clip = openAudio[i];
                }
            }
            audioSource.Play();
        }
    }
    void ResetDamage()
    {
        anim.SetBool("Damaged", false);
    }

    public override bool canRespawnOnDeath()
    {
        return respawn;
    }

    protected override void Death()
    {
        ExperienceManager.IncreaseExperience(5);
        base.Death();
        // One random delay drives both the fade and the respawn; a roll of 420 fades the body over
        // that span and brings it back at 420 s.
        float randomtime = CRandom.Range(respawnTime.x, respawnTime.y);
        FadeBodyOut(false, randomtime);
        anim.SetBool("Damaged", false);
        anim.SetBool("Dead", true);
        PlayAudio("Death");
        // With respawn false, no Respawn is scheduled and the shroom stays dead.
        if (respawn)
            Invoke(nameof(Respawn), randomtime);
        // Disabling the controller stops its Update, so no more attacks start from there.
        Controller.enabled = false;
        gameObject.layer = 28;
    }


    void Respawn()
    {
        // Resets the layer, health and "Dead" flag together; "Damaged" was already cleared in
        // Death.
        ResetLayer();
        currentHealth = startingHealth;
        anim.SetBool("Dead", false);
        Controller.enabled = true;
    }
}
