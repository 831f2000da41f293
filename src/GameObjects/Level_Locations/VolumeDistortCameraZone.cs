/*
 * Gives each zone a distortion strength that grows with the loudness of its linked audio sources
 * and falls off with the player's distance. All live zones are summed for a camera effect. Zones
 * add themselves to a static list in Awake and remove themselves in OnDestroy, and ActiveIntensity
 * walks that list.
 */
using VelsaVel.Utilities;
using System.Collections.Generic;
using UnityEngine;

public class VolumeDistortCameraZone : PhysicsTriggerListener
{
    [SerializeField] private float distanceRange = 20f;
    [SerializeField] private Vector2 intensity = new(1f, 1f);
    [SerializeField] private AudioSourceExtraInfo[] volumeSources = new AudioSourceExtraInfo[0];

    #region PROPERTIES

    private float DistanceRangeMultiplier
    {
        get
        {
            float distance = Vector2.Distance(transform.position, Player.Position);
            // Mathf.Lerp clamps its factor, so this is 1 at the centre and 0 at or beyond
            // distanceRange. Distance 5 with range 20 gives 0.75. Only x and y are measured.
            return Mathf.Lerp(1f, 0f, distance / distanceRange);
        }
    }

    private Vector2 CurrentIntensity
    {
        get
        {
            if (IsAtPlayer)
            {
                float volumeLevels = 0f;
                foreach (AudioSourceExtraInfo source in volumeSources)
                {
                    if (source != null)
                    {
                        volumeLevels += source.VolumeLevel;
                    }
                }

                // Example: intensity (1,1), multiplier 0.75 and source levels 0.4 and 0.2 give
                // (0.45, 0.45). When IsAtPlayer is false, the zone contributes zero.
                return intensity * DistanceRangeMultiplier * volumeLevels;
            }

            return Vector2.zero;
        }
    }

    #endregion

    #region REGISTRATION

    /// <summary>
    /// Static, so it is shared by every zone and outlives scene loads. Entries are removed in
    /// OnDestroy, and null entries are skipped when summing.
    /// </summary>
    static List<VolumeDistortCameraZone> instances = new();

    void Awake()
    {
        Register();
    }

    void Register()
    {
        instances.Add(this);
    }

    void OnDestroy()
    {
        Deregister();
    }

    void Deregister()
    {
        instances.Remove(this);
    }

    #endregion

    #region MONOBEHAVIOUR

    void OnDrawGizmosSelected()
    {
        foreach (BoxCollider2D box in GetComponents<BoxCollider2D>())
        {
            Gizmos.color = new Color(0.5f, 1f, 0.5f, 0.2f);
            Gizmos.DrawCube(box.bounds.center, box.bounds.size);
        }

        Gizmos.color = new Color(0.5f, 0.5f, 1f, 0.2f);
        // The translucent sphere shows the falloff radius used by DistanceRangeMultiplier.
        Gizmos.DrawSphere(transform.position, distanceRange);
    }

    #endregion

    #region STATIC

    /// <returns> The total intensity of all VolumeDistortCameraZones combined. </returns>
    public static Vector2 ActiveIntensity()
    {
        Vector2 combined = Vector2.zero;

        if (!instances.IsNullOrEmpty())
        {
            foreach (VolumeDistortCameraZone zone in instances)
            {
                if (zone != null)
                {
                    combined += zone.CurrentIntensity;
                }
            }
        }

        return combined;
    }

    #endregion
}
