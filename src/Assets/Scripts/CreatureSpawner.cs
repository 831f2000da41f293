/*
 * Keeps a static instance that runs a recurring dark being spawn cycle and offers static helpers
 * that spawn bees from entity definitions. Each cycle samples the player position 2.5 seconds
 * before spawning, so the creatures appear where the player was rather than where they are now.
 * Every spawned dark being is tracked, so DestroyAllSpawnedDarkBeings can remove them all at once.
 */
using VelsaVel.EasyEntities;
using System.Collections.Generic;
using UnityEngine;



public class CreatureSpawner : MonoBehaviour
{
    public static CreatureSpawner instance;

    [Header("Prefabs")]
    public GameObject darkBeingPrefab;

    private List<GameObject> darkBeingsSpawned = new List<GameObject>();

    private Vector2 lastPlayerPos;

    public static void DestroyAllSpawnedDarkBeings()
    {
        if (instance == null)
            return;

        foreach (GameObject spawn in instance.darkBeingsSpawned)
            if (spawn != null)
                Destroy(spawn);

        // A fresh list drops the references to the objects destroyed above, so later spawns start
        // from an empty list.
        instance.darkBeingsSpawned = new List<GameObject>();
    }

    protected void Awake()
    {
        instance = this;
        // The position is sampled at 7.5 seconds and the first spawn follows at 10, keeping the
        // 2.5 second lead used by every later cycle.
        Invoke("PlayerPositionCheck", 10f - 2.5f);
        Invoke("SpawnDarkBeings", 10f);
    }

    protected void PlayerPositionCheck()
    {
        lastPlayerPos = GameInfo.playerPos;
    }

    protected void SpawnDarkBeings()
    {
        // Spawns only when the player is fully smoked and not dreaming. Each creature is placed up
        // to 1 unit left or right of the sampled position and 1.9 units below it.
        if (Player.instance.fullySmoked && !GameInfo.dreaming)
            for (int i = 0; i < CRandom.Range(2, 5); i++)
                darkBeingsSpawned.Add((GameObject)Extras.InstantiateObject(darkBeingPrefab, new Vector2(lastPlayerPos.x + CRandom.RangeS(-1f, 1f), lastPlayerPos.y - 1.9f)));

        // The cycle reschedules itself whether or not it spawned: for example, time 10 samples the
        // position at 7.5 seconds from now and spawns at 10.
        float time = CRandom.RangeS(9f, 13f);
        Invoke("PlayerPositionCheck", time - 2.5f);
        Invoke("SpawnDarkBeings", time);
    }

    public static Bee SpawnBee(Vector3 worldPosition)
    {
        // Both helpers return the Bee component of the new object; they differ only in the entity
        // definition they instantiate.
        GameObject obj = (GameObject)Extras.InstantiateObject(EntityDatabase.GetEntityDefinition(1).Prefab, worldPosition);
        return obj.GetComponent<Bee>();
    }

    public static Bee SpawnBeeAngry(Vector3 worldPosition)
    {
        GameObject obj = (GameObject)Extras.InstantiateObject(EntityDatabase.GetEntityDefinition(2).Prefab, worldPosition);
        return obj.GetComponent<Bee>();
    }
}
