/*
 * Respawns spickets near the player. One second after Awake every listed spicket is marked dead,
 * then Spawn runs on a repeating timer. While the player is inside this trigger, each Spawn picks
 * one random spicket and revives it if it is dead or inactive.
 */
using UnityEngine;

public class SpicketFarm : MonoBehaviour
{
    public Spicket[] spickets;

    bool nearPlayer;

	private void Awake()
	{
        Invoke("Set", 1);
        // The start delay and the repeat interval are each drawn once here, so the spawn period
        // stays fixed for this instance.
        InvokeRepeating("Spawn", CRandom.Range(5f, 10f), CRandom.Range(5f, 10f));
	}

	void Set()
    {
        foreach (var item in spickets)
        {
            if (item != null)
            {
                item.health = -1;
            }
        }
    }

    void Spawn()
    {
        if (nearPlayer)
        {
            Spicket spicket = spickets.RandomItem();

            if (spicket != null)
            {
                // A pick that is alive and active is left alone, so a tick can spawn nothing.
                if (spicket.health <= 0 || !spicket.gameObject.activeInHierarchy)
                {
                    spicket.gameObject.SetActiveSafe(true);
                    spicket.Respawn();
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player) // player check
        {
            nearPlayer = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player) // player check
        {
            nearPlayer = false;
        }
    }
}
