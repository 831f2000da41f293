/*
 * Drives one map panel inside the world map. It finds its MapLocation children once and caches
 * them, unlocks the location for a region the player enters, moves a marker onto that location and
 * picks which control gets UI focus when the panel opens. WorldMap calls SetActiveRegion on every
 * map when the region changes, and SetActive when choosing the panel to show. Marking and
 * unlocking only happen while the player holds requiredItem. Locked state lives on each
 * MapLocation, not here.
 */
using VelsaVel.EasyAudio;
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Map : MonoBehaviour
{
	#region Public
	public int Priority { get { return priority; } }
	#endregion

	#region Protected
	[Tooltip("Usually used if more than one map may be active at the same time. \nMaps are sorted prior to activating and a lower number equals a higher priority.")]
	[SerializeField] protected int priority = 0;

	[Space(2)]
	[Tooltip("The item that must be in the player's inventory in order for this map to work.")]
	[SerializeField] protected ItemNameID requiredItem = ItemNameID.Map;

	[Space(6)]
	[SerializeField] protected TextMeshProUGUI headerText = null;
	[SerializeField] protected GameObject closeButton = null;

	[Space(6)]
	[SerializeField] protected RectTransform locationMarker = null;
	[SerializeField] protected Vector2 locationMarkerOffset = new Vector2(-1, 115);

	/// <summary>
	/// Filled lazily by SafeLocations. Inactive children are included, so locations can be found
	/// and unlocked while the panel is hidden.
	/// </summary>
	protected MapLocation[] locations = null;
	
	protected Vector2 TransformedLocationMarkerOffset { get { return VelsaVel.Utilities.ScreenInfo.GetScaledScreenValue(locationMarkerOffset); } }
	protected MapLocation[] SafeLocations
	{
		get
		{
			if(locations == null)
			{
				// Searched only once: the cached array is kept, so MapLocations added under this
				// map later are not picked up.
				locations = GetComponentsInChildren<MapLocation>(true);
			}

			return locations;
		}
	}
	#endregion

	#region Public
	public bool IsVisible
	{
		get
		{
			return gameObject.activeInHierarchy;
		}
	}

	/// <summary>
	/// Null entries are skipped, so a map with no locations, or only null ones, counts as fully
	/// unlocked.
	/// </summary>
	public bool AreAllLocationsUnlocked
	{
		get
		{
			foreach (MapLocation location in SafeLocations)
			{
				if(location != null)
				{
					if (location.IsLocked) { return false; }
				}
			}

			return true;
		}
	}

	internal bool IsUseable
	{
		get
		{
			return PlayerInventory.Contains(requiredItem);
		}
	}
	#endregion

	#region Event Callbacks
	public void OnCloseButton()
	{
		EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.ClickSmooth);
		WorldMap.OnCloseButton();
	}
	#endregion

	#region Public
	#region Internal
	/// <summary>
	/// Focus goes to the location for WorldMap's current region. If that one is locked, focus goes
	/// to the first unlocked location in child order, and failing that to the close button.
	/// Example: the region's location is locked and the second child is the first unlocked one, so
	/// the second child gets focus. If the region has no location here at all, focus goes straight
	/// to the close button without trying the others.
	/// </summary>
	internal void SetActive(bool value)
	{
		gameObject.SetActiveSafely(value);

		if (value)
		{
			MapLocation rootLocation = SafeLocations.GetLocation(WorldMap.ActiveRegion);
			if(rootLocation != null)
			{
				if (rootLocation.IsLocked)
				{
					rootLocation = SafeLocations.GetFirstUnlockedLocation();
				}
			}

			if(rootLocation != null && !rootLocation.IsLocked)
			{
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(rootLocation.gameObject);
			}
			else
			{
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(closeButton);
			}
		}
	}

	/// <summary>
	/// The header text changes even when the map is not useable; the marker and the unlock only act
	/// when it is.
	/// </summary>
	internal void SetActiveRegion(Region region)
	{
		headerText.text = region.ToDisplayName();

		SetActiveMarkerRegion(region);
		UnlockLocationCheck(region);
	}

	protected void SetActiveMarkerRegion(Region region)
	{
		MapLocation location = SafeLocations.GetLocation(region);
		// The marker is hidden when the player lacks requiredItem or no location on this map
		// carries the region.
		if (IsUseable && location != null)
		{
			// The serialized offset is in the location's local space and comes back as a world
			// position for the marker.
			locationMarker.position = location.GetMarkerPosition(locationMarkerOffset);
			locationMarker.AnchorsToCorners();

			locationMarker.gameObject.SetActiveSafe(true);
		}
		else
		{
			locationMarker.gameObject.SetActiveSafe(false);
		}
	}

	/// <summary>
	/// Every location with this region is unlocked, not just the first, so duplicates for one
	/// region all unlock together.
	/// </summary>
	protected void UnlockLocationCheck(Region region)
	{
		if (IsUseable)
		{
			foreach (MapLocation location in SafeLocations)
			{
				if (location != null)
				{
					if (location.Region.Equals(region))
					{
						location.SetLocked(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the first match in child order, or null when no location carries the region.
	/// </summary>
	internal MapLocation TryGetLocationFromRegion(Region region)
	{
		foreach (MapLocation location in SafeLocations)
		{
			if (location != null)
			{
				if (location.Region.Equals(region))
				{
					return location;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the first matching location's sprite. That sprite may itself be null when its image
	/// has none.
	/// </summary>
	internal Sprite TryGetRegionIcon(Region region)
	{
		foreach(MapLocation location in SafeLocations)
		{
			if(location != null)
			{
				if (location.Region.Equals(region))
				{
					return location.ImageSprite;
				}
			}
		}

		return null;
	}
	#endregion
	#endregion
}
