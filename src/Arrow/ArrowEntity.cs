/*
 * Fires a 2D arrow projectile, sticks it into whatever it hits, and then either fades it out or
 * leaves it for the item system to hand out. Awake sets draw order and direction, then LateStart
 * applies the launch impulse. FixedUpdate keeps the sprite aligned with its velocity until a
 * trigger hit calls DoImpact. The impact coroutine turns physics off, parents the arrow to the
 * target, and may start a secondary coroutine that spawns a prefab inside the target. The
 * `impactHandle` and `secondaryAttackHandle` fields hold those two coroutines, and OnDestroy kills
 * both.
 */
using System.Collections.Generic;
using MEC;
using VelsaVel.EasyAudio;
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using UnityEngine;

public class ArrowEntity : MonoBehaviour
{
	[SerializeField] protected ItemNameID itemNameID = ItemNameID.StoneArrow;

	[Space(6f)] [SerializeField] protected float speed = 60f;

	[Space(6f)] [SerializeField] protected float impactClipsVolume = .6f;

	[Space(4f)] [SerializeField] protected DamageType damageType;
	[Space(6f)] [SerializeField] protected bool instantiatePrefabInsideEntityOnDamage = false;
	[SerializeField] protected GameObject instantiatePrefabOnDamagePrefab;
	[SerializeField] [Tooltip("Does the damagable entity have to be combustible for this prefab to instantiate?\nUsed for fire.")] protected bool instantiatePrefabInsideEntityOnDamageMustBeCombustible = false;

	[SerializeField] protected AudioClip[] impactClips;

	protected ItemDetails itemDetails;
	protected SpriteRenderer renderer;
	protected Rigidbody2D rigidbody;
	protected GiveItemNew giveItem;
	protected ParticleSystem particleSystem;
	protected Light[] lights;

	protected CoroutineHandle impactHandle, secondaryAttackHandle;

	/// <summary>
	/// Cached item record; it is fetched again when the cache is empty or no longer matches
	/// `itemNameID`, so changing the serialized ID takes effect on the next read.
	/// </summary>
	protected ItemDetails SafeItemDetails
	{
		get
		{
			// Only make a new reference if need be, since we will call this each frame
			if (itemDetails == null || itemDetails.NameID != itemNameID)
				itemDetails = ItemDatabase.GetItem((int)itemNameID);

			return itemDetails;
		}
	}


	/// <summary>
	/// Read again on every hit through SafeItemDetails, so OnTriggerEnter2D uses the same value
	/// both for the kill check and for the damage actually dealt.
	/// </summary>
	protected float DamageValue => SafeItemDetails.GetValue(ItemValueType.AttackDamage);

	protected bool HasSecondaryAttack => instantiatePrefabInsideEntityOnDamage;

	protected SpriteRenderer SafeRenderer
	{
		get
		{
			if (renderer == null)
				renderer = GetComponentInChildren<SpriteRenderer>();

			return renderer;
		}
	}

	protected Rigidbody2D SafeRigidbody
	{
		get
		{
			if (rigidbody == null)
				rigidbody = GetComponent<Rigidbody2D>();

			return rigidbody;
		}
	}

	protected GiveItemNew SafeGiveItem
	{
		get
		{
			if (giveItem == null)
				giveItem = GetComponent<GiveItemNew>();

			return giveItem;
		}
	}

	protected ParticleSystem SafeParticleSystem
	{
		get
		{
			if (particleSystem == null)
				particleSystem = GetComponentInChildren<ParticleSystem>();

			return particleSystem;
		}
	}

	/// <summary>
	/// The emission module is a struct handle in Unity, so the setter writes through a local copy,
	/// and that still changes the particle system.
	/// </summary>
	protected bool ParticlesEnabled
	{
		get
		{
			if (SafeParticleSystem != null)
				return SafeParticleSystem.emission.enabled;

			return false;
		}
		set
		{
			var emission = SafeParticleSystem.emission;
			emission.enabled = value;
		}
	}

