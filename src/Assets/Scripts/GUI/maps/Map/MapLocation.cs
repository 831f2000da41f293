/*
 * A single clickable place on a map panel, tied to one Region. Its locked state is whether
 * lockedImage's GameObject is active. Every frame, Update keeps the button's interactable flag
 * matching that state and copies an unlock from legacyLinkedLocation. Pressing the button asks
 * WorldMap to show the travel prompt, which reads FastTravelSceneData from the region's
 * checkpoint. The sprite and GUID setters record an undo step through EditorUndo before changing a
 * value.
 */
using VelsaVel.EasyAudio;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using VelsaVel.Utilities;

public class MapLocation : MonoBehaviour
{
	#region Protected
	[SerializeField] protected Region region = Region.None;

	[Space(4)]
	[SerializeField] protected Button button = null;
	[SerializeField] protected Image image = null;

	[Space(4)]
	[SerializeField] protected Image lockedImage = null;
	/// <summary>
	/// Found lazily as the first BaseGameObejct on this object or its children, inactive ones
	/// included.
	/// </summary>
	protected BaseGameObejct lockedOverlayBaseGameObject = null;

	[Space(4)]
	[Tooltip("The linked location on either the crude map or full map that this was linked with.")]
	[SerializeField] protected MapLocation legacyLinkedLocation = null;

	protected BaseGameObejct SafeLockedOverlayBaseGameObject
	{
		get
		{
			if(lockedOverlayBaseGameObject == null)
			{
				lockedOverlayBaseGameObject = GetComponentInChildren<BaseGameObejct>(true);
			}

			return lockedOverlayBaseGameObject;
		}
	}

	#endregion

	#region Public
	public Region Region { get { return region; } }

	internal Sprite ImageSprite
	{
		get
		{
			if(image != null)
			{
				return image.sprite;
			}

			return null;
		}

		set
		{
			if(image != null)
			{
				if (image.sprite != value)
				{
					// Undo is recorded only when the sprite differs, so setting the same sprite
					// again leaves no undo step.
					EditorUndo.RecordUndo(image, "Changed the sprite on " + image.name, true);
					image.sprite = value;
				}
			}
		}
	}

	internal Sprite LockedImageSprite
	{
		get
		{
			if (lockedImage != null)
			{
				return lockedImage.sprite;
			}

			return null;
		}

		set
		{
			if (lockedImage != null)
			{
				if (lockedImage.sprite != value)
				{
					EditorUndo.RecordUndo(lockedImage, "Changed the sprite on " + lockedImage.name, true);
					lockedImage.sprite = value;
				}
			}
		}
	}

	internal string LockedOverlayGUID
	{
		get
		{
			if (SafeLockedOverlayBaseGameObject != null)
			{
				return SafeLockedOverlayBaseGameObject.guid;
			}

			// When no overlay object is found, the getter returns the text NULL rather than a null
			// reference.
			return "NULL";
		}

		set
		{
			if (SafeLockedOverlayBaseGameObject != null)
			{
				if (SafeLockedOverlayBaseGameObject.guid != value)
				{
					EditorUndo.RecordUndo(SafeLockedOverlayBaseGameObject);
					SafeLockedOverlayBaseGameObject.guid = value;
				}
			}
		}
	}

	/// <summary>
	/// A missing lockedImage means the location is never locked.
	/// </summary>
	internal bool IsLocked { get { return lockedImage != null && lockedImage.gameObject.activeSelf; } }
	#endregion

	#region Protected
	protected RectTransform rectTransform { get { return transform as RectTransform; } }
	#endregion

	#region Public
	public SceneData FastTravelSceneData
	{
		get
		{
			Checkpoint regionCheckpoint = Regions.GetCheckpoint(region);

			if(regionCheckpoint != null)
			{
				return regionCheckpoint.FastTravelSceneData;
			}

			// When the region has no checkpoint, a default SceneData is returned, and
			// ConfirmTravelToLocation then travels with its default fields.
			return new SceneData();
		}
	}
	#endregion

	#region MonoBehaviour
	protected void Update()
	{
		InteractableCheck();
		LinkedUnlockCheck();
	}
	#endregion

	#region Protected
	protected void InteractableCheck()
	{
		if (button != null)
		{
			// The flag is written only when it differs from the locked state.
			if (button.interactable != !IsLocked)
			{
				button.interactable = !IsLocked;
			}
		}
	}

	protected void LinkedUnlockCheck()
	{
		// Unlocking flows one way. This location unlocks once its linked location is unlocked and
		// TimeManager.TimeSinceSceneFullyLoaded exceeds 2. Locking the linked location never
		// relocks this one.
		if (TimeManager.TimeSinceSceneFullyLoaded > 2 && legacyLinkedLocation != null && !legacyLinkedLocation.IsLocked && IsLocked)
		{
			SetLocked(false);
		}
	}
	#endregion

	#region Event Callbacks
	public void OnButtonPressed()
	{
		EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.ClickSmooth);
		WorldMap.ShowTravelToLocationPrompt(this);
	}
	#endregion

	#region Public
	#region Internal
	/// <summary>
	/// Sets both the button and the overlay that IsLocked reads, so the next InteractableCheck
	/// finds nothing to change.
	/// </summary>
	internal void SetLocked(bool value)
	{
		if (button != null)
		{
			button.interactable = !value;
		}

		if (lockedImage != null)
		{
			lockedImage.gameObject.SetActiveSafe(value);
		}
	}

	/// <summary>
	/// Turns a point in this RectTransform's local space into world space; Map assigns the result
	/// to its marker's position.
	/// </summary>
	internal Vector2 GetMarkerPosition(Vector2 offset)
	{
		return rectTransform.TransformPoint(offset);
	}
	#endregion
	#endregion
}
