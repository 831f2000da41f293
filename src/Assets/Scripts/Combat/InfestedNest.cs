/*
 * Damage handling for a creature whose incoming amount is always replaced; every hit and its death
 * spawn prefabs through a sibling InstantiatePrefabs component, which is fetched once and cached.
 */
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;
using UnityEngine;

public class InfestedNest : BaseCreature
{
	private InstantiatePrefabs spawner;

	public override void TakeDamage(int amount, DamageType type)
	{
		// The requested amount is discarded: a hit deals 999 while the SlimersBlade item is active
		// and 0 otherwise.
		amount = ((!PlayerItemsManager.IsItemActive(ItemNameID.SlimersBlade)) ? 0 : 999);
		SpawnFlies();
		base.TakeDamage(amount, type);
	}

	protected override void Die(DamageType damageType = DamageType.Default)
	{
		// The loop bound is redrawn from CRandom.Range on every pass.
		for (int i = 0; i < CRandom.Range(2, 5); i++)
		{
			SpawnFlies();
		}
		base.Die(damageType);
	}

	private void SpawnFlies()
	{
		spawner = ((spawner == null) ? GetComponent<InstantiatePrefabs>() : spawner);
		spawner.InstantiatePrefabsWork();
	}
}
