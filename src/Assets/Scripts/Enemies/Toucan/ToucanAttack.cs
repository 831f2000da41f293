using UnityEngine;

/// <summary>
/// Damages the player every timeBetweenAttacks seconds while the player is inside this trigger and
/// the toucan still has health.
/// </summary>
public class ToucanAttack : MonoBehaviour
{
    public float timeBetweenAttacks = 0.5f;     // The time in seconds between each attack.
    public int attackDamage = 12;               // The amount of health taken away per attack.

    private ToucanHealth toucanHealth;          // Reference to this toucans health.
    private bool playerInRange;                 // Whether player is within the trigger collider and can be attacked.
    private float timer;                        // Timer for counting up to the next attack.



    void Awake ()
    {
        this.toucanHealth = GetComponent<ToucanHealth> ();
    }


    void OnTriggerEnter2D (Collider2D other)
    {
        // If the entering collider is the player...
        if(other.gameObject == GameInfo.player)
        {
            // ... the player is in range.
            this.playerInRange = true;
        }
    }


    void OnTriggerExit2D (Collider2D other)
    {
        // If the exiting collider is the player...
        if(other.gameObject == GameInfo.player)
        {
            // ... the player is no longer in range.
            this.playerInRange = false;
        }
    }


    /// <summary>
    /// The timer keeps counting while the player is away, so an attack can fire on the first frame
    /// they re-enter.
    /// </summary>
    void Update ()
    {
        // A dead player never triggers exit, so range is cleared here to stop attacks until the
        // player enters again.
        if (!GameInfo.playerAlive)
        {
            this.playerInRange = false;
        }

        // Add the time since Update was last called to the timer.
        this.timer += Time.deltaTime;

        // If the timer exceeds the time between attacks, the player is in range and this toucan is alive...
        if (this.timer >= this.timeBetweenAttacks && this.playerInRange && this.toucanHealth.currentHealth > 0)
        {
            // ... attack.
            this.Attack ();
        }
    }


    void Attack ()
    {
        // Reset the timer.
        this.timer = 0f;

        // If the player has health to lose...
        if(GameInfo.playerScript.health > 0)
        {
            // Damage lands 0.1 s later; the player's health is checked only now, not when
            // GiveDamage runs.
            base.Invoke("GiveDamage", 0.1f);
            // ... damage the player.
        }
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the string in Attack.
    /// </summary>
    private void GiveDamage()
    {
        GameInfo.playerScript.TakeDamage(this.attackDamage, false);
    }
}
