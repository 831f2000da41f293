using VelsaVel.Utilities;
using UnityEngine;

public class AudioSourceExtraInfo : MonoBehaviour
{
    private AudioSource source;

    /// <summary>
    /// The current loudness of this object's audio source.
    /// </summary>
    public float VolumeLevel
    {
        get
        {
            if (source == null)
            {
                source = GetComponent<AudioSource>();
            }

            return source.GetCurrentVolumeLevel();
        }
    }
}
