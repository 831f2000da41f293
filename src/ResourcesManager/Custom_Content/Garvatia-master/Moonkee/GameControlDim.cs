/// <summary>
/// Named by <c>using static</c> in <see cref="Moonkee"/>, which uses nothing from it yet.
/// </summary>
public static class GameControlDim
{
}
