/*
 * Stops this object's colliders, its own and its children's including inactive ones, from
 * colliding with the player, the Santa and Dog instances, colliders under the same parent, and the
 * extra listed colliders. Ignore applies every enabled group on Awake, on each enable, and after
 * scene switches when opted in. Collider arrays are fetched lazily by ColliderCheck and only
 * refetched while null or empty, so colliders added later are not picked up. UpdateIgnoreCheck
 * polls each second and re-applies Santa and Dog when they turn from inactive to active. Triggers
 * are skipped on both sides of every pair.
 */
using System.Collections.Generic;
using UnityEngine;

public class IgnoreCollisionPlayer : MonoBehaviour
{
	[Header("Ignore Options")]
	public bool ignorePlayer = true;
	public bool ignoreSanta = true;
	public bool ignoreDoggie;
	public bool ignoreSiblings;
	
	[Space(10)]
	[Header("Extra Ignore Colliders")]
	public List<Collider2D> ignoreTheseToo = new List<Collider2D>();
	public List<GameObject> ignoreTheseAndKids = new List<GameObject>();
	/// <summary>
	/// Gathered once from ignoreTheseAndKids with duplicates removed.
	/// </summary>
	private List<Collider2D> extraColliders = new List<Collider2D>();
	
	[Space(10)]
	[SerializeField] protected bool syncIgnoreOnSceneSwitch;
	
	private Collider2D[] colliders;
	private Collider2D[] playerColliders;
	private Collider2D[] santaColliders;
	private Collider2D[] doggieColliders;
	private Collider2D[] siblingColliders;
	
	/// <summary>
	/// Uses activeSelf, so an active Santa under an inactive parent still counts as active.
	/// </summary>
	private bool santaActive => Santa.instance != null && Santa.instance.gameObject.activeSelf;
	private bool doggieActive => Dog.instance != null && Dog.instance.gameObject.activeSelf;
	
	/// <summary>
	/// Starts false, so the first poll that finds Santa active applies the ignore once more.
	/// </summary>
	private bool santaPrevActive;
	private bool doggiePrevActive;
	
	void Awake() {
		Ignore();

		// First poll comes after 1 second, then repeats every second.
		InvokeRepeating("UpdateIgnoreCheck", 1, 1);

		if (syncIgnoreOnSceneSwitch) {
			SwitchWork.onSceneSwitched += OnSceneSwitched;
		}
	}

	/// <summary>
	/// Re-applies when the object is re-enabled; on first activation this follows the call in
	/// Awake.
	/// </summary>
	private void OnEnable() {
		Ignore();
	}

	private void OnDestroy() {
		if (syncIgnoreOnSceneSwitch) {
			SwitchWork.onSceneSwitched -= OnSceneSwitched;
		}
	}

	private void OnSceneSwitched() {
		if (syncIgnoreOnSceneSwitch) {
			Ignore();
		}
	}
	
	void ColliderCheck() {
		if (colliders == null || colliders.Length == 0) {
			colliders = GetComponentsInChildren<Collider2D>(true);
		}

		if (ignorePlayer && GameInfo.player != null) {
			if (playerColliders == null || playerColliders.Length == 0) {
				playerColliders = GameInfo.player.GetComponentsInChildren<Collider2D>(true);
			}
		}

		if (ignoreSanta && Santa.instance != null) {
			if (santaColliders == null || santaColliders.Length == 0) {
				santaColliders = Santa.instance.GetComponentsInChildren<Collider2D>(true);
			}
		}

		if (ignoreDoggie && Dog.instance != null) {
			if (doggieColliders == null || doggieColliders.Length == 0) {
				doggieColliders = Dog.instance.GetComponentsInChildren<Collider2D>(true);
			}
		}
		
		if (ignoreSiblings && transform.parent != null) {
			if (siblingColliders == null || siblingColliders.Length == 0) {
				// The parent's children include this object, so with siblings on, its own
				// colliders also stop colliding with each other.
				siblingColliders = transform.parent.GetComponentsInChildren<Collider2D>(true);
			}
		}
		
		// Built only while the list is empty, so later changes to ignoreTheseAndKids are not read.
		if (extraColliders.NullOrEmpty()) {
			foreach (var item in ignoreTheseAndKids) {
				if (item != null) {
					foreach (var col in item.GetComponentsInChildren<Collider2D>(true)) {
						if (col != null && !extraColliders.Contains(col)) {
							extraColliders.Add(col);
						}
					}
				}
			}
		}
	}

