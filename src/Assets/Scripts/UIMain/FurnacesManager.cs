/*
 * Drives one shared panel for every registered furnace or sawmill object. The static SetActive
 * records the object, shows the window for the given Style, hands it that object's slots and
 * highlights the player's inventory for the object's input types. Closing goes through the active
 * object's own SetActive(false), and deactivation clears both windows. The registry of
 * InteractableFurnace objects is what the nested Data snapshots for saving and applies back on
 * load. A legacy loader turns old furnace contents into items spawned at the player's position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;
using VelsaVel;
using VelsaVel.EasyInventory;
using VelsaVel.EasyAudio;
using VelsaVel.Utilities;

public class FurnacesManager : BasicUI {
	[Serializable]
	public class Data {
		private List<InteractableFurnace.Data> furnacesData;

		/// <summary>
		/// A null manager or an empty registry gives an empty snapshot; null furnaces are skipped.
		/// </summary>
		public Data(FurnacesManager instance) {
			furnacesData = new List<InteractableFurnace.Data>();
			if (instance != null && !instance.registeredObjects.IsNullOrEmpty()) {
				foreach (var item in instance.registeredObjects) {
					if (item != null) {
						furnacesData.Add(new InteractableFurnace.Data(item));
					}
				}
			}
		}
		public Data(List<InteractableFurnace> processors) {
			furnacesData = new List<InteractableFurnace.Data>();
			if (!processors.IsNullOrEmpty()) {
				foreach (var item in processors) {
					if (item != null) {
						furnacesData.Add(new InteractableFurnace.Data(item));
					}
				}
			}
		}

		/// <summary>
		/// Every processor is offered every record, and TryApply decides which record fits which
		/// processor, so the cost is processors times records.
		/// </summary>
		public void Apply(FurnacesManager instance) {
			if (instance != null && !instance.registeredObjects.IsNullOrEmpty() && !furnacesData.IsNullOrEmpty()) {
				foreach (var processor in instance.registeredObjects) {
					if (processor != null) {
						foreach (var item in furnacesData) {
							if (item != null) {
								item.TryApply(processor);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Same pairing as the manager overload, but also passes the elapsed seconds to each
		/// TryApply.
		/// </summary>
		public void Apply(List<InteractableFurnace> processors, float secondsSincePreviousUnload) {
			if (!processors.IsNullOrEmpty() && !furnacesData.IsNullOrEmpty()) {
				foreach (var processor in processors) {
					if (processor != null) {
						foreach (var item in furnacesData) {
							if (item != null) {
								item.TryApply(processor, secondsSincePreviousUnload);
							}
						}
					}
				}
			}
		}
	}

	public enum Style {
		Furnace,
		Sawmill
	}

	private static FurnacesManager instance;

	public static Action onClose;

	[SerializeField] private ProcessorWindow genericFurnaceWindow;
	[SerializeField] private ProcessorWindow genericSawmillWindow;

	[SerializeField] private PlayerInventoryInstance playerInventoryInstance;

	private List<InteractableFurnace> registeredObjects = new List<InteractableFurnace>();

	private InteractableFurnace activeObject;


	public static bool IsAnyVisible => instance != null && instance.IsVisible;

	public override bool IsCoreElement => true;

	protected override void Awake() {
		instance = this;

		base.Awake();
		SetActive(false);
	}

	protected override void OnValidExitInputDown() {
		base.OnValidExitInputDown();

		if (IsAnyVisible) {
			UseCurrentInputEvent();
			OnCloseButton();
		}
	}

	public override void SetActive(bool value) {
		base.SetActive(value);
		gameObject.SetActiveSafe(value);
	}

	protected override void OnActiveStateChanged(bool isActive) {
		base.OnActiveStateChanged(isActive);
		if (!isActive) {
			genericFurnaceWindow.ClearContent();
			genericSawmillWindow.ClearContent();
		}
	}


	public void OnCloseButton() {
		// Does nothing when no object is open. Otherwise the object closes itself, which is
		// expected to come back through SetActive.
		if (activeObject != null) {
			activeObject.SetActive(false);
		}
	}

	public static void SetActive(bool value, InteractableFurnace referenceObject, Style style = Style.Furnace) {
		if (instance != null) {
			// Acts only when the requested state differs from the current one. While furnace A is
			// open, SetActive(true, B) is ignored. A hide call also overwrites activeObject with
			// the passed object.
			if (IsAnyVisible != value) {
				instance.activeObject = referenceObject;

				if (value) {
					// Exactly one of the two windows is active, chosen by style.
					instance.genericFurnaceWindow.gameObject.SetActiveSafe(style == Style.Furnace);
					instance.genericSawmillWindow.gameObject.SetActiveSafe(style == Style.Sawmill);

					// referenceObject must be non-null when showing, since it is dereferenced here
					// and in UpdateContent.
					instance.playerInventoryInstance.SetHighlightTypes(referenceObject.InputSlotSupportedTypes);

					switch (style) {
						case Style.Furnace:
							instance.genericFurnaceWindow.UpdateContent(referenceObject);
							break;
						case Style.Sawmill:
							instance.genericSawmillWindow.UpdateContent(referenceObject);
							break;
					}

					instance.SetActive(true);
				} else {
					instance.genericFurnaceWindow.ClearContent();
					instance.genericSawmillWindow.ClearContent();

					instance.SetActive(false);
				}
			}
		}
	}


	public static void Register(InteractableFurnace item) {
		// Nulls and duplicates are ignored, and a registration made while no instance exists is
		// dropped.
		if (instance != null && item != null && !instance.registeredObjects.Contains(item)) {
			instance.registeredObjects.Add(item);
		}
	}

	/// <summary>
	/// Old saves are not restored into furnaces. Each stored item with a positive id and count is
	/// spawned as prefabs at the player's position, and null furnace entries are skipped.
	/// </summary>
	public static void TryLoadLegacyData(List<FurnaceSaveData> legacyData) { //Loading for legacy data.
		foreach (var furnace in legacyData) {
			if (furnace != null) {
				foreach (var item in furnace.items) {
					if (item.itemCount > 0 && item.itemID > 0) {
						ItemDatabase.InstantiateItemPrefabs(item.itemID, item.itemCount, Player.Position);
					}
				}
			}
		}
	}


	internal static Data GetSaveData() {
		// With no instance this yields an empty snapshot.
		return new Data(instance);
	}

	internal static void ApplySaveData(Data data) {
		if (data != null && instance != null) {
			data.Apply(instance);
		}
	}
}
