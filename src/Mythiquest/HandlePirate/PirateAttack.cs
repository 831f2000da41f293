/*
 * Handles the pirate's melee. Trigger enter and exit track whether the player is inside this
 * object's trigger, and Update starts the Attacking animation while the player is in reach, the
 * pirate is alive and mad, and attackCooled is on. Attack deals attackDamage only if the player is
 * still in reach when it runs. CooledFalse blocks new attacks, and CooledTrue lifts the block and
 * clears Attacking. PirateController reads attackCooled and stops walking while it is off.
 */
using UnityEngine;

public class PirateAttack : MonoBehaviour
{
    PirateHealth Health;
    Animator anim;

    private AudioSource audioSource;
    private bool inRange;
    public int attackDamage;

    public AudioClip attackAudio1;
    public AudioClip attackAudio2;
    public AudioClip attackAudio3;

    public bool attackCooled = true;

    void Start()
    {
        Health = GetComponent<PirateHealth>();
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        // Reach is dropped when the player dies, so no attack starts against a dead player.
        if(!GameInfo.playerAlive)
        {
            inRange = false;
        }

        if(inRange && Health.currentHealth > 0 && attackCooled && Health.mad && GameInfo.playerScript.health > 0)
        {
            anim.SetBool("Attacking", true);
            anim.SetBool("Walking", false);
        }
    }

    void Attack()
    {
        RandomAttackAudio();
        if (inRange && GameInfo.playerScript.health > 0)
        {
            GameInfo.playerScript.TakeDamage(attackDamage);
        }
    }

    void RandomAttackAudio()
    {
        // Values 1 to 3 each select a clip; any other value keeps the previous clip.
        int rand = CRandom.Range(1, 4);
        if (rand == 1)
        {
            audioSource.clip = attackAudio1;
        }
        else if (rand == 2)
        {
            audioSource.clip = attackAudio2;
        }
        else if(rand == 3)
        {
            audioSource.clip = attackAudio3;
        }
        audioSource.Play();
    }

    void CooledTrue()
    {
        attackCooled = true;
        anim.SetBool("Attacking", false);
    }

    void CooledFalse()
    {
        attackCooled = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            inRange = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            inRange = false;
        }
    }
}
