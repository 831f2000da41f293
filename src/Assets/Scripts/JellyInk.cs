/*
 * Ink projectile launched with a random velocity in Awake and turned each frame to face its
 * direction of travel. Touching the player deals attackDamage. Touching the player or anything on
 * layer 31, or taking any damage at all, bursts it into randomly chosen ink bits flung with random
 * forces, after which it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using VelsaVel.EasyEntities;

public class JellyInk : MonoBehaviour, IDamageableEntity
{
	protected void Awake()
	{
		rigidbody2d = GetComponent<Rigidbody2D>();
		rigidbody2d.velocity = new Vector2(CRandom.RangeS(-20, 20), CRandom.RangeS(-10, 8));
		Register(this);
	}

	protected void OnDestroy()
	{
		Deregister(this);
	}

	protected void Update()
	{
		Vector2 velocity = rigidbody2d.velocity;

		// A zero velocity has no direction, so the last rotation is kept.
		if (velocity != Vector2.zero)
		{
			// For example, velocity (0, 5) gives an Atan2 angle of 90 degrees, so the object
			// points straight up.
			float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		}
	}

	protected void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == GameInfo.player)
		{
			GameInfo.playerScript.TakeDamage(attackDamage, false);
			Hit();
		}
		else if (other.gameObject.layer == 31)
		{
			Hit();
		}
	}

	protected void Hit()
	{
		// The loop bound is drawn again on every pass, so the number of bits comes from successive
		// CRandom.RangeS results.
		for (int i = 0; i < CRandom.RangeS(2, 5); i++)
		{
			GameObject inkBit;
			inkBit = (GameObject)Extras.InstantiateObject(inkBitPrefabs.RandomItem(), transform.position, Quaternion.identity, true);
			inkBit.GetComponent<Rigidbody2D>().AddForce(new Vector2(CRandom.RangeS(-600, 600), CRandom.RangeS(150, 400)));
		}
		Destroy(this.gameObject);
	}

	
	
	public GameObject GetGameObject()
	{
		return this.gameObject;
	}

	public EntityNameID GetEntityNameID()
	{
		return EntityNameID.NULL;
	}

	public bool IsCombustible()
	{
		return false;
	}

	public float GetCurrentHealth()
	{
		return 5f;
	}

	public float GetMaxHealth()
	{
		return 5f;
	}

	public void TakeDamage(float value, DamageType type)
	{
		Hit();
	}

	public void Register(IDamageableEntity entity)
	{
		DamagableEntitiesManager.Register(entity);
	}

	public void Deregister(IDamageableEntity entity)
	{
		DamagableEntitiesManager.Deregister(entity);
	}


	private Rigidbody2D rigidbody2d;
	
	public int attackDamage = 20;

	public List<GameObject> inkBitPrefabs = new List<GameObject>();
}
