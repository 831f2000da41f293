/*
 * Lists item categories and behaviour tags with fixed numbers, so that stored numbers keep their
 * meaning when members are reordered or added.
 */
namespace VelsaVel.EasyInventory
{
	public enum ItemType
    {
        /// <summary>
        /// Numbering starts at 1 and runs without gaps to 23, so default(ItemType), which is 0,
        /// matches no named member.
        /// </summary>
        Head = 1,
        Face = 2,
        Body = 3,
        Tool = 4,
        Weapon = 5,
        Projectile = 6,
        Consumable = 7,
        Bakeable = 8,
        StackableRestricted = 9,
        Drink = 10,
        Fruit = 11,
        Meat = 12,
        Pastry = 13,
        Gooey = 14,
        Vegetable = 15,
		Pill = 16,
		Medical = 17,
        Extinguishable = 18,
        DontDiscardOnDeath = 19,
        TransformToLinkedOnUse = 20,
        UtilityWeapon = 21,
        Millable = 22,
        ApplyValuesWhileInInventory = 23
    }
}
