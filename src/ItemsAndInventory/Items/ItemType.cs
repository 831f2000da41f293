/// <summary>
/// Explicit values interleave, so members cover 0 through 20, each once.
/// </summary>
public enum ItemType
{
    Null, Weapon, Quest = 4, Tool, Head, Body, Face, Random, Arrow, Cookable, 
    Smeltable, Lightable, MultiStackable,
    Fruit = 2, Drink = 3, Meat = 15, Pastry, Slimy, Vegtable, Pill, Medical
}