	protected Light[] SafeLights
	{
		get
		{
			if (lights == null)
				lights = GetComponentsInChildren<Light>();

			return lights;
		}
	}

	protected bool LightsEnabled
	{
		// Reports only the first light's state, while the setter changes every non-null light.
		get => !SafeLights.IsNullOrEmpty() && SafeLights[0].enabled;
		set
		{
			if (SafeLights != null)
				foreach (Light light in SafeLights)
					if (light != null && light.enabled != value)
						light.enabled = value;
		}
	}

	protected bool PhysicsEnabled
	{
		get => SafeRigidbody.simulated;
		set => SafeRigidbody.simulated = value;
	}

	protected void Awake()
	{
		// Each arrow takes the next value of a shared static counter, so arrows fired later draw
		// above earlier ones.
		SafeRenderer.sortingOrder = PlayerAttack.currentProjectileOrder;
		PlayerAttack.currentProjectileOrder++;

		if (Player.GameObject.transform.localScale.x > 0) // If the player is facing right
			speed *= -1; // Now the arrow is going to travel to the right

		// Runs LateStart 0.01 seconds after Awake, so the item assignment, scale fix and launch
		// impulse happen after this frame's Awake.
		Invoke(nameof(LateStart), .01f);
	}

	protected void LateStart()
	{
		SafeGiveItem?.ChangeItem((int)itemNameID, false, false);

		// A negative x scale is flipped to positive; direction then comes only from the sign of
		// `speed` set in Awake.
		if (transform.localScale.x < 0)
			transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);

