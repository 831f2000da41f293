/*
 * A chest-style interactable that owns an inventory and a set of slot objects, fills the inventory
 * once from a configured item list, and switches between opened and closed states when the player
 * interacts or leaves. Awake builds the slots and schedules LateStart, which runs the one-time
 * spawn and forces the closed state. After that, SetActive swaps the sprite and audio, and after
 * delayTime either shows or hides the slots and inventory. Open and close changes are reported to
 * ChestsManager only once more than one second has passed since the scene fully loaded. The nested
 * Data class saves and restores the spawned flag, matched by the object's unique identifier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VelsaVel.EasyEntities;
using VelsaVel.EasyAudio;
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;

public class InteractableStorage : InteractableObject
{
	[Space(6)]
	[Tooltip("The items that initially spawn in this chest.")]
	[SerializeField] protected ItemNameID[] spawnItems;
	/// <summary>
	/// Set once the spawn items have been added; if Data.TryApply restores it as true before
	/// LateStart runs, the chest is not filled a second time.
	/// </summary>
	private bool spawned;

	[SerializeField] protected string chestName = "Chest";
	[SerializeField] protected float delayTime = 0.1f;

	[Space(6)]
	[SerializeField] protected int slotsCount = 4;
	[Space(6)]
	[SerializeField] protected SpriteRenderer renderer;
	[SerializeField] protected Sprite closedSprite;
	[SerializeField] protected Sprite openedSprite;

	[SerializeField] protected Inventory inventory;
	[SerializeField] protected GameObject slotPrefab;
	[SerializeField] protected Color userInterfaceColor = new Color(0.504f, 0.4003738f, 0.268486f, 1f);

	[Space(6)]
	[SerializeField] protected AudioDefinition openAudioDefinition;
	[SerializeField] protected AudioDefinition closeAudioDefinition;

	private UniqueIdentifier uniqueID;

	public bool Spawned
	{
		get
		{
			return spawned;
		}
	}

	public string ChestName
	{
		get
		{
			return chestName;
		}
	}

	public Inventory Inventory
	{
		get
		{
			return inventory;
		}
	}

	public Color UserInterfaceColor
	{
		get
		{
			return userInterfaceColor;
		}
	}

	
	/// <summary>
	/// True only while the player is inside this object's trigger and ChestsManager reports some
	/// chest UI as visible; it does not check that the visible UI belongs to this chest.
	/// </summary>
	internal bool IsUIVisible
	{
		get
		{
			return IsAtPlayer
				&& ChestsManager.IsAnyVisible;
		}
	}

	/// <summary>
	/// Until more than one second has passed since the scene fully loaded, SetUserInterfaceActive
	/// still toggles slots and inventory but does not notify ChestsManager.
	/// </summary>
	private bool IsInitialized
	{
		get
		{
			return TimeManager.TimeSinceSceneFullyLoaded > 1f;
		}
	}

	/// <summary>
	/// Caches the UniqueIdentifier component on first use, which requires one to be attached.
	/// </summary>
	private string UniqueID
	{
		get
		{
			if (uniqueID == null)
				uniqueID = GetComponent<UniqueIdentifier>();

			return uniqueID.Value;
		}
	}



	protected override void Awake()
	{
		base.Awake();
		InitializeSlots();
		// LateStart runs 0.1 s later, so the spawn and forced close happen after Start has
		// registered the chest with ChestsManager.
		Invoke("LateStart", 0.1f);
	}

	private List<Slot> slots = new List<Slot>();
	protected void InitializeSlots()
	{
		for (int i = 0; i < slotsCount; ++i)
		{
			// One slot is created per slotsCount and parented to the chest, keeping its world
			// position; a count of zero or less creates none.
			Slot slot = Instantiate(slotPrefab, transform, true).GetComponent<Slot>();

			ChestSlotHelper helper = slot.GetComponent<ChestSlotHelper>();
			helper.Initialize(this);

			slots.Add(slot);
		}
	}

	protected void Start()
	{
		ChestsManager.Register(this);
	}

	protected void LateStart()
	{
		SpawnCheck();

		// SetActive(false) schedules LateClose, which plays the close sound; cancelling it
		// straight away keeps the startup close silent, and the closed sprite is set directly
		// instead.
		SetActive(false);
		CancelInvoke("LateClose");
		renderer.sprite = closedSprite;
	}




	protected void SpawnCheck()
	{
		// Each listed item adds a single unit at a random inventory position through AddRandomly.
		if (spawned || spawnItems.IsNullOrEmpty())
			return;

		foreach (ItemNameID item in spawnItems)
		{
			int amount = 1;
			inventory.AddRandomly((int)item, ref amount);
		}

		spawned = true;
	}




	protected override void OnValidInteract()
	{
		base.OnValidInteract();

		// Opens only when no chest UI is visible; if one is already visible, interacting closes
		// this chest instead.
		SetActive(!ChestsManager.IsAnyVisible);
	}

	protected override void OnPlayerExit()
	{
		base.OnPlayerExit();

		// Closes only when some chest UI is visible, so walking away from an unopened chest plays
		// no close sound.
		if (ChestsManager.IsAnyVisible)
			SetActive(false);
	}

	/// <summary>
	/// Unlike SetActive(false), this path bypasses ChestsManager: it disables only the slots and
	/// inventory, then runs the delayed close sound and sprite change.
	/// </summary>
	public void Hide()
	{
		Inventory.SetAllSlotsParent(transform);
		SetInventoryEnabled(false);
		Invoke("LateClose", delayTime);
	}

	protected void SetActive(bool value)
	{
		if (value == true)
		{
			openAudioDefinition.Play(transform.position);
			renderer.sprite = openedSprite;
			Invoke("LateOpen", delayTime);
		}
		else
		{
			// Slots are parented back under the chest before the UI is turned off.
			Inventory.SetAllSlotsParent(transform);
			SetUserInterfaceActive(false);
			Invoke("LateClose", delayTime);
		}
	}

	private void LateOpen()
	{
		SetUserInterfaceActive(true);
	}

	private void LateClose()
	{
		closeAudioDefinition.Play(transform.position);
		renderer.sprite = closedSprite;
	}

	private void SetUserInterfaceActive(bool value)
	{
		SetInventoryEnabled(value);
		
		if (IsInitialized)
			ChestsManager.SetActive(value, this);
	}

	private void SetInventoryEnabled(bool value)
	{
		foreach (Slot slot in slots)
		{
			if (slot != null)
				slot.gameObject.SetActiveSafe(value);
		}

		inventory.enabled = value;
	}

	public bool Contains(int itemID)
	{
		return inventory.Contains(itemID);
	}

	public bool Contains(ItemNameID itemName)
	{
		return Contains((int)itemName);
	}

	[Serializable]
	public class Data
	{
		private string uniqueID;
		private bool spawned;

		public Data(InteractableStorage instance)
		{
			if (instance != null)
			{
				this.uniqueID = instance.UniqueID;
				this.spawned = instance.spawned;
			}
		}

		public void TryApply(InteractableStorage instance)
		{
			if (uniqueID.Equals(instance.UniqueID))
			{
				instance.spawned = this.spawned;
			}
		}
	}
}
