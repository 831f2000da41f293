using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Handles Moonkees and zones that affect them.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class MoonkeesManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, and the last manager to wake wins. Without it, lookups return null or false
    /// and registrations are dropped.
    /// </summary>
    protected static MoonkeesManager instance;

    [SerializeField]
    protected GameObject antiqueHatGameObject;

    [SerializeField]
    [Tooltip("Enable this to make the moonkees not get angry if the hat is missing.\nFOR TESTING ONLY!!!")]
    protected bool ignoreHatForTesting;


    protected List<MoonkeeTreeZone> treeZones = new List<MoonkeeTreeZone>();

    protected List<MoonkeeHarvestZone> harvestZones = new List<MoonkeeHarvestZone>();


    protected BoxCollider2D jungleBounds;

    protected BoxCollider2D SafeJungleBounds {
        get {
            if (jungleBounds == null) {
                jungleBounds = GetComponent<BoxCollider2D>();
            }
            return jungleBounds;
        }
    }


    // Awake is called when the script instance is being loaded.
    protected void Awake() {
        instance = this;
        // First check runs 1 s after Awake and then every second, so anger can lag by up to a
        // second.
        InvokeRepeating(nameof(CheckUpdate), 1f, 1f);
    }


    // Checks for logic on update basis.
    protected void CheckUpdate() {
        // When the player's hat gets stolen, make the moonkees angry at the player.
        if (antiqueHatGameObject == null && !ignoreHatForTesting) {
            Moonkee.angryAtPlayer = true;
        }
    }

    // Registers a treezone.
    public static void Register(MoonkeeTreeZone item) {
        // Zones registering while no instance exists are dropped and never retried.
        if (instance != null && !instance.treeZones.Contains(item)) instance.treeZones.Add(item);
    }

    // Deregisters a treezone.
    public static void Deregister(MoonkeeTreeZone item) {
        // Removing an unregistered zone does nothing.
        if (instance != null) instance.treeZones.Remove(item);
    }

    // Registers a harvest zone.
    public static void Register(MoonkeeHarvestZone item) {
        if (instance != null && !instance.harvestZones.Contains(item)) instance.harvestZones.Add(item);
    }

    // Deregisters a harvest zone.
    public static void Deregister(MoonkeeHarvestZone item) {
        if (instance != null) instance.harvestZones.Remove(item);
    }


    // Returns a bool that if true means that the point is contained by the jungle bounds.
    public static bool IsPointWithinJungleBounds(Vector2 point) {
        if (instance != null) {
            return instance.SafeJungleBounds.bounds.Contains(point);
        }
        return false;
    }


    // Attempts to get the tree zone attached to a game object.
    public static MoonkeeTreeZone TryGetAttachedTreeZone(Collider2D collider) {
        if (instance != null && collider != null) {
            // Linear search, and the first registered zone on the collider's GameObject wins.
            foreach (var zone in instance.treeZones) {
                if (zone != null && zone.gameObject == collider.gameObject) return zone;
            }
        }
        return null;
    }

    // Attempts to get the harvest zone attached to a game object.
    public static MoonkeeHarvestZone TryGetAttachedHarvestZone(Collider2D collider) {
        if (instance != null && collider != null) {
            foreach (var zone in instance.harvestZones) {
                if (zone != null && zone.gameObject == collider.gameObject) return zone;
            }
        }
        return null;
    }

}
