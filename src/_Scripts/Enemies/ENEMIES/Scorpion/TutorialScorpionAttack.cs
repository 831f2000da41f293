/*
 * Damages the player at most once per timeBetweenAttacks while the player is inside this trigger
 * and the scorpion is alive. Each attack sets the Attack animation and plays the attack sound; 0.2
 * s later it applies the damage and clears the animation flag.
 */
using UnityEngine;

public class ScorpionAttack : MonoBehaviour
{
    public float timeBetweenAttacks = 1f;
    public int attackDamage = 5;

    Animator anim;
    ScorpionHealth Health;
    bool playerInRange;
    float timer;
    AudioSource audioSource;
    public AudioClip attackaudio;

    void Awake()
    {
        Health = GetComponent<ScorpionHealth>();
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            playerInRange = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            playerInRange = false;
        }
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (!GameInfo.playerAlive)
        {
            playerInRange = false;
        }
        // The timer keeps counting between attacks, so if a full interval has passed, an attack
        // fires on the first frame the player enters.
        if (timer >= timeBetweenAttacks && playerInRange && Health.currentHealth > 0)
        {
            Attack();
        }
        if (GameInfo.playerHealth <= 0)
        {
            anim.SetBool("Walking", false);
        }
    }

    void Attack()
    {
        // Reset before the health check, so an attempt against a dead player still restarts the
        // cooldown.
        timer = 0f;

        if (GameInfo.playerHealth > 0)
        {
            anim.SetBool("Attack", true);
            Invoke("GiveDamage", 0.2f);
            Invoke("NotAttacking", 0.2f);
            audioSource.clip = attackaudio;
            audioSource.Play();
            
        }
    }

    void NotAttacking()
    {
        anim.SetBool("Attack", false);
    }

    void GiveDamage()
    {
        GameInfo.playerScript.TakeDamage(attackDamage, false);
    }
}
