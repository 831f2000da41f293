/*
 * Damages the player while they stay inside the bat's trigger, at most once per
 * timeBetweenAttacks, with each hit landing 0.1 seconds after the attack starts.
 */
using UnityEngine;

public class BatAttack : MonoBehaviour
{
    public float timeBetweenAttacks = 0.5f;
    public int attackDamage = 12;

    BatHealth batHealth;

    bool playerInRange;
    float timer;

    void Awake()
    {
        batHealth = GetComponent<BatHealth>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player){
            playerInRange = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player){
            playerInRange = false;
        }
    }

    void Update(){
        // The timer keeps growing while the player is away, so a player entering range after a
        // pause is hit at once.
        timer += Time.deltaTime;
        if (!GameInfo.playerAlive) playerInRange = false;

        if (timer >= timeBetweenAttacks && playerInRange && batHealth.currentHealth > 0){
            Attack();
        }
    }

    void Attack(){
        // The timer resets even when the player already has no health, so no damage is queued
        // then.
        timer = 0;
        if (GameInfo.playerScript.health > 0)
            Invoke("GiveDamage", 0.1f);
    }

    void GiveDamage()
    {
        GameInfo.playerScript.TakeDamage(attackDamage, false);
    }
}
