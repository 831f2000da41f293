/// <summary>
/// Declares ColourType with five members and Size with three.
/// </summary>
public enum ColourType
{
    Health, Attack, Food, Energy, Ability,
}
public enum Size
{
    Small, Medium, Large,
}
