/// <summary>
/// Static passthrough to the loading screen's time since the scene fully loaded.
/// </summary>
public static class TimeManager
{
    public static float TimeSinceSceneFullyLoaded => LoadingScreen.TimeSinceSceneFullyLoaded;
}
