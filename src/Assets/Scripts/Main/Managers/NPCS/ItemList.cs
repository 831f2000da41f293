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
    // The bridge builder's supplies are not named in the game's code: logs, plant fiber to bind them, nails.
    public const int BridgeSupply1 = (int)ItemNameID.Log;
    public const int BridgeSupply2 = (int)ItemNameID.PlantFiber;
    public const int BridgeSupply3 = (int)ItemNameID.BagOfNails;
}
