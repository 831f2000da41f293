/*
 * A damageable tree that stays registered with DamagableEntitiesManager for its lifetime. It
 * reacts to any damage with an impact sound and a chance to release one of its child rigidbodies.
 * Health is reported as a constant 100, and TakeDamage ignores the amount and type, so damage only
 * triggers the impact. Releasing picks the first eligible body in array order and turns it into a
 * dynamic body with a gravity scale of 1.
 */
using UnityEngine;
using VelsaVel.Utilities;
using VelsaVel.EasyEntities;
using VelsaVel.EasyAudio;

public class ObjectTree : MonoBehaviour, IDamageableEntity
{
	[SerializeField] protected EntityNameID entityNameID = EntityNameID.NULL;

	[Space(8)]
	[SerializeField] protected float impactAudioClipsVolume = 0.8f;
	[SerializeField] protected AudioClip[] impactAudioClips;

	[Space(8)]
	[SerializeField] protected bool isCombustible;

	[SerializeField] protected bool autoFindRigidbodies = true;
	[SerializeField] protected Rigidbody2D[] rigidbodies;

	protected void Awake()
	{
		// Includes inactive children; TryDropItem later skips bodies that are inactive in the
		// hierarchy.
		if (autoFindRigidbodies)
			rigidbodies = GetComponentsInChildren<Rigidbody2D>(true);

		Register(this);
	}

	protected void OnDestroy()
	{
		Deregister(this);
	}

	protected void DoImpact()
	{
		EasyAudioCore.PlayClip(impactAudioClips.RandomItem(), impactAudioClipsVolume, VelsaVel.EasyAudio.AudioType.Default, transform: transform);

		// Each impact drops at most one item, gated by ExtraFunctions.RandomValue.
		if (ExtraFunctions.RandomValue(5, 7))
		{
			DropItem();
		}
	}



	protected void DropItem()
	{
		if (!rigidbodies.IsNullOrEmpty())
		{
			for (int i = 0; i < rigidbodies.Length; i++)
			{
				if (TryDropItem(rigidbodies[i]))
				{
					return;
				}
			}
		}
	}

	protected bool TryDropItem(Rigidbody2D item)
	{
		// A body with gravity scale 1 that is not static is treated as already falling; such
		// bodies, null ones and inactive ones are skipped, so the next body in the array is tried.
		if (item == null || !item.gameObject.activeInHierarchy || (item.gravityScale == 1f && item.bodyType != RigidbodyType2D.Static))
			return false;

		item.bodyType = RigidbodyType2D.Dynamic;
		item.gravityScale = 1f;
		return true;
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	public EntityNameID GetEntityNameID()
	{
		return entityNameID;
	}

	public bool IsCombustible()
	{
		return isCombustible;
	}

	public float GetCurrentHealth()
	{
		return 100f;
	}

	public float GetMaxHealth()
	{
		return 100f;
	}

	public void TakeDamage(float value, DamageType type)
	{
		DoImpact();
	}

	public void Register(IDamageableEntity entity)
	{
		DamagableEntitiesManager.Register(this);
	}

	public void Deregister(IDamageableEntity entity)
	{
		DamagableEntitiesManager.Deregister(this);
	}
}
