/// <summary>
/// Named by <c>using static</c> in the florps and rokzins managers, which use nothing from it yet.
/// </summary>
public static class GameManagerDim
{
}
