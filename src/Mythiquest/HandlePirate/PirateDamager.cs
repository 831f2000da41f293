/*
 * Deals attackDamage, 100 by default, to the assigned pirate whenever the pirate's own collider
 * enters this trigger; its PirateHealth is looked up on a trigger event and cached once found.
 */
using UnityEngine;

public class PirateDamager : MonoBehaviour
{
    public GameObject pirate;
    PirateHealth pirateHealth = null;
    public int attackDamage = 100;

    void OnTriggerEnter2D(Collider2D other)
    {
        if(pirate!=null && pirateHealth == null)
        {
            pirateHealth = pirate.GetComponent<PirateHealth>();
        }
        if(pirate != null && pirateHealth != null)
        {
            if (other.gameObject == pirate)
            {
                pirateHealth.TakeDamage(attackDamage);
            }
        }
    }
}
