using VelsaVel.EasyInventory;

/// <summary>
/// Item ids the NPC quests ask for, from <see cref="ItemNameID"/>.
/// </summary>
public static class ItemList
{
    public const int Carrot = (int)ItemNameID.Carrot;
    public const int RedHotPepper = (int)ItemNameID.RedPepper;
    public const int Galic = (int)ItemNameID.Garlic;
    public const int Onion = (int)ItemNameID.Onion;
    public const int Corn = (int)ItemNameID.Corn;
}
