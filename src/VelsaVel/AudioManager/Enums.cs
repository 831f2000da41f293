/*
 * Declares VelsaVel.EasyAudio.AudioType, six categories, apart from AudioInformation.AudioType.
 */
namespace VelsaVel.EasyAudio
{
    [System.Serializable]
    public enum AudioType
    {
        Default,
        Ambient,
        Music,
        Creature,
        UserInterface,
        CinematicAndVoiceOver
    }
}
