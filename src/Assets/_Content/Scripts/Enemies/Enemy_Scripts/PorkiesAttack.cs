/*
 * Enemy melee that damages the player on a fixed interval while the player stays inside its
 * trigger. The damage lands 0.1 s after each attack and only if the player is still in range then.
 * The timer keeps growing while the player is away, so an attack follows immediately on re-entry.
 * Range is cleared once the player dies.
 */
using UnityEngine;

public class PorkiesAttack : MonoBehaviour
{
    public float timeBetweenAttacks = 0.5f;
    public int attackDamage = 30;
    private bool playerInRange;
    public float timer;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if ((Object) other.gameObject != (Object) GameInfo.player)
            return;
        this.playerInRange = true;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if ((Object) other.gameObject != (Object) GameInfo.player)
            return;
        this.playerInRange = false;
    }

    private void Update()
    {
        this.timer += Time.deltaTime;
        if ((double) this.timer >= (double) this.timeBetweenAttacks && this.playerInRange)
            this.Attack();
        if (GameInfo.playerAlive)
            return;
        this.playerInRange = false;
    }

    private void Attack()
    {
        this.timer = 0.0f;
        // The timer is reset even when the player is already dead, so no attack is queued.
        if (GameInfo.playerHealth <= 0)
            return;
        this.Invoke("GiveDamage", 0.1f);
    }

    private void GiveDamage()
    {
        if (!this.playerInRange)
            return;
        GameInfo.playerScript.TakeDamage(this.attackDamage);
    }
}
