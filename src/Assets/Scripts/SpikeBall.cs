/*
 * Hazard that destroys itself with a smoke effect on contact: touching the player deals
 * attackDamage, a layer-31 object just triggers the burst, and any TakeDamage call through the
 * damageable interface does the same. It registers with DamagableEntitiesManager on Awake and
 * deregisters when destroyed.
 */
using UnityEngine;
using VelsaVel.EasyEntities;

public class SpikeBall : MonoBehaviour, IDamageableEntity
{
    public int attackDamage = 15;
    public GameObject smokePrefab;

	protected void Awake()
	{
        Register(this);
	}
	protected void OnDestroy()
	{
        Deregister(this);
    }

	protected void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject == GameInfo.player)
        {
            GameInfo.playerScript.TakeDamage(attackDamage, false);
            Hit();
        }
        else if(other.gameObject.layer == 31) // bullets is 31
        {
            Hit();
        }
    }

    protected void Hit()
    {
        Extras.InstantiateObject(smokePrefab, transform.position);
        Destroy(this.gameObject);
    }

	#region IDamageableEntity Interface
	public GameObject GetGameObject()
	{
		return gameObject;
	}
    public EntityNameID GetEntityNameID()
    {
        return EntityNameID.NULL;
    }
    public bool IsCombustible() => false;

    /// <summary>
    /// Health values are fixed; TakeDamage ignores both amount and type because it always calls
    /// Hit.
    /// </summary>
    public float GetCurrentHealth() => 5;
    public float GetMaxHealth() => 5;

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
    #endregion
}
