/*
 * Serializable pairing of a clip with its volume, defaulting to no clip at 0.7.
 */
using UnityEngine;

[System.Serializable]
public class AudioClipData
{
    public AudioClip clip;
    public float volume;

    public AudioClipData()
    {
        clip = null;
        volume = 0.7f;
    }
    public AudioClipData(AudioClip clip, float volume)
    {
        this.clip = clip;
        this.volume = volume;
    }
}
