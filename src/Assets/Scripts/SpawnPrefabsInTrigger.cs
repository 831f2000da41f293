/*
 * Spawns a Resources prefab at one of several fixed positions while the player stands in this
 * trigger. Check reschedules itself after a random delay from instantiateTime, and each time it
 * runs with the player inside it rolls against instantiateChance.
 */
using UnityEngine;

public class SpawnPrefabsInTrigger : MonoBehaviour
{
    GameObject player;
    bool inTrigger;
    public Vector2 instantiateTime;
    public Vector2 instantiateChance;
    public string prefabPath;
    public Vector2[] randomInstantiatePositions;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        Invoke("Check", CRandom.Range(instantiateTime.x, instantiateTime.y));
    }

    void Check()
    {
        if (inTrigger == true)
        {
            // Only a roll equal to instantiateChance.x spawns; with (1, 4) the bounds passed are 1
            // and 5, and only 1 succeeds.
            int rand = CRandom.Range((int)instantiateChance.x, (int)instantiateChance.y + 1);
            if (rand == instantiateChance.x)
            {
                // randomInstantiatePositions must be non-empty here, or the indexing below fails.
                int p = CRandom.Range(0, randomInstantiatePositions.Length);
                Extras.InstantiateObject(Resources.Load<GameObject>(prefabPath), randomInstantiatePositions[p], Quaternion.identity, true);
            }
        }
        // Rescheduled whether or not the player is inside, so the loop keeps running.
        Invoke("Check", CRandom.Range(instantiateTime.x, instantiateTime.y));
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == player) // player check
        {
            inTrigger = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == player) // player check
        {
            inTrigger = false;
        }
    }
}
