/*
 * Lists the kinds of value an item can carry, each with a fixed number, so the order of
 * declaration does not change any value.
 */
namespace VelsaVel.EasyInventory
{
	public enum ItemValueType
	{
		/// <summary>
		/// Empty is 0 and so the default; every number from 0 to 21 is used exactly once, and
		/// members such as HealthRegeneration (9) are declared out of numeric order.
		/// </summary>
		Empty = 0,
		Health = 1,
		HealthRegeneration = 9,
		Food = 2,
		HungerDegeneration = 8,
		Energy = 3,
		EnergyRegeneration = 10,
		Price = 4,
		Worth = 5,
		AttackDamage = 6,
		Luck = 7,
		Defence = 11,
		Speed = 12,
		JumpHeight = 13,
		Experience = 14,
		Custom = 15,
		Light = 16,
		SpecialAbility = 17,
		ProcessingTime = 18,
		WarmthTime = 19,
		UseSpeed = 20,
		Vampirism = 21
	}
}
