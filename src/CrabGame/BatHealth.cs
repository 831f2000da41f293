/*
 * Tracks a bat's health and runs its death and respawn cycle. TakeDamage subtracts hits and calls
 * Death once health reaches zero or below. Death disables the BatController, drops the body under
 * gravity on layer 28 and can schedule Respawn, which undoes each of those steps and restores full
 * health. The isDead flag gates TakeDamage so a dead bat cannot die twice, and the Animator bools
 * Damaged, Dead and Walking follow each state.
 */
using UnityEngine;

public class BatHealth : BaseHealth
{
    public int startingHealth = 100;

    public bool respawn = true;
    public Vector2 respawnTime = new Vector2(300, 600);

    public int currentHealth;

    public AudioClip[] audioClips;

    private BatController Controller;
    private Rigidbody2D rigidbody2d;
    private AudioSource flyingAudio;
    private AudioSource audioSource;
    private Animator anim;

    private Vector2 respawnPos;

    public bool isDead;

    /// <summary>
    /// Records the spawn point in local space so Respawn can teleport back to it; FixLayer then
    /// re-applies the flying setup (audio on, zero gravity, layer 0) two seconds later.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        gameObject.layer = 0;

        currentHealth = startingHealth;

        respawnPos = transform.localPosition;

        Controller = GetComponent<BatController>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        flyingAudio = transform.GetChild(0).GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        flyingAudio.enabled = true;

        Invoke("FixLayer", 2);
    }

    private void OnEnable()
    {
        Audio();
    }

    private void FixLayer()
    {
        flyingAudio.enabled = true;
        rigidbody2d.gravityScale = 0;
        gameObject.layer = 0;
    }

    /// <summary>
    /// Always reports true; whether Respawn is actually scheduled depends on the respawn field in
    /// Death.
    /// </summary>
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
        if (isDead) { return; }
        Audio();
        // With startingHealth 100 and hits of 30, health goes 70, 40, 10, -20, and the fourth hit
        // calls Death.
        currentHealth -= amount;
        anim.SetBool("Damaged", true);
        Invoke("NotD", 0.2f);
        if (currentHealth <= 0)
        {
            Death();
        }
    }

    public void NotD()
    {
        anim.SetBool("Damaged", false);
    }

    public void Audio()
    {
        if (gameObject.activeSelf && !audioSource.isPlaying && currentHealth > 0)
        {
            // If random is not a valid index of audioClips, the loop assigns nothing and the clip
            // already on the source plays again; an empty array also plays whatever clip is
            // loaded.
            int random = CRandom.Range(0, audioClips.Length + 1);
            for (int i = 0; i < audioClips.Length; i++)
            {
                if (i == random)
                {
                    audioSource.clip = audioClips[i];
                }
            }
            audioSource.Play();
        }
    }

    protected override void Death()
    {
        ExperienceManager.IncreaseExperience(5);
        base.Death();
        Audio();
        anim.SetBool("Damaged", false);
        anim.SetBool("Dead", true);
        isDead = true;
        Controller.enabled = false;

        // One random delay is passed to both FadeBodyOut and the Respawn invoke, so the two share
        // the same timing.
        float time = CRandom.Range(respawnTime.x, respawnTime.y);
        FadeBodyOut(false, time);

        if (respawn)
        {
            Invoke("Respawn", time);
        }
        flyingAudio.enabled = false;
        rigidbody2d.gravityScale = 1;
        gameObject.layer = 28;
    }

    private void Respawn()
    {
        flyingAudio.enabled = true;
        rigidbody2d.gravityScale = 0;
        gameObject.layer = 0;
        // Directly teleport
        transform.localPosition = respawnPos;
        // enable stuff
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
