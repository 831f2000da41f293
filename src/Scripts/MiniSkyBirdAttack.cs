/*
 * Handles a mini bird's contact attack and its recurring calls. Update adds up time and, once
 * timeBetweenAttacks has passed with the player in the trigger and the bird alive, Attack
 * schedules GiveDamage 0.3 s later. AttackAudio plays a random clip and keeps rescheduling itself.
 */
using UnityEngine;

public class MiniSkyBirdAttack : MonoBehaviour
{

    public AudioClip[] attackAudioClips;

    public float timeBetweenAttacks = 0.5f;
    public int attackDamage = 5;

    private Animator anim;
    private AudioSource audioSource;
    private MiniSkyBirdHealth health;
    private bool playerInRange;
    private float timer;
    void Awake()
    {
        health = GetComponent<MiniSkyBirdHealth>();
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        AttackAudio();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.playerScript.gameObject)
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
            // Clearing the flag on player death stops further attacks until the player enters the
            // trigger again.
            playerInRange = false;
        }
        if (timer >= timeBetweenAttacks && playerInRange && health.currentHealth > 0)
        {
            Attack();
        }
    }

    void Attack()
    {
        // The timer resets even when the player has no health left, so the next try waits another
        // full interval.
        timer = 0f;
        if(GameInfo.playerScript.health > 0)
        {
            Invoke("GiveDamage", 0.3f);
            AttackAudio();
        }        
    }

    void AttackAudio()
    {
        // An index that matches no clip leaves the clip set last to be replayed.
        int randomSound = CRandom.Range(0, attackAudioClips.Length + 1);
        for (int i = 0; i < attackAudioClips.Length; i++)
        {
            if (i == randomSound)
            {
                audioSource.clip = attackAudioClips[i];
            }
        }
        audioSource.Play();
        // Cancelling first means an attack sound pushes back the next call instead of adding a
        // second timer.
        CancelInvoke("AttackAudio");
        Invoke("AttackAudio", CRandom.Range(2.5f, 4f));

    }

    void GiveDamage()
    {
        // Hits only if the player is still in range after the 0.3 s wind-up.
        if (playerInRange)
        {
            GameInfo.playerScript.TakeDamage(attackDamage, false);
        }
    }
}
