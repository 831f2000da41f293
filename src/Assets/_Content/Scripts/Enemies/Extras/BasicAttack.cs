/*
 * Contact damage for an object, applied once per trigger entry, to the player and to the object
 * tagged "Pirate".
 */
using UnityEngine;

public class BasicAttack : MonoBehaviour
{
    private GameObject Pirate;
    private PirateHealth pirateHealth;
    public int attackDamage = 120;

    private void Awake()
    {
        if ((Object) GameObject.FindGameObjectWithTag("Pirate") != (Object) null)
            this.Pirate = GameObject.FindGameObjectWithTag("Pirate");
        // The pirate and its PirateHealth are looked up only once. A pirate created later is not
        // picked up.
        if (!((Object) this.Pirate != (Object) null) || !((Object) this.Pirate.GetComponent<PirateHealth>() != (Object) null))
            return;
        this.pirateHealth = this.Pirate.GetComponent<PirateHealth>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if ((Object) other.gameObject == (Object) GameInfo.player)
            GameInfo.playerScript.TakeDamage(this.attackDamage);
        // Damages only when a pirate was found, is the object entering, and has a PirateHealth.
        if (!((Object) this.Pirate != (Object) null) || !((Object) other.gameObject == (Object) this.Pirate) || !((Object) this.pirateHealth != (Object) null))
            return;
        this.pirateHealth.TakeDamage(this.attackDamage);
    }
}