		Vector2 position = new(-0.4f, 0.004f);
		// One impulse at a local offset behind the centre, with a small upward component of 0.5
		// added to the signed horizontal speed.
		SafeRigidbody.AddForceAtPosition(new Vector2(speed, 0.5f), position, ForceMode2D.Impulse);
	}

	protected void OnDestroy()
	{
		Timing.KillCoroutines(impactHandle, secondaryAttackHandle);
	}


	protected void FixedUpdate()
	{
		FaceVelocity();
	}

	protected void FaceVelocity()
	{
		// Rotates to the velocity angle about Z; for example, velocity (1, 1) gives Atan2 = π/4,
		// which is 45 degrees. It stops once physics is off, so a stuck arrow keeps its last
		// angle.
		if (SafeRigidbody.IsMoving() && PhysicsEnabled)
			transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(SafeRigidbody.velocity.y, SafeRigidbody.velocity.x) * Mathf.Rad2Deg, Vector3.forward);
	}

	protected void OnTriggerEnter2D(Collider2D other)
	{
		if (PhysicsEnabled)
		{
			if (other.GetComponent<IDamageableEntity>() is IDamageableEntity damageableEntity)
			{
				// The arrow sticks only if the target survives. With health 10 and damage 10 the
				// result is 0, which is not > 0, so the hit is counted as a bow kill and the arrow
				// does not stick. The kill check runs before TakeDamage, so it sees the health the
				// target had before this hit.
				if (damageableEntity.GetCurrentHealth() - DamageValue > 0)
					DoImpact(damageableEntity.GetGameObject(), damageableEntity);
				else
					StatsAndAchievements.getInstance.bowKills++;

				damageableEntity.TakeDamage(DamageValue, damageType);
			}

			// World layer, DONT stick into entities
			if (other.gameObject.layer == 31)
				DoImpact(other.gameObject);
		}
	}

	protected void DoImpact(GameObject impactGameObject, IDamageableEntity damageableEntity = null)
	{
		// With SingletonBehavior.Abort, MEC does not start a new impact while one is still running
		// on `impactHandle`, so a second trigger cannot restart the stick sequence.
		impactHandle = Timing.RunCoroutineSingleton(ImpactWork(impactGameObject, damageableEntity), impactHandle, Segment.Update, SingletonBehavior.Abort);
	}

	protected IEnumerator<float> ImpactWork(GameObject impactGameObject, IDamageableEntity damageableEntity)
	{
		EasyAudioCore.PlayClip(impactClips.RandomItem(), impactClipsVolume, VelsaVel.EasyAudio.AudioType.Default, null, null, null, null, transform, null, null, 120f, 5f, 25f);

		// Physics is turned off before parenting, so the arrow follows the target's transform
		// instead of the simulation, and later triggers are ignored.
		PhysicsEnabled = false;
		transform.parent = impactGameObject.transform;

		yield return Timing.WaitForSeconds(CRandom.Range(1.5f, 3.5f));

		StartSecondaryAttack(damageableEntity);

		// Waits for the prefab spawning to finish, so the item swap in SecondaryAttackWork happens
		// before the fade-or-keep choice.
		if (secondaryAttackHandle.IsRunning) // Wait for this to finish before moving on
			yield return Timing.WaitUntilDone(secondaryAttackHandle);

		// Either destroy the arrow or let the item system handle this
		if (SafeGiveItem == null)
		{
			float timer = 0, time = 2;
			float alpha = SafeRenderer.color.a;
			// Alpha goes from its starting value to 0 over 2 seconds, with t = timer / time
			// running from 0 to 1 through SmoothStep, and the object is destroyed once the loop
			// ends.
			while (timer < time)
			{
				SafeRenderer.color = new Color(SafeRenderer.color.r, SafeRenderer.color.g, SafeRenderer.color.b, Mathf.Lerp(alpha, 0, uMath.SmoothStep(timer / time)));
				timer += Time.deltaTime;
				yield return Timing.WaitForOneFrame;
			}

			Destroy(gameObject);
		}
	}

	protected CoroutineHandle StartSecondaryAttack(IDamageableEntity damageableEntity)
	{
		// Starts only for a valid target, with an assigned prefab and the secondary-attack flag
		// set. In every other case the existing handle is returned unchanged.
		if (damageableEntity.IsValid() && instantiatePrefabOnDamagePrefab != null && HasSecondaryAttack)
			secondaryAttackHandle = Timing.RunCoroutineSingleton(SecondaryAttackWork(damageableEntity), secondaryAttackHandle, Segment.Update, SingletonBehavior.Abort);

		return secondaryAttackHandle;
	}

	protected IEnumerator<float> SecondaryAttackWork(IDamageableEntity damageableEntity)
	{
		// When the combustible flag is set, non-combustible targets get no prefabs and no item
		// swap.
		if (!instantiatePrefabInsideEntityOnDamageMustBeCombustible || damageableEntity.IsCombustible())
		{
			Collider2D entityCollider = damageableEntity.GetGameObject().GetComponentInChildren<Collider2D>();
			for (int i = 0; i < CRandom.Range(1, 4); i++)
			{
				GameObject instantiated = Extras.InstantiateObject(instantiatePrefabOnDamagePrefab) as GameObject;
				instantiated.transform.SetParent(damageableEntity.GetGameObject().transform, false);
				// Places each spawn at a random point inside the collider's bounds, scaled by 0.6.
				// When the target has no collider, the spawn goes at the parent's origin.
				instantiated.transform.localPosition = (entityCollider != null ? (Vector2)entityCollider.bounds.GetRandomPointInside() * .6f : Vector2.zero); // Control orientation
				yield return Timing.WaitForSeconds(CRandom.Range(1f, 4f));
			}

			ParticlesEnabled = false;
			LightsEnabled = false;

			// After the secondary attack, the pickup is changed to the first linked item and its
			// amount.
			if (!SafeItemDetails.Linked.IsNullOrEmpty())
			{
				SafeGiveItem.itemId = SafeItemDetails.Linked[0].ID;
				SafeGiveItem.itemAddAmount = SafeItemDetails.Linked[0].Value;
			}
		}
	}
}
