using UnityEngine;
using VelsaVel.EasyEntities;

/// <summary>
/// A beehive that releases bees when its honey is collected.
/// </summary>
public class Beehive : MonoBehaviour {

    public GiveItemNew honey;

    private int previousTimesCollected;

    // Updates the current instance.
    protected void Update() {
        // Bees spawn only once GameInfo.startedLate is set. The baseline below updates every
        // frame, so each change in timesCollected triggers one spawn at most.
        if (GameInfo.startedLate && previousTimesCollected != honey.timesCollected) {
            SpawnBees();
        }
        previousTimesCollected = honey.timesCollected;
    }

    // Spawns bees at the beehive.
    private void SpawnBees() {
        // Entity 1: i 0 to 3 always spawn and i 4 and 5 each depend on CRandom.Bool, giving 4 to
        // 6.
        for (int i = 0; i < 6; i++) {
            if (i <= 3 || CRandom.Bool) {
                EntityDatabase.InstantiateEntityPrefab(1, transform.position);
            }
        }
        // Entity 2: i 0 to 5 always spawn and 4 more depend on CRandom.Bool, giving 6 to 10.
        for (int i = 0; i < 10; i++) {
            if (i <= 5 || CRandom.Bool) {
                EntityDatabase.InstantiateEntityPrefab(2, transform.position);
            }
        }
    }

}
