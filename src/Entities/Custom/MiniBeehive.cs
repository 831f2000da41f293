using System.Threading.Tasks;

using UnityEngine;
using VelsaVel.EasyEntities;

/// <summary>
/// A small beehive that releases bees when it hits the ground.
/// </summary>
public class MiniBeehive : MonoBehaviour {
    
    /// <summary>
    /// Each non-null prefab spawns once at the hive's position on impact; null entries are skipped.
    /// </summary>
    [SerializeField]
    protected GameObject[] instantiatePrefabsOnImpact;

    protected Transform beehiveTransform;

    // Initializes the entity.
    public void Initialize(Transform beehiveTransform) {
        // Spawned bees take this transform's position as their vanilla position, so it has to be
        // set before the hive lands.
        this.beehiveTransform = beehiveTransform;
    }

    // Called on trigger enter.
    protected void OnTriggerEnter2D(Collider2D other) {
        // Hit ground
        if (other.gameObject.layer == 31) OnHitGround();
    }

    // Called when the entity hits the ground.
    protected async void OnHitGround() {
        // Run impact effects.
        foreach (var prefab in instantiatePrefabsOnImpact) if (prefab != null) Instantiate(prefab, transform.position, Quaternion.identity);

        // Spawn bees.
        int amount = CRandom.Range(3, 6);
        for (int i = 0; i < amount; i++) {
            Bee bee = EntityDatabase.InstantiateEntityPrefab(CRandom.Boolean(2, 3) ? 1 : 2, transform.position)?.GetComponent<Bee>();
            bee.SetVanillaPosition(beehiveTransform.position);
            bee.chasePlayerRange *= 3f;
            bee.SetRigidbodyVelocity(CRandom.Range(-1f, 1f), CRandom.Range(-1f, 1f));
            // Bees spawn 50 ms apart, and the hive is destroyed only after the last one has
            // spawned.
            await Task.Delay(50);
        }
        
        // Destroy self.
        Destroy(gameObject);
    }

}
