/*
 * Deals damage to IDamageableEntity components that enter this object's 2D trigger, with the
 * amount taken from an item's attack value or from a fixed number. In single-use mode every valid
 * entity in a trigger event is hit once, and then this component removes itself. Otherwise each
 * entity gets an EntityInstance whose MEC coroutine calls OnGiveDamageToEntity at a set interval
 * until the entity leaves the trigger. The `activeEntityInstances` list keeps one instance per
 * entity and is the only place those loops are tracked.
 */
using System.Collections.Generic;
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using UnityEngine;
using System;
using MEC;

public class DamageEntity : MonoBehaviour
{
	[Space(10f), SerializeField, Tooltip("Use colliders to determine when able to damage?")] protected bool useColliderTrigger = true;

	[SerializeField] protected bool affectPlayer;
	[SerializeField] protected bool affectEntities = true;

	[Space(4f), SerializeField] protected bool isFire, isPoison;

	[Space(10f), SerializeField, Tooltip("Should the damage value come from an item? Or should it be a specific amount?")] protected bool useItemDamage;
	[SerializeField] protected ItemNameID itemNameID;
	[SerializeField] protected int rawDamageAmount;

	[Space(4f), SerializeField] protected DamageType damageType;

	[Space(6f), SerializeField, Tooltip("Does this damage once and stop or can it repeatedly damage?")] protected bool singleUse = true;
	[SerializeField, Tooltip("How often can damage be dealt if happening continuously?")] protected float damageFrequency = 1;

	protected List<EntityInstance> activeEntityInstances = new();

	/// <summary>
	/// The item's float attack value is cast to int and truncated, so 7.9 becomes 7.
	/// </summary>
	internal int DamageValue
	{
		get
		{
			if (useItemDamage)
				return (int)ItemDatabase.GetItem((int)itemNameID).GetValue(ItemValueType.AttackDamage);

			return rawDamageAmount;
		}
	}

	/// <summary>
	/// One repeating damage loop for one entity. Its == and != compare the stored entity with
	/// Equals, which lets the list be searched by entity.
	/// </summary>
	[Serializable]
	protected class EntityInstance
	{
		protected IDamageableEntity entity;
		protected CoroutineHandle handle;

		public EntityInstance(GameObject instance, IDamageableEntity entity, float frequency, Action<IDamageableEntity> onDamageCallback)
		{
			this.entity = entity;

			StartUpdate(instance, frequency, onDamageCallback);
		}

		protected void StartUpdate(GameObject instance, float frequency, Action<IDamageableEntity> onDamageCallback)
		{
			// The coroutine is bound to the owning GameObject in MEC, so it ends when that object
			// is destroyed even if Stop is never called.
			handle = Timing.RunCoroutine(Update(frequency, onDamageCallback), Segment.Update, instance);
		}
		protected void StopUpdate()
		{
			Timing.KillCoroutines(handle);
		}

		protected IEnumerator<float> Update(float frequency, Action<IDamageableEntity> onDamageCallback)
		{
			while (true)
			{
				// Damage is dealt at once on entry, then once every `frequency` seconds.
				onDamageCallback(entity);
				yield return Timing.WaitForSeconds(frequency);
			}
		}

		public void Stop()
		{
			StopUpdate();
		}

		public static bool operator ==(EntityInstance x, IDamageableEntity y)
		{
			return x.entity.Equals(y);
		}
		public static bool operator !=(EntityInstance x, IDamageableEntity y)
		{
			return !x.entity.Equals(y);
		}
	}

	protected virtual void OnTriggerEnter2D(Collider2D other)
	{
		var entities = new List<IDamageableEntity>();
		// Every IDamageableEntity component on the other object is collected, so one collider can
		// yield several targets.
		other.gameObject.GetComponents(entities);

		if (!entities.IsNullOrEmpty())
			OnTriggerEnterEntities(entities);
	}

	protected void OnTriggerEnterEntities(List<IDamageableEntity> entities)
	{
		AddActiveEntities(entities.ToArray());
	}

	protected virtual void OnTriggerExit2D(Collider2D other)
	{
		var entities = new List<IDamageableEntity>();
		other.gameObject.GetComponents(entities);

		if (!entities.IsNullOrEmpty())
			OnTriggerExitEntities(entities);
	}

	protected void OnTriggerExitEntities(List<IDamageableEntity> entities)
	{
		RemoveActiveEntities(entities.ToArray());

	}


	/// <summary>
	/// Filters in this order: the player is blocked unless `affectPlayer` is set, non-players are
	/// blocked unless `affectEntities` is set, and fire skips non-combustible targets. Invalid
	/// entities always fail.
	/// </summary>
	protected virtual bool IsEntityValid(IDamageableEntity entity)
	{
		if (entity.IsValid())
		{
			if (!affectPlayer && entity.GetGameObject() == Player.GameObject)
				return false;

			if (!affectEntities && entity.GetGameObject() != Player.GameObject)
				return false;

			if (isFire && !entity.IsCombustible())
				return false;
		}

		return entity.IsValid();
	}

	internal void AddActiveEntities(params IDamageableEntity[] entities)
	{
		bool damagedAny = false;
		foreach (IDamageableEntity entity in entities)
		{
			if (IsEntityValid(entity))
			{
				if (singleUse)
				{
					OnGiveDamageToEntity(entity);
					damagedAny = true;
				}
				else
				{
					// The duplicate check stops a second trigger entry from starting a second loop
					// for the same entity.
					bool canAdd = true;
					foreach (EntityInstance instance in activeEntityInstances)
						if (instance != null && instance == entity)
						{
							canAdd = false;
							break;
						}

					if (canAdd)
						activeEntityInstances.Add(new EntityInstance(gameObject, entity, damageFrequency, OnGiveDamageToEntity));
				}
			}
		}

		// Only this component is destroyed, not its GameObject, and only when at least one entity
		// was actually damaged.
		if (singleUse && damagedAny)
			Destroy(this);
	}
	internal void RemoveActiveEntities(params IDamageableEntity[] entities)
	{
		// Scans from the end so that RemoveAt keeps the remaining indices valid. The return ends
		// the whole method after the first removal, so later entities in the array are not
		// examined.
		if (!singleUse)
			foreach (IDamageableEntity entity in entities)
				if (entity != null)
					for (int i = activeEntityInstances.Count - 1; i >= 0; --i)
						if (activeEntityInstances[i] != null && activeEntityInstances[i] == entity)
						{
							activeEntityInstances[i].Stop();
							activeEntityInstances.RemoveAt(i);
							return;
						}
	}



	protected virtual void OnGiveDamageToEntity(IDamageableEntity entity)
	{
		entity.TakeDamage(DamageValue, damageType);
	}
}
