/*
 * Prop registered as a damageable entity. A hit that lands while the player is attacking plays a
 * random hit clip and may release one hanging GiveItemNew child by giving it gravity. A 0.4 second
 * cooldown limits it to one reaction per window.
 */
using System.Collections.Generic;
using VelsaVel.EasyEntities;
using UnityEngine;

public class ItemTree : MonoBehaviour, IDamageableEntity
{
	protected void Awake()
	{
		// Passing true also collects inactive children; DropItem later skips any that are
		// inactive.
		GetComponentsInChildren(true, items);
		
		audioSource = GetComponent<AudioSource>();
		
		Register(this);
	}

	protected void OnDestroy()
	{
		Deregister(this);
	}

	protected void DropItem()
	{
		foreach (GiveItemNew item in items)
		{
			// Items already falling have gravityScale 1, so this picks the first active item still
			// held and stops after that one.
			if (item != null && item.Rigidbody.gravityScale != 1f && item.gameObject.activeSelf)
			{
				item.Rigidbody.gravityScale = 1;
				break;
			}
		}
	}

	protected void PlayAudio()
	{
		audioSource.clip = hitClips.GetRandomItem();
		audioSource.Play();
	}

	protected void CoolDown()
	{
		attackCooledDown = true;
	}

	
	public GameObject GetGameObject()
	{
		return this.gameObject;
	}

	public EntityNameID GetEntityNameID()
	{
		return this.entityNameID;
	}

	public bool IsCombustible()
	{
		return this.isCombustible;
	}

	public float GetCurrentHealth()
	{
		// Health is a constant 100, so damage never lowers it.
		return 100f;
	}

	public float GetMaxHealth()
	{
		return 100f;
	}

	public void TakeDamage(float value, DamageType type)
	{
		if (PlayerAttack.IsAttacking && attackCooledDown)
		{
			attackCooledDown = false;
			Invoke(nameof(CoolDown), 0.4f);
			PlayAudio();

			if (ExtraFunctions.RandomValue(5, 7))
				DropItem();
		}
	}
	
	public void Register(IDamageableEntity entity)
	{
		DamagableEntitiesManager.Register(entity);
	}

	public void Deregister(IDamageableEntity entity)
	{
		DamagableEntitiesManager.Deregister(entity);
	}


	[SerializeField] protected EntityNameID entityNameID = EntityNameID.NULL;
	[Space(6)]
	[SerializeField] protected bool isCombustible;

	protected List<GiveItemNew> items = new List<GiveItemNew>();

	protected bool attackCooledDown = true;

	[Space(6)]
	public AudioClip[] hitClips;
	protected AudioSource audioSource;
}
