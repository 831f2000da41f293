/// <summary>
/// Two members, Water at 0 and Lava at 1.
/// </summary>
public enum SplashType
{
    Water, Lava
}
