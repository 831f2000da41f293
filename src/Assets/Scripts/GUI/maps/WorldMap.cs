/*
 * Runs the world map screen through one static instance. It opens and closes on the Map input,
 * shows the first useable Map panel and follows the player's current region. Region changes arrive
 * through OnEnterRegion and OnExitRegion, which push the region to every Map, so locations unlock
 * and markers move even while the screen is hidden. When the active state turns true, a location
 * is focused and the map chosen. A location press stores that location and its SceneData until
 * ConfirmTravelToLocation switches scene and raises onMapTravel.
 */
using UnityEngine;
using VelsaVel;
using TMPro;
using UnityEngine.InputSystem;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using VelsaVel.Utilities;

public class WorldMap : BasicUI
{
	#region Static
	/// <summary>
	/// Raised with the region travelled from and the region travelled to, after a confirmed fast
	/// travel.
	/// </summary>
	public static OnMapTravel onMapTravel;
	public static bool IsActive { get { return instance.IsVisible; } }
	public static Region ActiveRegion
	{
		get
		{
			if(instance != null) { return instance.activeRegion; }
			return Region.None;
		}
	}

	/// <summary>
	/// False when no WorldMap exists; null maps are skipped.
	/// </summary>
	public static bool AreAllLocationsUnlocked
	{
		get
		{
			if(instance != null)
			{
				foreach (Map map in instance.SafeMaps)
				{
					if(map != null)
					{
						if (!map.AreAllLocationsUnlocked) { return false; }
					}
				}

				return true;
			}

			return false;
		}
	}
	#endregion

	#region Protected
	private SceneData travelData = new SceneData();
	/// <summary>
	/// Set in Awake, so the last WorldMap to wake is the one every static call reaches.
	/// </summary>
	private static WorldMap instance = null;

	private Map[] maps = null;
	/// <summary>
	/// Stays Region.None until OnEnterRegion; ConfirmTravelToLocation reports it as the origin of a
	/// trip.
	/// </summary>
	private Region activeRegion = Region.None;

	[SerializeField] GameObject islandEndingAllLocationsLockedOverlay = null;

	[Space(6)]
	[SerializeField] private GameObject fastTravelPrompt = null;
	[SerializeField] private TextMeshProUGUI fastTravelPromptText = null;
	[SerializeField] private GameObject fastTravelPromptConfirmButton = null;
	/// <summary>
	/// Holds the location from the last travel prompt. Nothing clears it, so after the prompt
	/// closes, focus returns to it rather than to the current region's location.
	/// </summary>
	private MapLocation selectedWorldMapLocation = null;

	private Map[] SafeMaps
	{
		get
		{
			if (maps == null)
			{
				// Sorted once by ascending Priority, with equal priorities keeping hierarchy
				// order. UpdateActiveMap and the lookups treat this index order as preference
				// order.
				maps = GetComponentsInChildren<Map>(true).OrderBy(map => map.Priority).ToArray();
			}

			return maps;
		}
	}

	public override bool IsCoreElement
	{
		get
		{
			return true;
		}
	}

	public override bool IsVisible { get { return instance != null && gameObject.activeSelf; } }
	#endregion

	#region Event Callbacks
	/// <summary>
	/// Runs 0.1 seconds after Awake through Invoke. It hides the screen and pushes Region.None to
	/// every map, so each starts with no region marked.
	/// </summary>
	private void LateStart()
	{
		SetActive(false);
		OnEnterRegion(Region.None);
	}
	#endregion

	#region MonoBehaviour
	protected override void Awake()
	{
		instance = this;

		base.Awake();
		Invoke(nameof(LateStart), 0.1f);

		// Removed in OnDestroy; the two must stay paired so a destroyed map no longer receives the
		// input.
		InputManager.UI.Actions.Map.performed += OnMapInputDown;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		InputManager.UI.Actions.Map.performed -= OnMapInputDown;
	}
	#endregion

	#region BasicUI
	/// <summary>
	/// Every gate must pass before the base rules apply. Update closes the open screen as soon as
	/// any gate fails, for example when dialogue starts.
	/// </summary>
	protected override bool IsAllowed
	{
		get
		{
			if (!SafeMaps.IsAnyUseable()) { return false; }
			if (!Tutorial.IsWorldMapAllowed) { return false; }
			if (DialogueDisplay.IsBarActive) { return false; }
			if (GameInfo.bossFightInProgress) { return false; }

			if (DogMenu.IsActive) { return false; }
			if (DevelopmentConsole.IsActive) { return false; }

			return base.IsAllowed;
		}
	}

