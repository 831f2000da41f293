/*
 * Lets a worm bite the player while the player is in its trigger. Update accumulates a timer and
 * calls Attack once timeBetweenAttacks has passed. Attack starts the Attack animation, deals
 * attackDamage 0.1 seconds later and ends the animation after 0.5 seconds.
 */
using UnityEngine;

public class WormAttack : MonoBehaviour
{
    public float timeBetweenAttacks = 0.5f;
    public int attackDamage = 12;
    Animator anim;
    WormHealth wormHealth;

    bool playerInRange;
    float timer;

    void Awake()
    {
        wormHealth = GetComponent<WormHealth>();
        anim = GetComponent<Animator>();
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

	private void Update()
	{
        timer += Time.deltaTime;
        // Range is cleared when the player dies, so no attack starts until the player enters the
        // trigger again.
        if (!GameInfo.playerAlive)
        {
            playerInRange = false;
        }
        if (timer >= timeBetweenAttacks && playerInRange && wormHealth.currentHealth > 0)
        {
            Attack();
        }
    }

	void Attack()
    {
        // The timer resets even when the player has no health, so attempts stay spaced by
        // timeBetweenAttacks.
        timer = 0f;
        if (GameInfo.playerScript.health > 0f)
        {
            anim.SetBool("Attack", true);
            Invoke(nameof(GiveDamage), 0.1f);
            Invoke(nameof(NotAttacking), 0.5f);
        }
    }
    void NotAttacking()
    {
        anim.SetBool("Attack", false);
    }

    void GiveDamage()
    {
		GameInfo.playerScript.TakeDamage(attackDamage);
    }
}