	void UpdateIgnoreCheck() {
		if (ignoreSanta && Santa.instance != null) {
			// Acts only on the inactive-to-active change, not on every poll.
			if (!santaPrevActive && santaActive) {
				IgnoreSanta();
			}

			santaPrevActive = santaActive;
		}
		
		if (ignoreDoggie && Dog.instance != null) {
			if (!doggiePrevActive && doggieActive) {
				IgnoreDoggie();
			}

			doggiePrevActive = doggieActive;
		}
	}

	void IgnorePlayer() {
		ColliderCheck();
		if(playerColliders == null || playerColliders.Length == 0 ) return;
		foreach (var playerCollider in playerColliders) {
			// Each non-trigger pair gets one call; for example, 3 player colliders and 2 own
			// colliders make 6 calls.
			if(playerCollider == null || playerCollider.isTrigger ) continue;
			foreach (var c in colliders) {
				if(c == null || c.isTrigger ) continue;
				Physics2D.IgnoreCollision(playerCollider, c, true);
			}
		}
	}

	void IgnoreSanta() {
		ColliderCheck();
		if(santaColliders == null || santaColliders.Length == 0 ) return;
		foreach (var santaCollider in santaColliders) {
			if(santaCollider == null || santaCollider.isTrigger ) continue;
			foreach (var c in colliders) {
				if(c == null || c.isTrigger ) continue;
				Physics2D.IgnoreCollision(santaCollider, c, true);
			}
		}
	}

	void IgnoreDoggie() {
		ColliderCheck();
		if(doggieColliders == null || doggieColliders.Length == 0 ) return;
		foreach (var doggieCollider in doggieColliders) {
			if(doggieCollider == null || doggieCollider.isTrigger ) continue;
			foreach (var c in colliders) {
				if(c == null || c.isTrigger ) continue;
				Physics2D.IgnoreCollision(doggieCollider, c, true);
			}
		}
	}

	void IgnoreSiblings() {
		ColliderCheck();
		if(siblingColliders == null || siblingColliders.Length == 0 ) return;
		foreach (var siblingCollider in siblingColliders) {
			if(siblingCollider == null || siblingCollider.isTrigger ) continue;
			foreach (var c in colliders) {
				if(c == null || c.isTrigger ) continue;
				Physics2D.IgnoreCollision(siblingCollider, c, true);
			}
		}
	}

	void IgnoreExtras() {
		ColliderCheck();
		if (!ignoreTheseToo.NullOrEmpty()) {
			foreach (var item in ignoreTheseToo) {
				if(item == null || item.isTrigger ) continue;
				foreach (var c in colliders) {
					if(c == null || c.isTrigger ) continue;
					Physics2D.IgnoreCollision(item, c, true);
				}
			}
		}

		if (extraColliders != null && extraColliders.Count > 0) {
			foreach (var item in extraColliders) {
				if(item == null || item.isTrigger ) continue;
				foreach (var c in colliders) {
					if(c == null || c.isTrigger ) continue;
					Physics2D.IgnoreCollision(item, c, true);
				}
			}
		}
	}

	/// <summary>
	/// The extra lists are always applied; the other groups only when their option is on.
	/// </summary>
	void Ignore() {
		if (ignorePlayer) {
			IgnorePlayer();
		}
		if (ignoreSanta) {
			IgnoreSanta();
		}
		if (ignoreDoggie) {
			IgnoreDoggie();
		}
		if (ignoreSiblings) {
			IgnoreSiblings();
		}
		IgnoreExtras();
	}
}
