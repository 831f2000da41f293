using VelsaVel.EasyInventory;

/// <summary>
/// Item ids the NPCs trade, from <see cref="ItemNameID"/>.
/// </summary>
public static class InventoryItem
{
    public const int Honey = (int)ItemNameID.Honey;
    public const int PlantFiber = (int)ItemNameID.PlantFiber;
    public const int Cloth = (int)ItemNameID.Cloth;
}
