/*
 * Collects scattered game state into one GameDataSave, writes it with BinaryFormatter to the
 * account's Data.secure, and reads it back into the scene. That state covers the player, NPC
 * dialogue and quest progress, doors, elevators, audio tracks, spawned items, killed mobs and
 * registered save objects. A single instance acts as a hub: other components add themselves
 * through the static Register methods or the instance registration methods, and the lists it keeps
 * become save records. Saving runs GetGameValues to snapshot scene objects into private fields,
 * then ChangeData with set true to copy those fields and live singletons into the record. Loading
 * runs as timed steps from Start: GetData finds tagged objects, EarlyLoad respawns saved item
 * prefabs, Load deserializes and runs ChangeData with set false and then SetGameValues, and
 * LateLoad applies legacy chest and furnace data. Inventories are saved and loaded separately
 * through InventoriesManager on every Save and Load call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using VelsaVel.Utilities;
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;
using System;
using MEC;

public class GameData : MonoBehaviour {
	/// <summary>
	/// Give-item components added by RegisterGiveItem; on save each non-null one becomes a
	/// GiveItemNewSaveData, and EarlyLoad writes saved data back to the one with the same guid.
	/// </summary>
	List<GiveItemNew> giveItems = new List<GiveItemNew> ();
	/// <summary>
	/// Snapshot of the RandomItemSpawners found by GetData, rebuilt by GetGameValues and replaced
	/// by the saved list on load; SetGameValues matches entries to spawners by guid.
	/// </summary>
	List<ItemSpawnerSaveData> itemSpawnersSave = new List<ItemSpawnerSaveData>();
	List<LootSpawnerSaveData> lootData = new List<LootSpawnerSaveData>();
	/// <summary>
	/// Guids of mobs that died without being able to respawn; SetGameValues destroys any BaseHealth
	/// object in the scene whose guid is in this list.
	/// </summary>
	List<Mob> mobs = new List<Mob>();
	/// <summary>
	/// Records of instantiated item prefabs with position, rotation, normalized name, guid and item
	/// id; written on save and emptied in EarlyLoad after the saved entries are respawned.
	/// </summary>
	List<PrefabSaveData> prefabs = new List<PrefabSaveData>();
	/// <summary>
	/// This list and the next are linked by guid, not by index; RegisterElevator grows both
	/// together, and GetGameValues and SetGameValues pair their entries by comparing guids.
	/// </summary>
	List<GameObject> elevatorsObjs = new List<GameObject>();
	List<ElevatorSaveData> elevators = new List<ElevatorSaveData>();
	List<Creature> creatures = new List<Creature>();
	/// <summary>
	/// SaveObject components registered at runtime; their data records are saved, and on load each
	/// one takes the saved record with the same guid.
	/// </summary>
	public List<SaveObject> saveObjects = new List<SaveObject>();
	/// <summary>
	/// Data records of SaveObjects reported through RegisterDestroyed; saved as this list and used
	/// on load to destroy live objects with the same guid.
	/// </summary>
	public List<SaveObjectData> saveObjectsDestroyed = new List<SaveObjectData>();
	/// <summary>
	/// Registered destroyable objects; on load every live entry whose guid matches a saved record
	/// receives that record as its data.
	/// </summary>
	List<DestroyableObject> destroyableObjects = new List<DestroyableObject>();

	/// <summary>
	/// Callback used by doActionForSaveGameObject for each pair of a live SaveObject and the saved
	/// record that shares its guid.
	/// </summary>
	public delegate void SaveGameObjectAction(SaveObject saveObject, SaveObjectData saveData);

	/// <summary>
	/// The single live manager, set in Awake; the static Register calls and ForceSave do nothing
	/// while it is null.
	/// </summary>
	public static GameData instance;
	
	/// <summary>
	/// Filled by GetData; GetGameValues and SetGameValues rely on GetData having run first.
	/// </summary>
	RandomItemSpawner[] itemSpawners;

	GameObject HillsVillagePeople;
	bool HVPeopleEnabled;

	/// <summary>
	/// Names of the clips on the AudioHandler tracks, or null when a track has no clip;
	/// SetGameValues reloads clips by these names from the Resources folders Audio/Music and
	/// Audio/Ambient.
	/// </summary>
	string musicTrackClip;
	string ambTrack1Clip;
	string ambTrack2Clip;
	string ambTrack3Clip;
	string ambTrack4Clip;

	/// <summary>
	/// Found by tag in GetData and may be null; its SwitchScene.allowed flag is only read and
	/// written when the object exists.
	/// </summary>
	GameObject townHallDoor;
	bool townHallDoor1Enabled;
	bool townHallDoor2Enabled;

	/// <summary>
	/// Found by tag in GetData and used without a null check, so the scene is expected to contain
	/// an object with this tag and a SwitchScene component.
	/// </summary>
	GameObject mountainMinesDoor;
	bool mountainMinesDoor1Enabled;
	bool mountainMinesDoor2Enabled;

	/// <summary>
	/// Inspector references whose allowed flags go into the record as unlocked flags and come back
	/// on load, with no null check in either direction.
	/// </summary>
	[Space(10)][Header("Doors")]
	public SwitchScene eastIslandShedDoor;
	public SwitchScene hillsTowerDoor; 

	[Space(6)]
	public PirateController pirateController;
	public PirateHealth pirateHealth;
	public AirshipPirate pirateScript;

	/// <summary>
	/// Florp general components found by tag in GetData; GetGameValues and SetGameValues carry
	/// their state through the general fields below.
	/// </summary>
	FlorpGeneralController generalController;
	bool generalAllowed;

	bool generalfacingRight;
	int generaldirection;

	FlorpGeneralHealth generalHealth;
	bool generalactive;
	int generalstartingHealth;
	int generalcurrentHealth;

	/// <summary>
	/// Copies of DreamHandler values passed from GetGameValues into the record, and from the record
	/// back through SetGameValues.
	/// </summary>
	bool crumpetDreamateCrumpetWeed;
	bool crumpetDreamcanHaveCrumpetDream;
	int crumpetDreamtimeSinceCrumpetWeedEaten;

	int keysInfoD;

	/// <summary>
	/// Inspector reference whose amount is saved and restored without a null check.
	/// </summary>
	public StealMoney dreamMoneyBag;

	public static bool IsInitialized => instance != null;
	
	/// <summary>
	/// Set one second after Awake by SetStart; until then Save stores only inventories and
	/// schedules a retry.
	/// </summary>
	bool started; 

	/// <summary>
	/// Keeps the first GameData as the instance and destroys the game object of any later one.
	/// SetStart is scheduled one second out, which is the window during which Save defers.
	/// </summary>
	void Awake() {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		} 
	
		Invoke("SetStart", 1);
	}

	/// <summary>
	/// Resets static state of Santa, CreepyDude, Frosty, Rockzin and SunkenGate to starting values
	/// so a later world does not inherit it.
	/// </summary>
	public static void DefaultWorld() {
		Santa.ClearStatics();
		CreepyDude.ClearStatics();

		Frosty.playerState = State.Neutral;
		Rockzin.playerState = State.Neutral;
		SunkenGate.open = false;
	}

	/// <summary>
	/// In builds, destroying the manager resets static world state; in the editor the reset is
	/// skipped.
	/// </summary>
	void OnDestroy() {
		if (Application.isEditor) return;
		DefaultWorld();
	}

	void SetStart() {
		started = true;
	}

	/// <summary>
	/// The staggered delays set the load order. GetData runs at 0.02 s to find scene objects,
	/// EarlyLoad at 0.025 s respawns saved items and restores give-item data, and Load at 0.04 s
	/// applies the main record. LateLoad at 1 s applies legacy chest and furnace data. Load depends
	/// on GetData having run, because SetGameValues uses the objects it found.
	/// </summary>
	void Start() {
		Invoke("GetData", 0.02f);
        Invoke("EarlyLoad", 0.025f);
		Invoke("Load", 0.04f);
		Invoke("LateLoad", 1f);
	}

	/// <summary>
	/// Each static hook adds to the instance's list only when an instance exists, so objects that
	/// register before this manager's Awake are not tracked.
	/// </summary>
	public static void Register(DestroyableObject destroyableObject) {
		if (instance != null) instance.destroyableObjects.Add(destroyableObject);
	}

	public static void Register(SaveObject saveObject) {
		if (instance != null) instance.saveObjects.Add(saveObject);
	}

	/// <summary>
	/// Stores the object's data record rather than the object, so the entry remains usable after
	/// the game object is destroyed.
	/// </summary>
	public static void RegisterDestroyed(SaveObject destroyedObject) {
		if (instance != null) instance.saveObjectsDestroyed.Add(destroyedObject.data);
	}

	public static void Register(Creature script) {
		if (instance != null) instance.creatures.Add(script);
	}

	/// <summary>
	/// Only give-item components still in this list at save time are written to the record.
	/// </summary>
	public void RegisterGiveItem(GiveItemNew item) {
		giveItems.Add(item);
	}

	public void DeregisterGiveItem(GiveItemNew item) {
		giveItems.Remove(item);
	}

	/// <summary>
	/// Builds a save record from the elevator's current speed, moving flag, target position and
	/// guid; the constructor arguments are overwritten straight away. The object needs both an
	/// Elevator and a BaseGameObejct component.
	/// </summary>
	public void RegisterElevator(GameObject elevator) {
		Elevator script = elevator.GetComponent<Elevator>();
		ElevatorSaveData newElevator = new ElevatorSaveData(0, false, "lol", new Vector3(0,0,0));

		newElevator.speed = script.speed;
		newElevator.moving = script.moving;
		newElevator.guid = elevator.GetComponent<BaseGameObejct>().guid;
		newElevator.targetPosition = new Vector3SaveData(script.targetPosition);

		elevators.Add(newElevator);
		elevatorsObjs.Add(elevator);
	}

	public void RegisterInstantiatedItem(GiveItemNew item) {
		RegisterInstantiatedItem(item.RegistrationGameObject, item.ItemID);
	}

	/// <summary>
	/// Normalizes the object name so it matches a resource under Prefabs/Items when respawned. For
	/// example "Apple (3)(Clone)" loses "(Clone)" to give "Apple (3)", loses its digits to give
	/// "Apple ()", then loses " ()" to give "Apple". Digits anywhere in the name are removed, so
	/// "Rock2" becomes "Rock".
	/// </summary>
	public void RegisterInstantiatedItem(GameObject prefab, int itemID) {
		string name = prefab.gameObject.name;
		if (name.Contains("(Clone)")) {
			name = name.Replace("(Clone)", "");
		}
		name = Regex.Replace(name, "[0-9]", "");

		if (name.Contains(" ()")) {
			name = name.Replace(" ()", "");
		}
		if (name.Contains("()")) {
			name = name.Replace("()", "");
		}

		BaseGameObejct gameObject = prefab.GetComponent<BaseGameObejct>();
		// Objects without a BaseGameObejct are recorded with an empty guid.
		var guid = gameObject != null ? gameObject.guid : "";

		// Position and rotation are captured at registration time; later movement of the object is
		// not reflected in the record.
		prefabs.Add(new PrefabSaveData(prefab.transform.position, prefab.transform.rotation, name, guid, itemID));
	}

	/// <summary>
	/// Removes the first record whose guid equals the prefab's guid, then stops; the break also
	/// keeps the loop from indexing past the removed element. An object without BaseGameObejct
	/// yields an empty guid, which matches the first record that was saved with an empty guid.
	/// </summary>
	public void UnregisterPrefab(GameObject prefab) {
		for (int i = 0; i < prefabs.Count; i++)
		{
			if (prefabs[i] != null) {
				BaseGameObejct gameObject = prefab.GetComponent<BaseGameObejct>();
				var guid = gameObject != null ? gameObject.guid : "";

				if (prefabs[i].guid == guid) {
					prefabs.Remove(prefabs[i]);
					break;
				} 
			}
		}
	}

	/// <summary>
	/// Static entry point that does nothing when no instance exists.
	/// </summary>
	public static void ForceSave(bool showAutoSaveUI = true) {
		instance?.ForceSaveInternal(showAutoSaveUI);
	}

	/// <summary>
	/// With SingletonBehavior.Abort, a request made while a save coroutine is still running on
	/// saveHandle is dropped rather than queued, so only one save runs at a time.
	/// </summary>
	protected void ForceSaveInternal(bool showAutoSaveUI) {
		saveHandle = Timing.RunCoroutineSingleton(ForceSaveWork (showAutoSaveUI), saveHandle, Segment.RealtimeUpdate, SingletonBehavior.Abort);
	}

	/// <summary>
	/// Shows the autosave bar when asked, then waits 0.1 s. The coroutine runs in the
	/// RealtimeUpdate segment, so a zero timescale does not stall the wait. After that it saves
	/// through the current instance.
	/// </summary>
	protected IEnumerator<float> ForceSaveWork(bool showAutoSaveUI) {
		if (showAutoSaveUI) {
			StaticDisplay.ShowAutoSaveBar (true);
		}
		yield return Timing.WaitForSeconds (0.1f);
		instance?.Save();
	}

	/// <summary>
	/// Only mobs that cannot respawn are recorded, by guid; the mob's game object must carry a
	/// BaseGameObejct.
	/// </summary>
	public void SignalMobDied(BaseHealth mob) {
		if (!mob.canRespawnOnDeath()) {
			Mob m = new Mob(mob.gameObject.GetComponent<BaseGameObejct>().guid);
			mobs.Add(m);
		}
	}

	/// <summary>
	/// Finds scene objects by tag, once per scene load. The FlorpGeneral lookups are dereferenced
	/// directly, so the scene must contain an object with that tag that has both general
	/// components.
	/// </summary>
	void GetData() {
		itemSpawners = FindObjectsOfType<RandomItemSpawner>();
		HillsVillagePeople = GameObject.FindGameObjectWithTag("HVP");
		townHallDoor = GameObject.FindGameObjectWithTag("TownHallDoor");
		mountainMinesDoor = GameObject.FindGameObjectWithTag("MMD");
		generalController = GameObject.FindGameObjectWithTag("FlorpGeneral").GetComponent<FlorpGeneralController>();
		generalHealth = GameObject.FindGameObjectWithTag("FlorpGeneral").GetComponent<FlorpGeneralHealth>();
	}

	/// <summary>
	/// Snapshots live scene state into the fields that ChangeData with set true copies into the
	/// record. Save calls this immediately before ChangeData so the values are current. The spawner
	/// list is rebuilt from scratch on each call.
	/// </summary>
	void GetGameValues() {
		itemSpawnersSave.Clear();
		for (int i = 0; i < itemSpawners.Length; i++) {
			itemSpawnersSave.Add (new ItemSpawnerSaveData (itemSpawners[i]));
		}

		HVPeopleEnabled = HillsVillagePeople.activeSelf;
		// Clip names are stored instead of clips so they can be serialized; a track without a clip
		// is stored as null.
		if (AudioHandler.instance.musicTrack.clip != null) {
			musicTrackClip = AudioHandler.instance.musicTrack.clip.name;
		} else {
			musicTrackClip = null;
		}

		if (AudioHandler.instance.ambTrack1.clip != null) {
			ambTrack1Clip = AudioHandler.instance.ambTrack1.clip.name;
		} else {
			ambTrack1Clip = null;
		}

		if (AudioHandler.instance.ambTrack2.clip != null) {
			ambTrack2Clip = AudioHandler.instance.ambTrack2.clip.name;
		} else {
			ambTrack2Clip = null;
		}

		if (AudioHandler.instance.ambTrack3.clip != null) {
			ambTrack3Clip = AudioHandler.instance.ambTrack3.clip.name;
		} else {
			ambTrack3Clip = null;
		}

		if (AudioHandler.instance.ambTrack4.clip != null) {
			ambTrack4Clip = AudioHandler.instance.ambTrack4.clip.name;
		} else {
			ambTrack4Clip = null;
		}
		
		if (townHallDoor != null) {
			townHallDoor1Enabled = townHallDoor.GetComponent<SwitchScene>().allowed;
		}
		mountainMinesDoor1Enabled = mountainMinesDoor.GetComponent<SwitchScene>().allowed;

		// Elevator records are updated in place when their guid matches. Destroyed elevator
		// objects appear as null in the list and are skipped.
		foreach (GameObject item in elevatorsObjs)
		{
			if (item != null) {
				string guid = item.GetComponent<BaseGameObejct>().guid;
				Elevator script = item.GetComponent<Elevator>();
				foreach (ElevatorSaveData item2 in elevators)
				{
					if (item2 != null) {
						if (guid.Equals(item2.guid)) {
							item2.speed = script.speed;
							item2.moving = script.moving;
							item2.targetPosition = new Vector3SaveData(script.targetPosition);
						}
					}
				}
			}
		}

		generalAllowed = generalController.Allowed;
		generaldirection = generalController.direction;
		generalactive = generalHealth.active;
		generalstartingHealth = generalHealth.startingHealth;
		generalcurrentHealth = generalHealth.currentHealth;

		// DreamHandler is read through its static instance and must exist when saving.
		crumpetDreamateCrumpetWeed = DreamHandler.instance.ateCrumpetWeed;
		crumpetDreamcanHaveCrumpetDream = DreamHandler.instance.canHaveCrumpetDream;
		crumpetDreamtimeSinceCrumpetWeedEaten = DreamHandler.instance.timeSinceCrumpetWeedEaten;
	}

	/// <summary>
	/// Applies the fields that ChangeData with set false filled back onto scene objects; Load calls
	/// it right after ChangeData. A spawner takes its Alreadydone flag only from a saved entry with
	/// its guid, so spawners absent from the save keep their scene default.
	/// </summary>
	void SetGameValues() {
		foreach (ItemSpawnerSaveData item in itemSpawnersSave)
		{
			foreach (RandomItemSpawner spawner in itemSpawners)
			{
				if (spawner.GetComponent<BaseGameObejct>().guid.Equals(item.guid)) {
					spawner.Alreadydone = item.alreadyDone;
				}
			}
		}

		// The saved village-people flag switches the tagged object on or off.
		HillsVillagePeople.SetActive(HVPeopleEnabled);

		// Every BaseHealth in the scene is checked against every recorded mob guid, and matches
		// are destroyed, so killed non-respawning mobs stay gone after a reload. Objects without a
		// BaseGameObejct are skipped.
		BaseHealth[] mobsFound = FindObjectsOfType<BaseHealth>();
		foreach (Mob item in mobs)
		{
			foreach (BaseHealth item2 in mobsFound)
			{
				if (item2 != null && item2.GetComponent<BaseGameObejct>() != null && item2.gameObject.GetComponent<BaseGameObejct>().guid == item.guid) {
					Destroy(item2.gameObject);
				}
			}
		}

		// Clips are reloaded by name from Resources and passed to AudioHandler in one call: music
		// first, then ambient tracks one to four.
		AudioHandler.instance.ChangeAudio(Resources.Load("Audio/Music/" + musicTrackClip) as AudioClip, Resources.Load("Audio/Ambient/" + ambTrack1Clip) as AudioClip, Resources.Load("Audio/Ambient/" + ambTrack2Clip) as AudioClip, Resources.Load("Audio/Ambient/" + ambTrack3Clip) as AudioClip, Resources.Load("Audio/Ambient/" + ambTrack4Clip) as AudioClip);
		
		if (townHallDoor != null) {
			townHallDoor.GetComponent<SwitchScene>().allowed = townHallDoor1Enabled;
		}
		mountainMinesDoor.GetComponent<SwitchScene>().allowed = mountainMinesDoor1Enabled;

		// Saved elevator state is pushed to every live elevator object whose guid matches a
		// record.
		foreach (ElevatorSaveData item in elevators)
		{
			if (item != null) {
				foreach (GameObject item2 in elevatorsObjs)
				{
					if (item2 != null) {
						string guid = item2.GetComponent<BaseGameObejct>().guid;
						Elevator script = item2.GetComponent<Elevator>();
						if (guid.Equals(item.guid)) {
							script.speed = item.speed;
							script.moving = item.moving;
							script.targetPosition = item.targetPosition.getVector3();
						}
					}
				}
			}
		}

		generalController.Allowed = generalAllowed;
		generalHealth.active = generalactive;
		generalHealth.startingHealth = generalstartingHealth;
		generalHealth.currentHealth = generalcurrentHealth;

		// The dream values restored by ChangeData reach DreamHandler only here.
		DreamHandler.instance.ateCrumpetWeed = crumpetDreamateCrumpetWeed;
		DreamHandler.instance.canHaveCrumpetDream = crumpetDreamcanHaveCrumpetDream;
		DreamHandler.instance.timeSinceCrumpetWeedEaten = crumpetDreamtimeSinceCrumpetWeedEaten;
	}

	/// <summary>
	/// Inventories are written first on every call, even before start-up completes. Until SetStart
	/// has run, the rest of the save is deferred by two seconds, and IsInvoking keeps repeated
	/// calls from stacking several pending retries. Once started, the order is: snapshot with
	/// GetGameValues, fill the record with ChangeData, store the preview image, then serialize and
	/// close the file.
	/// </summary>
	public void Save() {
		InventoriesManager.Save(SData.SpecificAccountDataPath(SData.currentAccount) + "inventories.secure");

		if (!(started)) {
			if (!IsInvoking("Save")) {
				Invoke("Save", 2);
			}
			return;
		}

		BinaryFormatter bf = new BinaryFormatter();
		var file = SData.Create ("Data.secure");

		GameDataSave data = new GameDataSave ();
		
		GetGameValues();
		
		ChangeData(data, true);
		
		PlayerPreview.SavePreviewImage();
		bf.Serialize(file, data);
		file.Close();
	}

	/// <summary>
	/// Inventories load first whether or not Data.secure exists. The scene-changed signal is sent
	/// in both cases.
	/// </summary>
	public void Load() {        
		InventoriesManager.Load(SData.SpecificAccountDataPath(SData.currentAccount) + "inventories.secure");
		
		// When the file exists, the record is deserialized with SaveDataBinder, a serialization
		// binder that resolves the stored type names. It is then applied by ChangeData and
		// SetGameValues in that order, because SetGameValues reads the fields ChangeData fills.
		if ((SData.Exists("Data.secure"))) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new StatsAndAchievements.SaveDataBinder();
			var file = SData.Open ("Data.secure");

			GameDataSave data = (GameDataSave) bf.Deserialize(file);
			file.Close();

			ChangeData(data, false);
			SetGameValues();
		}

		EventManager.SignalSceneChanged();
	}
	
	/// <summary>
	/// One method serves both directions. With set false it copies from the record into scene
	/// singletons and private fields, which is loading; with set true it copies the other way,
	/// which is saving. A value survives a save and reload only when both branches handle it, so
	/// changes to one branch need a matching change in the other.
	/// </summary>
	void ChangeData(GameDataSave data, bool set) {
		if (!(set)) {
			// Legacy object lists and destroyed ids are applied before the newer manager data. The
			// save branch writes both legacy lists as null.
			BaseGameObjectsManager.LoadLegacyData(data.objectsSave, data.destroyedIDs);
			BaseGameObjectsManager.ApplySaveData(data.baseGameObjectsManagerData);

			FishSwordHack.Used = data.inventoryDroppedFishSword;

			CreatureManager.Load(data.creaturesData);

			// Sun state is loaded through SafeSunData, while the save branch writes sunData
			// directly.
			data.SafeSunData.Load(Sun.instance);

			// Player values go to GameInfo and its player script, each copied only when its check
			// passes.
			if (data.playerPosition != null)
				GameInfo.playerPos = data.playerPosition.vec2;
			if (data.playerScale != null)
				GameInfo.playerScale = data.playerScale.vec3;
			if (data.playerFacingRight != null)
				GameInfo.playerScript.facingRight = data.playerFacingRight;
			if (data.playerControllerEnabled != null)
				GameInfo.playerScript.allowed = data.playerControllerEnabled;
			if (data.playerCurrentHealth != null)
				GameInfo.playerScript.health = data.playerCurrentHealth;
			if (data.playerCurrentEnergy != null)
				GameInfo.playerScript.energy = data.playerCurrentEnergy;
			if (data.playerCurrentHunger != null)
				GameInfo.playerScript.hunger = data.playerCurrentHunger;

			// The dog block runs only when a Dog instance exists in this scene.
			if (Dog.instance != null) {
				if (data.doggieNameDoggie != null)
					Dog.instance.doggieName = data.doggieNameDoggie;

				if (data.playerOwnsDoggie != null)
					Dog.instance.playerOwns = data.playerOwnsDoggie;
				if (data.fetchItemsDoggie != null)
					Dog.instance.fetchItems = data.fetchItemsDoggie;
				if (data.walkAllowedDoggie != null)
					Dog.instance.walkAllowed = data.walkAllowedDoggie;
				if (data.followPlayerDoggie != null)
					Dog.instance.followPlayer = data.followPlayerDoggie;
				if (data.restTimeDoggie != null)
					Dog.instance.restTime = data.restTimeDoggie;
				if (data.hungerDoggie != null)
					Dog.instance.hunger = data.hungerDoggie;
				// An item id of 0 means the dog holds nothing. Save writes 0 when fetchedItem is
				// null, so load leaves fetchedItem untouched in that case.
				if (data.currentItemIdDoggie != 0)
					Dog.instance.fetchedItem = ItemDatabase.GetItem(data.currentItemIdDoggie);
			}

			// Entries with a count of zero or less are skipped. Save writes this list as null, so
			// only records stored that way by older code reach this loop.
			if (data.inventoryItems != null) {
				// Item saving is off so we'll just check item counts in advance
				foreach (var itemInfo in data.inventoryItems) {
					if (itemInfo.itemCount > 0)
                        PlayerInventory.Add(itemInfo.itemID, itemInfo.itemCount);
                }
			}

			// Money is restored without a check; save stores the balance cast to int.
			MoneyManager.Balance = data.currentMoney;

			// Saved lists replace the runtime lists outright, so SetGameValues then works from
			// saved state.
			if (data.itemSpawnersSave != null) {
				itemSpawnersSave = data.itemSpawnersSave;
			}
			
			if (data.lootData != null) {
				lootData = data.lootData;
			}

			if (data.HVPeopleEnabled != null)
				HVPeopleEnabled = data.HVPeopleEnabled;

			// Camera position and size are applied directly.
			if (data.cameraPosition != null) {
				Camera.main.transform.position = data.cameraPosition.vec3;
			}
			if (data.cameraSize != null)
				Camera.main.orthographicSize = data.cameraSize;

			// The follow target is looked up by the saved tag and falls back to the player object
			// when nothing in this scene carries that tag.
			if (data.cameraTargetTag != null) {
				if(GameObject.FindGameObjectWithTag(data.cameraTargetTag) != null) {
					CameraFollowPlayer.instance.Target = GameObject.FindGameObjectWithTag(data.cameraTargetTag);
				} else {
					CameraFollowPlayer.instance.Target = GameInfo.player;
				}
			}

			if (data.mobs != null) {
				mobs = data.mobs;
			}

			
			if (data.elevators != null) {
				elevators = data.elevators;
			}

			// Clip names are copied only when present; SetGameValues loads the clips afterwards.
			if (data.musicTrackClip != null)
				musicTrackClip = data.musicTrackClip;
			if (data.ambTrack1Clip != null)
				ambTrack1Clip = data.ambTrack1Clip;
			if (data.ambTrack2Clip != null)
				ambTrack2Clip = data.ambTrack2Clip;
			if (data.ambTrack3Clip != null)
				ambTrack3Clip = data.ambTrack3Clip;
			if (data.ambTrack4Clip != null)
				ambTrack4Clip = data.ambTrack4Clip;

			if (data.townHallDoor1Enabled != null)
				townHallDoor1Enabled = data.townHallDoor1Enabled;
			if (data.townHallDoor2Enabled != null)
				townHallDoor2Enabled = data.townHallDoor2Enabled;
			if (data.mountainMinesDoor1Enabled != null)
				mountainMinesDoor1Enabled = data.mountainMinesDoor1Enabled;
			if (data.mountainMinesDoor2Enabled != null)
				mountainMinesDoor2Enabled = data.mountainMinesDoor2Enabled;

			// No null check on these inspector references.
			eastIslandShedDoor.allowed = data.eastIslandShedDoorUnlocked;
			hillsTowerDoor.allowed = data.hillsTowerDoorUnlocked;

			// Pirate blocks are skipped when the inspector reference is not set.
			if (pirateController != null) {
				pirateController.Knockback = data.pirateKnockback;
				pirateController.followPlayer = data.piratefollowPlayer;
				pirateController.goHome = data.pirategoHome;
				pirateController.Allowed = data.pirateAllowed;
				pirateController.xModifier = data.piratexModifier;
				pirateController.maxSpeed = data.piratemaxSpeed;
				pirateController.jumpHeight = data.piratejumpHeight;
			}
			if (pirateHealth != null) {
				pirateHealth.isDead = data.pirateisDead;
				pirateHealth.mad = data.piratemad;
				pirateHealth.active = data.pirateactive;
				pirateHealth.startingHealth = data.piratestartingHealth;
				pirateHealth.currentHealth = data.piratecurrentHealth;
			}

			// General values go to fields first; SetGameValues applies them to the components
			// found by GetData.
			if (data.generalAllowed != null) 
				generalAllowed = data.generalAllowed;

			if (data.generaldirection != null) 
				generaldirection = data.generaldirection;

			if (data.generalactive != null) 
				generalactive = data.generalactive;
			if (data.generalstartingHealth != null) 
				generalstartingHealth = data.generalstartingHealth;
			if (data.generalcurrentHealth != null) 
				generalcurrentHealth = data.generalcurrentHealth;

			// Mclean's controller is used through its static instance without an instance check.
			if (data.houseFloorMclean != null)
				McleanController.instance.houseFloor.enabled = data.houseFloorMclean;
			if (data.currentWaypointMclean != null)
				McleanController.instance.currentWaypoint = data.currentWaypointMclean.vec2;
			if (data.directionMclean != null)
				McleanController.instance.direction = data.directionMclean;
			if (data.jumpTimerMclean != null)
				McleanController.instance.jumpTimer = data.jumpTimerMclean;
			if (data.ignoringMclean != null)
				McleanController.instance.ignoring = data.ignoringMclean;
			// A saved true restores the rigidbody as Static, and false restores it as Dynamic.
			if (data.rigidbodyKinmaticMclean != null)
				McleanController.instance.rigidbody2d.bodyType = data.rigidbodyKinmaticMclean == true ? RigidbodyType2D.Static : RigidbodyType2D.Dynamic;
			if (data.sortingLayerMclean != null)
				McleanController.instance.spriteRenderer.sortingLayerName = data.sortingLayerMclean;
			if (data.sortingOrderMclean != null)
				McleanController.instance.spriteRenderer.sortingOrder = data.sortingOrderMclean;
			// Mclean is parented to the airship only when the saved flag is true; a false value
			// leaves the current parent unchanged.
			if (data.masterMcleanIsInAirship == true) {
				McleanController.instance.gameObject.SetParent(Airship.instance.gameObject);
			}

			if (data.currentPointAirship != null)
				Airship.instance.currentPoint = data.currentPointAirship.vec2;
			if (data.checkpointSaveToDiskAirship != null)
				Airship.instance.airshipCheckpoint.saveGameToDisk = data.checkpointSaveToDiskAirship;
			// The saved flag is passed to the engine audio's Play method.
			if (data.engineOnAirship != null)
				Airship.instance.engineAudio.Play(data.engineOnAirship);
			if (pirateScript != null) {
				pirateScript.d = data.pirateD;
			}
			if (ArmyGuy1.Instance != null) {
				ArmyGuy1.Instance.D = data.army1d;
				ArmyGuy1.Instance.ActiveQuestIndex = data.army1quest;
				ArmyGuy1.Instance.questDoneProper = data.army1questDoneProper;
				ArmyGuy1.Instance.questDoneWrong = data.army1questDoneWrong;
				ArmyGuy1.Instance.hasCigar = data.army1hasCigar;
			}
			if (HawaiianShop.Instance != null) {
				HawaiianShop.Instance.d = data.dHawaiianGirl;
				HawaiianShop.Instance.ActiveQuestIndex = data.questHawaiianGirl;
				HawaiianShop.Instance.questsComplete = data.SafeHawaiianShopQuestsComplete;
			}
			if (ConstructionWorker1.instance != null) {
				ConstructionWorker1.instance.D = data.worker1D;
				ConstructionWorker1.instance.ActiveQuestIndex = data.worker1Quest;
			}
			if (CornFarmer.Instance != null) {
				CornFarmer.Instance.D = data.cornFarmerd;
				CornFarmer.Instance.ActiveQuestIndex = data.cornFarmerquest;
				CornFarmer.Instance.gaveCorn = data.cornFarmergaveCorn;
				CornFarmer.Instance.playerAvoiding = data.cornFarmerplayerAvoiding;
				CornFarmer.Instance.giveCigarSaved = data.giveCigarSavedCornFarmer;
			}
			if (DrunkGuy.instance != null) {
				DrunkGuy.instance.D = data.drunkGuyD;
				DrunkGuy.instance.ActiveQuestIndex = data.drunkGuyQuest;
			}
			if (Chef.instance != null) {
				Chef.instance.D = data.chefD;
				Chef.instance.ActiveQuestIndex = data.chefQuest;
				Chef.instance.questsComplete = data.chefQuestsComplete;
			}
			if (ElfrankoSon.instance != null) {
				ElfrankoSon.instance.D = data.elfrankoSonD;
				ElfrankoSon.instance.ActiveQuestIndex = data.elfrankoSonQuest;
			}
			if (Fisher1.Instance != null) {
				Fisher1.Instance.d = data.fisher1D;
				Fisher1.Instance.ActiveQuestIndex = data.fisher1Quest;
				Fisher1.Instance.toIsland = data.fisher1ToIsland;
				Fisher1.Instance.toMainland = data.fisher1ToMainland;
				Fisher1.Instance.boatAllowed = data.fisher1BoatAllowed;
			}
			// Each Florp general flag is applied only when its check passes and the target
			// component exists.
			if (data.florpGeneralD != null) {
				if (FlorpGeneral.Instance != null)
					FlorpGeneral.Instance.d = data.florpGeneralD;
			}
			if (data.dialogueEnabledGeneral != null) {
				if (FlorpGeneral.Instance != null)
					FlorpGeneral.Instance.enabled = data.dialogueEnabledGeneral;
			}
			if (data.controllerEnabledGeneral != null) {
				if (FlorpGeneralController.instance != null)
					FlorpGeneralController.instance.enabled = data.controllerEnabledGeneral;
			}
			if (data.healthEnabledGeneral != null) {
				if (FlorpGeneralHealth.instance != null)
					FlorpGeneralHealth.instance.enabled = data.healthEnabledGeneral;
			}
			if (data.attackEnabledGeneral != null) {
				if (FlorpGeneralAttack.instance != null)
					FlorpGeneralAttack.instance.enabled = data.attackEnabledGeneral;
			}
			if (data.attackableEnabledGeneral != null) {
				if (FlorpGeneral.Instance != null)
					FlorpGeneral.Instance.GetComponent<MobCheck>().enabled = data.attackableEnabledGeneral;
			}
			if (data.florpGeneralFled != null) {
				if (FlorpGeneral.Instance != null)
					FlorpGeneral.Instance.fled = data.florpGeneralFled;
			}
			if (IceCaveMan.Instance != null) {
				IceCaveMan.Instance.D = data.dIceCaveMan;
			}
			if (Indian.Instance != null) {
				Indian.Instance.D = data.indianD;
				Indian.Instance.ActiveQuestIndex = data.indianQuest;
			}
			if (Miner.instance != null) {
				Miner.instance.D = data.minerD;
				Miner.instance.ActiveQuestIndex = data.minerQuest;
			}
			if (MountainFarmer.Instance != null) {
				MountainFarmer.Instance.NestDestroyed = data.mountainFamerKilledNest;
				MountainFarmer.Instance.D = data.mountainFamerD;
				MountainFarmer.Instance.ActiveQuestIndex = data.mountainFamerQuest;
			}
			if (CagedFlorp.instance != null) {
				CagedFlorp.instance.D = data.cagedFlorpD;
				CagedFlorp.instance.ActiveQuestIndex = data.cagedFlorpQuest;
				CagedFlorp.instance.florpEnabled = data.cagedFlorpEnabled;
			}
			if (Weaver.Instance != null) {
				Weaver.Instance.D = data.dWeaver;
				Weaver.Instance.ActiveQuestIndex = data.questWeaver;
			}
			if (PinkHat.instance != null) {
				PinkHat.instance.D = data.pinkHatD;
				PinkHat.instance.ActiveQuestIndex = data.pinkHatQuest;
				PinkHat.instance.quest1Complete = data.pinkHatquest1Complete;
				PinkHat.instance.quest2Complete = data.pinkHatquest2Complete;
				PinkHat.instance.quest3Complete = data.pinkHatquest3Complete;
				PinkHat.instance.quest4Complete = data.pinkHatquest4Complete;
			}
			if (BridgeBuilder.instance != null) {
				BridgeBuilder.instance.D = data.bridgeBuilderD;
				BridgeBuilder.instance.ActiveQuestIndex = data.bridgeBuilderQuest;
				BridgeBuilder.instance.quest1Complete = data.bridgeBuilderquest1Complete;
				BridgeBuilder.instance.quest2Complete = data.bridgeBuilderquest2Complete;
				BridgeBuilder.instance.quest3Complete = data.bridgeBuilderquest3Complete;
				BridgeBuilder.instance.buildTime = data.bridgeBuilderbuildTime;
			}
			if (ConstructionWorker2.instance != null) {
				ConstructionWorker2.instance.D = data.worker2D;
				ConstructionWorker2.instance.ActiveQuestIndex = data.worker2Quest;
				ConstructionWorker2.instance.quest1Complete = data.worker2quest1Complete;
				ConstructionWorker2.instance.quest2Complete = data.worker2quest2Complete;
				ConstructionWorker2.instance.quest3Complete = data.worker2quest3Complete;
				ConstructionWorker2.instance.quest4Complete = data.worker2quest4Complete;
				ConstructionWorker2.instance.quest5Complete = data.worker2quest5Complete;
				ConstructionWorker2.instance.makingGlueTime = data.worker2makingGlueTime;
			}
			// Oldman, RockzinGuard, Hobo, HoboController and Ranger are used without instance
			// checks here and in the save branch, so they are expected in any scene that holds
			// this manager.
			if (data.oldManD != null)
				Oldman.instance.d = data.oldManD;
			if (data.allowedOldMan != null)
				Oldman.instance.allowed = data.allowedOldMan;
			if (data.lookPlayerOldMan != null)
				Oldman.instance.lookPlayer = data.lookPlayerOldMan;
			if (GrandpaShopNew.Instance != null) {
				GrandpaShopNew.Instance.D = data.grandpaD;
				GrandpaShopNew.Instance.questCooldown = data.grandpaquestCooldown;
				GrandpaShopNew.Instance.ActiveQuestIndex = data.grandpaquest;
			}
			if (WheelMan.instance != null) {
				WheelMan.instance.D = data.wheelManD;
			}
			// Wheel menu state loads through its own Load, using SafeWheelOfFortuneMenuData as
			// input.
			WheelOfFortuneMenu.Load(data.SafeWheelOfFortuneMenuData);
			if (TreesFireplace.Instance != null) {
				TreesFireplace.Instance.D = data.treesFireplaceD;
			}
			if (Viking.instance != null) {
				Viking.instance.D = data.dViking;
				Viking.instance.ActiveQuestIndex = data.questViking;
			}
			if (Mclean.instance != null) {
				Mclean.instance.D = data.dMclean;
				Mclean.instance.ActiveQuestIndex = data.questMclean;
			}
			if (data.rockzinGuardD != null)
				RockzinGuard.instance.d = data.rockzinGuardD;
			if (RokzinChief.Instance != null) {
				RokzinChief.Instance.D = data.rokzinChiefD;
				RokzinChief.Instance.ActiveQuestIndex = data.rokzinChiefQuest;
				RokzinChief.Instance.wormsKilledWithoutTakingDamage = data.rokzinChiefWormsKilled;
				RokzinChief.Instance.climbedMountain = data.rokzinChiefClimbedMountain;
				RokzinChief.Instance.cheatedOnMountainClimb = data.rokzinChiefCheated;
			}
			if (data.dHobo != null)
				Hobo.Instance.d = data.dHobo;
			if (data.busyHobo != null)
				Hobo.Instance.Busy = data.busyHobo;
			if (data.foragingHoboC != null)
				HoboController.instance.foraging = data.foragingHoboC;
			if (data.stealingHoboC != null)
				HoboController.instance.stealing = data.stealingHoboC;
			if (data.goingHomeHoboC != null)
				HoboController.instance.goingHome = data.goingHomeHoboC;
			if (data.goingJailHoboC != null)
				HoboController.instance.goingJail = data.goingJailHoboC;
			if (data.leavingJailHoboC != null)
				HoboController.instance.leavingJail = data.leavingJailHoboC;
			if (data.dRanger != null)
				Ranger.instance.d = data.dRanger;
			if (data.busyRanger != null)
				Ranger.instance.busy = data.busyRanger;

			// Dream values go to fields first; SetGameValues pushes them to DreamHandler.
			if (data.crumpetDreamateCrumpetWeed != null)
				crumpetDreamateCrumpetWeed = data.crumpetDreamateCrumpetWeed;
			if (data.crumpetDreamcanHaveCrumpetDream != null)
				crumpetDreamcanHaveCrumpetDream = data.crumpetDreamcanHaveCrumpetDream;
			if (data.crumpetDreamtimeSinceCrumpetWeedEaten != null)
				crumpetDreamtimeSinceCrumpetWeedEaten = data.crumpetDreamtimeSinceCrumpetWeedEaten;
			if (keysInfoD != null)
				keysInfoD = data.keysInfoD;

			// Experience data loads through its safe accessor.
			ExperienceManager.Load(data.SafeExperienceManagerData);

			// Saved creature data is synced onto the creatures registered so far.
			if(data.creatures != null) {
				Conversion.SyncCreatures(creatures, data.creatures);
			} 

			// Each saved record replaces the data of the first registered SaveObject with the same
			// guid; records with no live match are ignored.
			if (!data.saveObjects.NullOrEmpty()) {
				doActionForSaveGameObject(data.saveObjects, (SaveObject itemFound, SaveObjectData savedObj) => {
					itemFound.data = savedObj;
				});
			}

			// A destroyed-object record destroys the first live SaveObject with the same guid,
			// unless that object carries a Creature whose respawn flag is set. Neither list is
			// changed here.
			if(!data.saveObjectsDestroyed.NullOrEmpty()) {
				foreach (SaveObjectData item in data.saveObjectsDestroyed)
				{
					if (item != null) {
						SaveObject f = null;
						foreach (var so in this.saveObjects) {
							if (so != null && so.guid == item.guid) {
								f = so;
								break;
							}
						}
		
						if (f != null) {
							Creature c = f.GetComponent<Creature>();
							if (f != null) {
								if(c == null || c != null && !c.respawn) {
									Destroy(f.gameObject);
								}
							}
						}
					}
				}
			}
				
			// Unlike SaveObjects, every live destroyable object with a matching guid receives the
			// saved data, not only the first.
			if (!data.destroyableObjects.NullOrEmpty()) {
				foreach (DestroyableObjectData item in data.destroyableObjects)
				{
					if (item != null) {
						foreach (DestroyableObject item2 in this.destroyableObjects)
						{
							if (item2 != null && item2.guid == item.guid) {
								item2.data = item;
							}
						}
					}
				}
			}

			// Rockzin and CreepyDude state is static, so it is set without an instance.
			if (data.rokzinState != null)
				Rockzin.playerState = data.rokzinState;

			if (ShroomMan.Instance != null) {
				ShroomMan.Instance.d = data.shroomManD;
				ShroomMan.Instance.ActiveQuestIndex = data.shroomManQuest;
			}
			if (data.creepyDudeActive != null)
				CreepyDude.active = data.creepyDudeActive;
			if (data.creepyDudeSeen != null)
				CreepyDude.seen = data.creepyDudeSeen;
			if (data.creepyDudeAngry != null)
				CreepyDude.angry = data.creepyDudeAngry;

			if (data.dreamMoneyBagAmount != null)
				dreamMoneyBag.amount = data.dreamMoneyBagAmount;

			if (PasscodeCowboy.Instance != null) {
				PasscodeCowboy.Instance.D = data.dPasscodeCowboy;
				// The saved list is copied into a new array.
				PasscodeCowboy.Instance.randomNumbers = data.randomNumbersPasscodeCowboy.ToArray();
			}
				
			// Cave passcode values load through their safe accessor.
			McleansCavePasscodeMenu.Load(data.SafeMcleansCavePasscodeNumberValues);

			if (data.sunkenGateOpen != null)
				SunkenGate.open = data.sunkenGateOpen;
			
			// Santa's active and used flags are static; the cookie and milk flags need a live
			// instance.
			if (data.activeSantaN != null)
				Santa.active = data.activeSantaN;
			if (data.usedSantaN != null)
				Santa.used = data.usedSantaN;
			if (data.ateCookiesSantaN != null)
				if (Santa.instance != null)
					Santa.instance.ateCookies = data.ateCookiesSantaN;
			if (data.ateMilkSantaN != null)
				if (Santa.instance != null)
					Santa.instance.ateMilk = data.ateMilkSantaN;

			if (Smoker.Instance != null) {
				Smoker.Instance.D = data.smokerD;
				Smoker.Instance.ActiveQuestIndex = data.smokerQuest;
				Smoker.Instance.findIngredientWorth = data.smokerFindIngredientWorth;
				Smoker.Instance.HasFoundIngredient = data.smokerFoundIngredient;
			}
			// Player timers are restored only when Player.instance exists, while the rainbow pill
			// time below is restored unconditionally.
			if (data.playerSmokeTime != null)
				if (Player.instance != null)
					Player.instance.smokeTime = data.playerSmokeTime;
			if (data.playerFullySmoked != null)
				if (Player.instance != null)
					Player.instance.fullySmoked = data.playerFullySmoked;
			if (data.gumdropTimer != null)
				if (Player.instance != null)
					Player.instance.gumdropTimer = data.gumdropTimer;
			if (data.playerHappyEnergyTimer != null)
				if (Player.instance != null)
					Player.instance.happyEnergyTimer = data.playerHappyEnergyTimer;
			if (data.playerHealthPotionTimer != null)
				if (Player.instance != null)
					Player.instance.healthPotionTimer = data.playerHealthPotionTimer;
			if (data.playerEnergyPotionTimer != null)
				if (Player.instance != null)
					Player.instance.energyPotionTimer = data.playerEnergyPotionTimer;
			if (data.playerSick != null)
				if (Player.instance != null)
					Player.instance.sick = data.playerSick;
			if (data.playerPillsEaten != null)
				if (Player.instance != null)
					Player.instance.pillsEaten = data.playerPillsEaten;
			
			OverlayRainbowPillEffect.ElapsedTime = data.playerRainbowPillTimer;

			// The static all-quests flag is restored only inside this block, but the save branch
			// writes it whether or not a lumberjack exists.
			if (Lumberjack.Instance != null)
			{
				Lumberjack.Instance.D = data.lumberjackD;
				Lumberjack.Instance.ActiveQuestIndex = data.lumberjackQuest;
				Lumberjack.Instance.MonsterKilled = data.lumberjackMonsterKilled;
				Lumberjack.Instance.cooldownTimer = data.lumberjackCooldownTimer;
				Lumberjack.Instance.currentTarget = data.lumberjackCurrentTarget;
				Lumberjack.Instance.hutTimer = data.lumberjackHutTimer;
				Lumberjack.Instance.tentTimer = data.lumberjackTentTimer;
				Lumberjack.Instance.shopTimer = data.lumberjackShopTimer;
				Lumberjack.AreAllQuestsComplete = data.lumberjackAllQuestsComplete;
			}

			if (WinterViking.Instance != null)
			{
				WinterViking.Instance.D = data.winterVikingD;
				WinterViking.Instance.ActiveQuestIndex = data.winterVikingQuest;
				WinterViking.Instance.questsComplete = data.winterVikingQuestsComplete;
			}

			if (MentalCowboy.Instance != null)
			{
				MentalCowboy.Instance.D = data.mentalCowboyD;
			}

			if (AngryCowboy.Instance != null)
			{
				AngryCowboy.Instance.D = data.angryCowboyD;
				AngryCowboy.Instance.ActiveQuestIndex = data.angryCowboyQuestIndex;
				AngryCowboy.Instance.FrogsKilledCount = data.angryCowboyFrogsKilled;
			}

			if (DarkHunterDialogue.Instance != null)
			{
				DarkHunterDialogue.Instance.D = data.darkHunterDialogue;
				DarkHunterDialogue.Instance.ActiveQuestIndex = data.darkHunterQuest;
				DarkHunterDialogue.Instance.IsApartmentClean = data.darkHunterApartmentIsClean;
			}

			// DemoHelper reloads its own state.
			if (DemoHelper.instance != null)
			{
				DemoHelper.instance.Load();
			}

            // Manager data is applied last, after all per-character values: chests, furnaces,
            // stereos, quick-save entities, entities, then the active scene data.
            ChestsManager.ApplySaveData(data.chestsManagerData);
			FurnacesManager.ApplySaveData(data.furnacesManagerData);
			InteractableStereo.ApplySaveData(data.interactableSteroesData);

            QuickSaveEntityManager.ApplySaveData(data.quickSaveEntityManagerData);

			EntitiesManager.TryApplySaveData(data.entitiesManagerData);

			BaseScene.TryLoadActiveLoadedSceneData(data.activeLoadedSceneData);
		} else if (set) {
			// Destroyed give-item components show up as null entries and are skipped.
			List<GiveItemNewSaveData> giveItemsSaveSave = new List<GiveItemNewSaveData> ();
			for (int i = 0; i < giveItems.Count; i++) {
				if (giveItems[i] != null) {
					giveItemsSaveSave.Add (new GiveItemNewSaveData (giveItems [i]));
				}
			}
			data.giveItems = giveItemsSaveSave;
				
			// Object state is saved through BaseGameObjectsManager; the legacy lists are nulled
			// further down.
			data.baseGameObjectsManagerData = BaseGameObjectsManager.GetSaveData();
				
			data.inventoryDroppedFishSword = FishSwordHack.Used;

			data.creaturesData = CreatureManager.Save();

			data.sunData = new Sun.SaveData(Sun.instance);

			// Position, scale and waypoint values are written into sub-objects of the record, so
			// the freshly constructed record must already hold them.
			data.playerPosition.vec2 = GameInfo.playerPos;
			data.playerScale.vec3 = GameInfo.playerScale;
			data.playerFacingRight = GameInfo.playerScript.facingRight;
			data.playerControllerEnabled = GameInfo.playerScript.IsAllowed;
			data.playerCurrentHealth = GameInfo.playerScript.health;
			data.playerCurrentEnergy = GameInfo.playerScript.energy;
			data.playerCurrentHunger = GameInfo.playerScript.hunger;

			if (Dog.instance != null) {
				data.doggieNameDoggie = Dog.instance.doggieName;

				data.playerOwnsDoggie = Dog.instance.playerOwns;
				data.fetchItemsDoggie = Dog.instance.fetchItems;
				data.walkAllowedDoggie = Dog.instance.walkAllowed;
				data.followPlayerDoggie = Dog.instance.followPlayer;
				data.restTimeDoggie = Dog.instance.restTime;
				data.hungerDoggie = Dog.instance.hunger;
				// 0 stands for no fetched item, matching the check on load.
				if (Dog.instance.fetchedItem != null) {
					data.currentItemIdDoggie = Dog.instance.fetchedItem.ID;
				}
				else
				{
					data.currentItemIdDoggie = 0;
				}
			}

			// Inventory, chest and furnace item lists are nulled. Inventories are saved by
			// InventoriesManager in Save, and chests and furnaces through their managers below.
			data.inventoryItems = null;
			data.chestItems = null;
			data.furnaceItems = null;

			data.currentMoney = (int)MoneyManager.Balance;

			data.itemSpawnersSave = itemSpawnersSave;

			data.lootData = lootData;

			data.HVPeopleEnabled = HVPeopleEnabled;

			data.cameraPosition = new Vector3SaveData(Camera.main.transform.position);
			data.cameraSize = Camera.main.orthographicSize;
			// Only the target's tag is stored; load finds the target again by that tag.
			data.cameraTargetTag = CameraFollowPlayer.instance.Target.tag;

			// The runtime lists are stored by reference, not as new lists.
			data.mobs = mobs;
			data.prefabs = prefabs;
			data.elevators = elevators;

			data.musicTrackClip = musicTrackClip;
			data.ambTrack1Clip = ambTrack1Clip;
			data.ambTrack2Clip = ambTrack2Clip;
			data.ambTrack3Clip = ambTrack3Clip;
			data.ambTrack4Clip = ambTrack4Clip;

			data.townHallDoor1Enabled = townHallDoor1Enabled;
			data.townHallDoor2Enabled = townHallDoor2Enabled;
			data.mountainMinesDoor1Enabled = mountainMinesDoor1Enabled;
			data.mountainMinesDoor2Enabled = mountainMinesDoor2Enabled;

			data.eastIslandShedDoorUnlocked = eastIslandShedDoor.allowed;
			data.hillsTowerDoorUnlocked = hillsTowerDoor.allowed;

			if (pirateController != null) {
				data.piratefacingRight = pirateController.facingRight;
				data.piratefollowPlayer = pirateController.followPlayer;
				data.pirategoHome = pirateController.goHome;
				data.pirateAllowed = pirateController.Allowed;
				data.piratexModifier = pirateController.xModifier;
				data.piratemaxSpeed = pirateController.maxSpeed;
				data.piratejumpHeight = pirateController.jumpHeight;
			}

			if (pirateHealth != null) {
				data.pirateisDead = pirateHealth.isDead;
				data.piratemad = pirateHealth.mad;
				data.pirateactive = pirateHealth.active;
				data.piratestartingHealth = pirateHealth.startingHealth;
				data.piratecurrentHealth = pirateHealth.currentHealth;
			}

			data.generalAllowed = generalAllowed;

			data.generaldirection = generaldirection;

			data.generalactive = generalactive;
			data.generalstartingHealth = generalstartingHealth;
			data.generalcurrentHealth = generalcurrentHealth;

			// Mclean, airship, old man, guard, hobo and ranger values are read without instance
			// checks.
			data.houseFloorMclean = McleanController.instance.houseFloor.enabled;
			data.currentWaypointMclean.vec2 = McleanController.instance.currentWaypoint;
			data.directionMclean = McleanController.instance.direction;
			data.jumpTimerMclean = McleanController.instance.jumpTimer;
			data.ignoringMclean = McleanController.instance.ignoring;
			// The kinematic flag is stored as a bool, and load maps true to a Static body.
			data.rigidbodyKinmaticMclean = McleanController.instance.rigidbody2d.isKinematic;
			data.sortingLayerMclean = McleanController.instance.spriteRenderer.sortingLayerName;
			data.sortingOrderMclean = McleanController.instance.spriteRenderer.sortingOrder;
			// Stored as true only when Mclean's parent is the airship object.
			data.masterMcleanIsInAirship = McleanController.instance.gameObject.GetParent() == Airship.instance.gameObject ? true : false;

			data.currentPointAirship.vec2 = Airship.instance.currentPoint;
			data.checkpointSaveToDiskAirship = Airship.instance.airshipCheckpoint.saveGameToDisk;
			data.engineOnAirship = Airship.instance.engineAudio.isPlaying;
			if (pirateScript != null) {
				data.pirateD = pirateScript.d;
			}
			if (ArmyGuy1.Instance != null) {
				data.army1d = ArmyGuy1.Instance.D;
				data.army1quest = ArmyGuy1.Instance.ActiveQuestIndex;
				data.army1questDoneProper = ArmyGuy1.Instance.questDoneProper;
				data.army1questDoneWrong = ArmyGuy1.Instance.questDoneWrong;
				data.army1hasCigar = ArmyGuy1.Instance.hasCigar;
			}
			if (HawaiianShop.Instance != null) {
				data.dHawaiianGirl = HawaiianShop.Instance.d;
				data.questHawaiianGirl = HawaiianShop.Instance.ActiveQuestIndex;
				data.hawaiianShopQuestsComplete = HawaiianShop.Instance.questsComplete;
			}
			if (ConstructionWorker1.instance != null) {
				data.worker1D = ConstructionWorker1.instance.D;
				data.worker1Quest = ConstructionWorker1.instance.ActiveQuestIndex;
			}
			if (CornFarmer.Instance != null) {
				data.cornFarmerd = CornFarmer.Instance.D;
				data.cornFarmerquest = CornFarmer.Instance.ActiveQuestIndex;
				data.cornFarmergaveCorn = CornFarmer.Instance.gaveCorn;
				data.cornFarmerplayerAvoiding = CornFarmer.Instance.playerAvoiding;
				data.giveCigarSavedCornFarmer = CornFarmer.Instance.giveCigarSaved;
			}
			if (DrunkGuy.instance != null) {
				data.drunkGuyD = DrunkGuy.instance.D;
				data.drunkGuyQuest = DrunkGuy.instance.ActiveQuestIndex;
			}
			if (Chef.instance != null) {
				data.chefD = Chef.instance.D;
				data.chefQuest = Chef.instance.ActiveQuestIndex;
				data.chefQuestsComplete = Chef.instance.questsComplete;
			}
			if (ElfrankoSon.instance != null) {
				data.elfrankoSonD = ElfrankoSon.instance.D;
				data.elfrankoSonQuest = ElfrankoSon.instance.ActiveQuestIndex;
			}
			if (Fisher1.Instance != null) {
				data.fisher1D = Fisher1.Instance.d;
				data.fisher1Quest = Fisher1.Instance.ActiveQuestIndex;
				data.fisher1ToIsland = Fisher1.Instance.toIsland;
				data.fisher1ToMainland = Fisher1.Instance.toMainland;
				data.fisher1BoatAllowed = Fisher1.Instance.boatAllowed;
			}
			if (FlorpGeneral.Instance != null) {
				data.florpGeneralD = FlorpGeneral.Instance.d;
				data.dialogueEnabledGeneral = FlorpGeneral.Instance.enabled;
			}
			if (FlorpGeneralController.instance != null)
				data.controllerEnabledGeneral = FlorpGeneralController.instance.enabled;
			if (FlorpGeneralHealth.instance != null)
				data.healthEnabledGeneral = FlorpGeneralHealth.instance.enabled;
			if (FlorpGeneralAttack.instance != null)
				data.attackEnabledGeneral = FlorpGeneralAttack.instance.enabled;
			if (FlorpGeneral.Instance != null) {
				data.attackableEnabledGeneral = FlorpGeneral.Instance.GetComponent<MobCheck>().enabled;
				data.florpGeneralFled = FlorpGeneral.Instance.fled;
			}
			if (IceCaveMan.Instance != null) {
				data.dIceCaveMan = IceCaveMan.Instance.D;
			}
			if (Indian.Instance != null) {
				data.indianD = Indian.Instance.D;
				data.indianQuest = Indian.Instance.ActiveQuestIndex;
			}
			if (Miner.instance != null) {
				data.minerD = Miner.instance.D;
				data.minerQuest = Miner.instance.ActiveQuestIndex;
			}
			if (MountainFarmer.Instance != null) {
				data.mountainFamerKilledNest = MountainFarmer.Instance.NestDestroyed;
				data.mountainFamerD = MountainFarmer.Instance.D;
				data.mountainFamerQuest = MountainFarmer.Instance.ActiveQuestIndex;
			}
			if (CagedFlorp.instance != null) {
				data.cagedFlorpD = CagedFlorp.instance.D;
				data.cagedFlorpQuest = CagedFlorp.instance.ActiveQuestIndex;
				data.cagedFlorpEnabled = CagedFlorp.instance.florpEnabled;
			}
			if (Weaver.Instance != null) {
				data.dWeaver = Weaver.Instance.D;
				data.questWeaver = Weaver.Instance.ActiveQuestIndex;
			}
			if (PinkHat.instance != null) {
				data.pinkHatD = PinkHat.instance.D;
				data.pinkHatQuest = PinkHat.instance.ActiveQuestIndex;
				data.pinkHatquest1Complete = PinkHat.instance.quest1Complete;
				data.pinkHatquest2Complete = PinkHat.instance.quest2Complete;
				data.pinkHatquest3Complete = PinkHat.instance.quest3Complete;
				data.pinkHatquest4Complete = PinkHat.instance.quest4Complete;
			}
			if (BridgeBuilder.instance != null) {
				data.bridgeBuilderD = BridgeBuilder.instance.D;
				data.bridgeBuilderQuest = BridgeBuilder.instance.ActiveQuestIndex;
				data.bridgeBuilderquest1Complete = BridgeBuilder.instance.quest1Complete;
				data.bridgeBuilderquest2Complete = BridgeBuilder.instance.quest2Complete;
				data.bridgeBuilderquest3Complete = BridgeBuilder.instance.quest3Complete;
				data.bridgeBuilderbuildTime = BridgeBuilder.instance.buildTime;
			}
			if (ConstructionWorker2.instance != null) {
				data.worker2D = ConstructionWorker2.instance.D;
				data.worker2Quest = ConstructionWorker2.instance.ActiveQuestIndex;
				data.worker2quest1Complete = ConstructionWorker2.instance.quest1Complete;
				data.worker2quest2Complete = ConstructionWorker2.instance.quest2Complete;
				data.worker2quest3Complete = ConstructionWorker2.instance.quest3Complete;
				data.worker2quest4Complete = ConstructionWorker2.instance.quest4Complete;
				data.worker2quest5Complete = ConstructionWorker2.instance.quest5Complete;
				data.worker2makingGlueTime = ConstructionWorker2.instance.makingGlueTime;
			}
			data.oldManD = Oldman.instance.d;
			data.allowedOldMan = Oldman.instance.allowed;
			data.lookPlayerOldMan = Oldman.instance.lookPlayer;
			if (GrandpaShopNew.Instance != null) {
				data.grandpaD = GrandpaShopNew.Instance.D;
				data.grandpaquestCooldown = GrandpaShopNew.Instance.questCooldown;
				data.grandpaquest = GrandpaShopNew.Instance.ActiveQuestIndex;
			}
			if (WheelMan.instance != null) {
				data.wheelManD = WheelMan.instance.d;
			}
			// Wheel menu state is saved by its own Save.
			data.wheelOfFortuneMenuData = WheelOfFortuneMenu.Save();
			if (TreesFireplace.Instance != null) {
				data.treesFireplaceD = TreesFireplace.Instance.D;
			}
			if (Viking.instance != null) {
				data.dViking = Viking.instance.D;
				data.questViking = Viking.instance.ActiveQuestIndex;
			}
			if (Mclean.instance != null) {
				data.dMclean = Mclean.instance.D;
				data.questMclean = Mclean.instance.ActiveQuestIndex;
			}
			data.rockzinGuardD = RockzinGuard.instance.d;
			if (RokzinChief.Instance != null) {
				data.rokzinChiefD = RokzinChief.Instance.D;
				data.rokzinChiefQuest = RokzinChief.Instance.ActiveQuestIndex;
				data.rokzinChiefWormsKilled = RokzinChief.Instance.wormsKilledWithoutTakingDamage;
				data.rokzinChiefClimbedMountain = RokzinChief.Instance.climbedMountain;
				data.rokzinChiefCheated = RokzinChief.Instance.cheatedOnMountainClimb;
			}
			data.dHobo = Hobo.Instance.d;
			data.busyHobo = Hobo.Instance.Busy;
			data.foragingHoboC = HoboController.instance.foraging;
			data.stealingHoboC = HoboController.instance.stealing;
			data.goingHomeHoboC = HoboController.instance.goingHome;
			data.goingJailHoboC = HoboController.instance.goingJail;
			data.leavingJailHoboC = HoboController.instance.leavingJail;
			data.dRanger = Ranger.instance.d;
			data.busyRanger = Ranger.instance.busy;

			data.crumpetDreamateCrumpetWeed = crumpetDreamateCrumpetWeed;
			data.crumpetDreamcanHaveCrumpetDream = crumpetDreamcanHaveCrumpetDream;
			data.crumpetDreamtimeSinceCrumpetWeedEaten = crumpetDreamtimeSinceCrumpetWeedEaten;
			data.keysInfoD = keysInfoD;

			data.experienceManagerData = ExperienceManager.GetSaveData();

			// Registered creatures are converted into save form.
			data.creatures = Conversion.CreatureConversion(creatures);
		
			// Only non-null registered save objects contribute, each adding its current data
			// record to a new list.
			List<SaveObjectData> saveObjectsSave = new List<SaveObjectData>();
			if (!saveObjects.NullOrEmpty()) {
				foreach (SaveObject item in saveObjects)
				{
					if (item != null) {
						saveObjectsSave.Add(item.data);
					}
				}
			}

			data.saveObjects = saveObjectsSave;
			// The destroyed list is stored by reference.
			data.saveObjectsDestroyed = saveObjectsDestroyed;

			List<DestroyableObjectData> destroyableObjectsSave = new List<DestroyableObjectData>();
			if (!destroyableObjects.NullOrEmpty()) {
				foreach (DestroyableObject item in destroyableObjects)
				{
					if (item != null) {
						destroyableObjectsSave.Add(item.data);
					}
				}
			}

			data.destroyableObjects = destroyableObjectsSave;

			data.rokzinState = Rockzin.playerState;

			if (ShroomMan.Instance != null) {
				data.shroomManD = ShroomMan.Instance.D;
				data.shroomManQuest = ShroomMan.Instance.ActiveQuestIndex;
			}

			data.creepyDudeActive = CreepyDude.active;
			data.creepyDudeSeen = CreepyDude.seen;
			data.creepyDudeAngry = CreepyDude.angry;

			data.dreamMoneyBagAmount = dreamMoneyBag.amount;

			if (PasscodeCowboy.Instance != null) {
				data.dPasscodeCowboy = PasscodeCowboy.Instance.D;
				// The passcode array is saved as a list.
				data.randomNumbersPasscodeCowboy = PasscodeCowboy.Instance.randomNumbers.ToList();
			}
				
			data.mcleansCavePasscodeNumberValues = McleansCavePasscodeMenu.Save();

			data.sunkenGateOpen = SunkenGate.open;
			
			data.activeSantaN = Santa.active;
			data.usedSantaN = Santa.used;
			// Without a Santa instance both flags save as false.
			data.ateCookiesSantaN = Santa.instance != null && Santa.instance.ateCookies;
			data.ateMilkSantaN = Santa.instance != null && Santa.instance.ateMilk;

			if (Smoker.Instance != null) {
				data.smokerD = Smoker.Instance.D;
				data.smokerQuest = Smoker.Instance.ActiveQuestIndex;
				data.smokerFindIngredientWorth = Smoker.Instance.findIngredientWorth;
				data.smokerFoundIngredient = Smoker.Instance.HasFoundIngredient;
			}
			// Player timers and the rainbow pill time are saved only when a player exists.
			if (Player.instance != null) {
				data.playerSmokeTime = Player.instance.smokeTime;
				data.playerFullySmoked = Player.instance.fullySmoked;
				data.gumdropTimer = Player.instance.gumdropTimer;
				data.playerHappyEnergyTimer = Player.instance.happyEnergyTimer;
				data.playerRainbowPillTimer = OverlayRainbowPillEffect.ElapsedTime;
				data.playerHealthPotionTimer = Player.instance.healthPotionTimer;
				data.playerEnergyPotionTimer = Player.instance.energyPotionTimer;
				data.playerSick = Player.instance.sick;
				data.playerPillsEaten = Player.instance.pillsEaten;
			}

			if (Lumberjack.Instance != null)
			{
				data.lumberjackD = Lumberjack.Instance.D;
				data.lumberjackQuest = Lumberjack.Instance.ActiveQuestIndex;
				data.lumberjackMonsterKilled = Lumberjack.Instance.MonsterKilled;
				data.lumberjackCooldownTimer = Lumberjack.Instance.cooldownTimer;
				data.lumberjackCurrentTarget = Lumberjack.Instance.currentTarget;
				data.lumberjackHutTimer = Lumberjack.Instance.hutTimer;
				data.lumberjackTentTimer = Lumberjack.Instance.tentTimer;
				data.lumberjackShopTimer = Lumberjack.Instance.shopTimer;
			}

			// Saved whether or not a lumberjack exists.
			data.lumberjackAllQuestsComplete = Lumberjack.AreAllQuestsComplete;
			
			if (WinterViking.Instance != null)
			{
				data.winterVikingD = WinterViking.Instance.D;
				data.winterVikingQuest = WinterViking.Instance.ActiveQuestIndex;
				data.winterVikingQuestsComplete = WinterViking.Instance.questsComplete;
			}

			if (MentalCowboy.Instance != null)
			{
				data.mentalCowboyD = MentalCowboy.Instance.D;
			}

			if (AngryCowboy.Instance != null)
			{
				data.angryCowboyD = AngryCowboy.Instance.D;
				data.angryCowboyQuestIndex = AngryCowboy.Instance.ActiveQuestIndex;
				data.angryCowboyFrogsKilled = AngryCowboy.Instance.FrogsKilledCount;
			}

			if (DarkHunterDialogue.Instance != null)
			{
				data.darkHunterDialogue = DarkHunterDialogue.Instance.D;
				data.darkHunterQuest = DarkHunterDialogue.Instance.ActiveQuestIndex;
				data.darkHunterApartmentIsClean = DarkHunterDialogue.Instance.IsApartmentClean;
			}

			if (DemoHelper.instance != null)
			{
				data.demoPlayTime = DemoHelper.instance.playTime;
			}

			// The record carries the build number it was written with.
			data.buildNumber = GameInfo.buildNumber;

			// Legacy lists are nulled so that newer saves rely only on the managers below.
			data.objectsSave = null;
			data.destroyedIDs = null;

			// Manager data is captured last, in the same order load applies it.
			data.chestsManagerData = ChestsManager.GetSaveData();
			data.furnacesManagerData = FurnacesManager.GetSaveData();
			data.interactableSteroesData = InteractableStereo.GetSaveData();
			data.quickSaveEntityManagerData = QuickSaveEntityManager.GetSaveData();
			data.entitiesManagerData = EntitiesManager.GetSaveData();
			data.activeLoadedSceneData = BaseScene.GetActiveLoadedSceneData();
		}
	}

    //Meant to load prefabs and give item prefabs IF the game data is valid
    private void EarlyLoad()
    {
        // Reads the same Data.secure through DataManager.Load, separately from Load; when that
        // returns null, nothing is done.
        var data = DataManager.Load<GameDataSave>(SData.CurrentAccountPath() + "Data.secure");
        if (data != null)
        {
            if (!data.prefabs.NullOrEmpty())
            {
                foreach (PrefabSaveData item in data.prefabs)
                {
                    if (item != null)
                    {
                        // Names go through the same normalization as RegisterInstantiatedItem, so
                        // names that still carry clone suffixes or digits still resolve.
                        string name = item.name;
                        if (name.Contains("(Clone)"))
                        {
                            name = name.Replace("(Clone)", "");
                        }
                        name = Regex.Replace(name, "[0-9]", "");
                        if (name.Contains(" ()"))
                        {
                            name = name.Replace(" ()", "");
                        }
                        if (name.Contains("()"))
                        {
                            name = name.Replace("()", "");
                        }

                        // Legacy records are respawned from Resources by name. Other records go
                        // through the item database by id. Both use the saved position and
                        // rotation.
                        if (item.IsLegacy)
                        {
							Extras.InstantiateObject(Resources.Load<GameObject>("Prefabs/Items/" + name), item.position.vec3, item.rotation.quaternion, true);
                        }
                        else
                        {
                            ItemDatabase.InstantiateItemPrefab(item.itemID, item.position.vec3, item.rotation.quaternion);
                        }
                    }
                }
            }
            // The runtime prefab list is emptied after respawning, whether or not the save held
            // prefab entries.
            prefabs.Clear();
            
			// Give-item data goes to the first registered component with the same guid. This runs
			// before Load, so those components hold their data early.
			if (!(data.giveItems.IsNullOrEmpty()))
			{
				foreach (var item in data.giveItems)
				{
					if (item != null)
					{
						foreach (var giveItem in giveItems)
						{
							if (giveItem != null && giveItem.guid == item.guid)
							{
								giveItem.data = item;
								break;
							}
						}
					}
				}
			}
        }
    }

    private void LateLoad()
    {
        // Runs one second after Start, after Load, and handles only chest and furnace lists stored
        // directly in the record; the save branch writes both as null.
        var data = DataManager.Load<GameDataSave>(SData.CurrentAccountPath() + "Data.secure");
        if (data != null)
        {
            if (!data.chestItems.IsNullOrEmpty())
            {
                // Candidate chests are the BaseGameObejct components under legacyChestsRoot,
                // inactive ones included.
                ChestsManager.TryLoadLegacyChestData(data.chestItems, legacyChestsRoot.GetComponentsInChildren<BaseGameObejct>(true));
            }
            
            if (!data.furnaceItems.IsNullOrEmpty())
            {
				FurnacesManager.TryLoadLegacyData(data.furnaceItems);
            }
        }
    }
	
	/// <summary>
	/// For each non-null saved record, finds the first registered SaveObject with the same guid and
	/// invokes the action on the pair; unmatched records are skipped.
	/// </summary>
	void doActionForSaveGameObject(List<SaveObjectData> data, SaveGameObjectAction doAction) {
		foreach (SaveObjectData savedObj in data)
		{
			if (savedObj != null) {
				SaveObject itemFound = saveObjects.Find((SaveObject obj) => {
					return obj != null && obj.guid == savedObj.guid;
				});

				if (itemFound != null) {
					doAction.Invoke(itemFound, savedObj);
				}
			}
		}
	}

	[Space(20)]
	[SerializeField] GameObject legacyChestsRoot;

	/// <summary>
	/// Handle of the running save coroutine. It is passed back to RunCoroutineSingleton so that a
	/// new save request is dropped while one runs.
	/// </summary>
	protected CoroutineHandle saveHandle;  
}
