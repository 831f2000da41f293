/// <summary>
/// Static class that only nests an AudioType enum, Music through Movie.
/// </summary>
public static class AudioInformation
{
    public enum AudioType
    {
        Music,
        Ambient,
        Mob,
        GUI,
        Other,
        Movie
    }
}
