/*
 * Drives the owned dog on each physics step. It walks to a fetch target and collects it, then
 * walks back to the player and drops the item there, then rests. Hunger and then health drain each
 * frame in Update. A dead, resting or not walk-allowed dog stands still. ItemCheck picks the
 * target, and the static members let other code reach the single instance.
 */
using System.Collections.Generic;
using UnityEngine;
using VelsaVel.EasyInventory;

// The pet dog: the Viking gives it to the player. It follows the player, fetches dropped items,
// gets hungry, can be picked up (item 273), renamed from the DogMenu, and is saved by GameData.
public class Dog : InteractableObject {
	public static Dog instance;

	public const int itemID = 273;

	[Header("Settings")]
	public string doggieName = "Doggie";
	public bool playerOwns;
	public bool followPlayer;
	public bool fetchItems = true;
	public bool walkAllowed = true;

	[Space(6)]
	public float maxHealth = 20f;
	public float health = 20f;
	public float maxHunger = 15f;
	public float hunger = 15f;
	public float hungerLoss = 0.01f;
	public float starveDamage = 0.05f;
	public float restTime;
	public float restAfterFetch = 3f;

	[Space(6)]
	public float walkSpeed = 8f;
	public float followDistance = 3f;
	public float fetchRadius = 15f;

	[Space(6)]
	public GiveItemNew targetItem;
	[System.NonSerialized]
	public ItemDetails fetchedItem;

	private Rigidbody2D rigidbody2d;
	private bool facingRight = true;


	public static string Name => instance != null ? instance.doggieName : "";
	public static bool IsActive => instance != null && instance.playerOwns && instance.gameObject.activeInHierarchy;
	public static float Health => instance != null ? instance.health : 0f;
	public static float MaxHealth => instance != null ? instance.maxHealth : 0f;
	public static float Hunger => instance != null ? instance.hunger : 0f;
	public static float MaxHunger => instance != null ? instance.maxHunger : 0f;
	public static bool IsFollowPlayerActive => instance != null && instance.followPlayer;
	/// <summary>
	/// Fetching needs following to be on as well, so turning off follow also stops fetching.
	/// </summary>
	public static bool IsFetchActive => IsFollowPlayerActive && instance.fetchItems;


	protected override void Awake() {
		instance = this;
		base.Awake();
		rigidbody2d = GetComponent<Rigidbody2D>();
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if (instance == this) {
			instance = null;
		}
	}

	protected override void OnValidInteract() {
		if (playerOwns) {
			DogMenu.Show();
		}
	}


	public static void SetName(string value) {
		if (instance != null && !string.IsNullOrEmpty(value)) {
			instance.doggieName = value;
		}
	}
	public static void SetFollowAllowed(bool value) {
		if (instance != null) {
			instance.followPlayer = value;
		}
	}
	public static void SetFetchAllowed(bool value) {
		if (instance != null) {
			instance.fetchItems = value;
		}
	}

	// Puts the dog into the player's inventory; dropping the item brings it back (Item.cs).
	public static void PickUp() {
		if (IsActive && PlayerInventory.CapacityFor(itemID) > 0) {
			// Any carried item is dropped first, so it is not lost when the dog is deactivated.
			instance.DropFetchedItem();
			instance.targetItem = null;
			PlayerInventory.Add(itemID, 1);
			instance.gameObject.SetActive(false);
		}
	}

	// A new item came into the world: fetch the nearest dropped one when there is nothing to fetch yet.
	public void ItemCheck() {
		if (!IsFetchActive || fetchedItem != null || (targetItem != null && targetItem.gameObject.activeInHierarchy)) {
			return;
		}
		targetItem = null;
		float nearest = fetchRadius;
		foreach (GiveItemNew item in FindObjectsOfType<GiveItemNew>()) {
			if (item.prefabItem && item.allowed && item.itemType == GiveItemNew.ItemType2.Regular) {
				float distance = Vector2.Distance(transform.position, item.transform.position);
				// Starting nearest at fetchRadius limits the search to that radius. With equal
				// distances, the item found later wins because of <=.
				if (distance <= nearest) {
					nearest = distance;
					targetItem = item;
				}
			}
		}
	}


	private void Update() {
		// With the defaults, hunger empties after 15 / 0.01 = 1500 seconds, and starvation then
		// takes 20 / 0.05 = 400 more seconds to reach zero health.
		hunger = Mathf.Max(0f, hunger - hungerLoss * Time.deltaTime);
		if (hunger <= 0f) {
			health = Mathf.Max(0f, health - starveDamage * Time.deltaTime);
		}
		if (restTime > 0f) {
			restTime = Mathf.Max(0f, restTime - Time.deltaTime);
		}
	}

	private void FixedUpdate() {
		if (!playerOwns || !walkAllowed || restTime > 0f || health <= 0f || GameInfo.player == null) {
			Walk(0);
			return;
		}

		// Fetching wins over following. The target must still be active and allowed, or the dog
		// falls back to following.
		if (IsFetchActive && fetchedItem == null && targetItem != null && targetItem.gameObject.activeInHierarchy && targetItem.allowed) {
			if (WalkTo(targetItem.transform.position, 1f)) {
				fetchedItem = targetItem.ItemDetails;
				targetItem.CollectItem(false);
				targetItem = null;
			}
		} else if (followPlayer) {
			// The drop and rest happen only after reaching the player while holding an item.
			if (WalkTo(GameInfo.playerPos, followDistance) && fetchedItem != null) {
				DropFetchedItem();
				restTime = restAfterFetch;
			}
		} else {
			Walk(0);
		}
	}

	// Walks towards the position; true once within the distance.
	private bool WalkTo(Vector2 position, float distance) {
		// Only the horizontal distance counts, so a height difference never stops the dog from
		// arriving.
		float difference = position.x - transform.position.x;
		if (Mathf.Abs(difference) <= distance) {
			Walk(0);
			return true;
		}
		Walk(difference > 0f ? 1 : -1);
		return false;
	}

	private void Walk(int direction) {
		// Flips the sprite by negating the x scale, and only when the new direction differs from
		// the side it faces.
		if (direction != 0 && (direction > 0) != facingRight) {
			facingRight = !facingRight;
			Vector3 scale = transform.localScale;
			scale.x *= -1;
			transform.localScale = scale;
		}
		if (rigidbody2d != null) {
			// Keeps the vertical velocity so only horizontal motion is set. Without a Rigidbody2D,
			// the transform is moved instead.
			rigidbody2d.velocity = new Vector2(direction * walkSpeed, rigidbody2d.velocity.y);
		} else if (direction != 0) {
			transform.position += new Vector3(direction * walkSpeed * Time.fixedDeltaTime, 0f, 0f);
		}
	}

	private void DropFetchedItem() {
		if (fetchedItem != null) {
			// Spawns the item again from its ID at the dog's position, rather than reusing the
			// collected object.
			ItemDatabase.InstantiateItemPrefab(fetchedItem.ID, transform.position);
			fetchedItem = null;
		}
	}
}