	/// <summary>
	/// The exit input closes the travel prompt first; only a second press closes the map.
	/// </summary>
	protected override void OnValidExitInputDown()
	{
		base.OnValidExitInputDown();
		if (IsActive)
		{
			UseCurrentInputEvent();

			if (fastTravelPrompt.activeSelf)
			{
				SetFastTravelPromptActive(false);
			}
			else
			{
				SetActive(false);
			}
		}
	}
	#endregion

	#region Event Callbacks
	/// <summary>
	/// Toggles the screen, opening it when closed and closing it when open, but only while
	/// IsAllowed holds.
	/// </summary>
	protected void OnMapInputDown(InputAction.CallbackContext obj)
	{
		if (IsAllowed)
		{
			SetActive(!IsActive);
		}
	}

	public static void OnCloseButton()
	{
		if (instance != null)
		{
			instance.SetActive(false);
		}
	}
	#endregion

	#region BasicUI
	public override void SetActive(bool value)
	{
		base.SetActive(value);
		// IsVisible reads gameObject.activeSelf, which this line sets.
		gameObject.SetActive(value);
	}

	protected override void OnActiveStateChanged(bool isActive)
	{
		base.OnActiveStateChanged(isActive);
		if (isActive)
		{
			TrySelectActiveLocation();
			UpdateActiveMap();
		}

		// Runs on both opening and closing, so the screen never shows with a stale prompt up.
		SetFastTravelPromptActive(false);
	}
	#endregion

	#region Public
	/// <summary>
	/// Sound, focus and text change only when the prompt's state actually flips while the map is
	/// visible; a repeated call just reasserts the state.
	/// </summary>
	public void SetFastTravelPromptActive(bool value)
	{
		// Captured before the change so the transition can be detected.
		bool wasWasActive = fastTravelPrompt.activeSelf;
		fastTravelPrompt.SetActiveSafe(value);

		if (IsVisible && wasWasActive != value)
		{
			if (value)
			{
				PlayShowUIAudioClip();
				SetSelectedGameObject(fastTravelPromptConfirmButton);
				// Needs selectedWorldMapLocation, which ShowTravelToLocationPromptInternal sets
				// before opening the prompt.
				fastTravelPromptText.text = "Travel to:\n" + selectedWorldMapLocation.Region.ToDisplayName() + "?";
			}
			else
			{
				PlayHideUIAudioClip();
				TrySelectActiveLocation();
			}
		}
	}
	
	/// <summary>
	/// Shows only the first useable map in priority order and hides the rest. Example: maps with
	/// priorities 0 and 1, and the player holds only the item for priority 1, so map 0 is hidden
	/// and map 1 shown.
	/// </summary>
	private void UpdateActiveMap()
	{
		bool overridden = false;
		foreach(Map map in SafeMaps)
		{
			if (map != null && map.IsUseable && !overridden)
			{
				map.SetActive(true);

				overridden = true;
			}
			else
			{
				map.SetActive(false);
			}
		}
	}
	#endregion

	#region MonoBehaviour
	/// <summary>
	/// Closes the screen the moment any gate in IsAllowed fails while it is open.
	/// </summary>
	private void Update()
	{
		if (IsActive && !IsAllowed)
		{
			SetActive(false);
		}
	}
	#endregion

	#region Static
	#region Public
	public static void OnEnterRegion(Region region)
	{
		if (instance != null)
		{
			instance.OnEnterRegionInternal(region);
		}
	}
	#endregion

	#region Private
	#region Non-Static
	#endregion
	#endregion
	#endregion

	#region Non-Static
	#region Private
	private void OnEnterRegionInternal(Region region)
	{
		SafeMaps.SetActiveRegionOnAll(region);
		activeRegion = region;
	}
	#endregion

	#region Public
	#region Static
	#endregion
	#endregion
	#endregion

	#region Static
	#region Public
	public static void OnExitRegion(Region region)
	{
		if (instance != null)
		{
			instance.OnExitRegionInternal(region);
		}
	}
	#endregion

	#region Private
	#region Non-Static
	#endregion
	#endregion
	#endregion

