/// <summary>
/// Named by <c>using static</c> in the creature and prefab managers, which use nothing from it yet.
/// </summary>
public static class GeneralUpdateDim
{
}
