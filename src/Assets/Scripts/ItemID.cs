/*
 * Int constants for selected ItemNameID values, for code that handles item ids as plain ints.
 */
using VelsaVel.EasyInventory;

/// <summary>
/// Item ids the NPCs ask for, from <see cref="ItemNameID"/>.
/// </summary>
public static class ItemID
{
    public const int Carrot = (int)ItemNameID.Carrot;
    /// <summary>
    /// Several names here differ from their enum member, e.g. Cookie and Fishers_Hat.
    /// </summary>
    public const int Cookie = (int)ItemNameID.GingerbreadFormonger;
    public const int Milk = (int)ItemNameID.Milk;
    public const int Green_Apple = (int)ItemNameID.GreenApple;
    public const int Berry = (int)ItemNameID.Berries;
    public const int Strawberry = (int)ItemNameID.Strawberry;
    public const int corn = (int)ItemNameID.Corn;
    public const int Fishers_Hat = (int)ItemNameID.AntiqueHat;
    public const int Sticky_Goo = (int)ItemNameID.Slime;
}