	#region Non-Static
	#region Private
	/// <summary>
	/// Clears only when leaving the current region, so an exit for a region already replaced is
	/// ignored. Example: enter A, enter B, exit A leaves B active.
	/// </summary>
	private void OnExitRegionInternal(Region region)
	{
		if(activeRegion == region)
		{
			region = Region.None;
			SafeMaps.SetActiveRegionOnAll(region);
			activeRegion = region;
		}
	}
	#endregion

	#region Public
	#region Static
	#endregion
	#endregion
	#endregion

	#region Static
	#region Public
	internal static void ShowTravelToLocationPrompt(MapLocation location)
	{
		if(instance != null)
		{
			instance.ShowTravelToLocationPromptInternal(location);
		}
	}
	#endregion

	#region Private
	#region Non-Static
	#endregion
	#endregion
	#endregion

	#region Non-Static
	#region Private
	/// <summary>
	/// Both values are stored so the prompt text and ConfirmTravelToLocation still have them after
	/// focus moves.
	/// </summary>
	private void ShowTravelToLocationPromptInternal(MapLocation location)
	{
		selectedWorldMapLocation = location;
		travelData = location.FastTravelSceneData;

		SetFastTravelPromptActive(true);
	}

	#region Button Callbacks
	public void ConfirmTravelToLocation()
	{
		Player.ResetFallTime();
		// Uses the SceneData captured when the prompt opened.
		SwitchWork.SwitchScene(travelData.targetTag, travelData.playerPosition, travelData.playerSize, travelData.cameraPosition, travelData.cameraSize, travelData.audioTracks);
		SceneManager.LoadInGameScene();

		// If the player owns the dog, it is moved when it follows the player or has dropped below
		// y -200. It is placed at a fixed vertical offset from GameInfo.playerPos, read after the
		// scene-switch calls above.
		if(Dog.instance.playerOwns)
		{
			if(Dog.instance.followPlayer || Dog.instance.transform.position.y < -200)
			{
				Dog.instance.transform.position = new Vector2(GameInfo.playerPos.x, GameInfo.playerPos.y - 1.93979f);
			}
		}

		if(selectedWorldMapLocation != null)
		{
			// activeRegion at the moment of confirming is reported as the origin.
			FastTravelCallbacks(activeRegion, selectedWorldMapLocation.Region);
		}

		SetActive(false);
	}

	private void FastTravelCallbacks(Region from, Region to)
	{
		onMapTravel?.Invoke(from, to);
	}

	public void PlayButtonAudio()
	{
		VelsaVel.EasyAudio.EasyAudioCore.PlayClip(VelsaVel.EasyAudio.EasyAudioCore.ClipTag.ClickSmooth);
	}
	#endregion

	//Focus Determination
	private void TrySelectActiveLocation()
	{
		// Prefers the last prompted location, then the current region's location if it is
		// unlocked; otherwise focus is left as it is.
		if(selectedWorldMapLocation != null)
		{
			SetSelectedGameObject(selectedWorldMapLocation.gameObject);
		}
		else
		{
			MapLocation location = SafeMaps.TryGetLocationFromRegion(activeRegion);
			if (location != null && !location.IsLocked)
			{
				SetSelectedGameObject(location.gameObject);
			}
		}
	}

	private void SetSelectedGameObject(GameObject value)
	{
		// A button that can be interacted with uses its own selection; anything else, including a
		// disabled button, falls back to the GameObject-level SetSelected.
		Button button = value.GetComponent<Button>();
		if (button != null && button.interactable)
		{
			button.SetSelected(true);
		}
		else
		{
			value.SetSelected();
		}
	}
	#endregion

	#region Public
	#region Static
	public static Sprite GetIcon(Region region)
	{
		if(instance != null)
		{
			return instance.SafeMaps.TryGetRegionIcon(region);
		}

		return null;
	}

	internal static void UnlockAllLocations()
	{
		if(instance != null)
		{
			// Enters each Region value from -100 to 99 in turn. Each step unlocks matching
			// locations on useable maps and moves markers, and the loop leaves activeRegion as
			// (Region)99.
			for(int i = -100 ; i < 100 ; i++)
			{
				OnEnterRegion((Region)i);
			}
		}
	}

	public static void OnIslandEnding()
	{
		if(instance != null)
		{
			instance.islandEndingAllLocationsLockedOverlay.SetActiveSafe(true);
		}
	}
	#endregion
	#endregion
	#endregion

}
