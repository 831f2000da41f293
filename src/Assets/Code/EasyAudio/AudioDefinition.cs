using System;
using UnityEngine;

namespace VelsaVel.EasyAudio
{
    /// <summary>
    /// An audio clip with the settings to play it with <see cref="EasyAudioCore"/>.
    /// </summary>
    [Serializable]
    public class AudioDefinition
    {
        [SerializeField] private AudioClip clip;
        [SerializeField] private float volume = 0.8f;
        [SerializeField] private AudioType type = AudioType.Default;
        [SerializeField] private float pitch = 1f;

        public void Play()
        {
            if (clip != null)
                EasyAudioCore.PlayClip(clip, volume, type, pitch);
        }

        public void Play(Vector3 position)
        {
            if (clip != null)
                EasyAudioCore.PlayClip(clip, volume, type, pitch, position: position);
        }

        /// <summary>
        /// Plays looped under the tag, unless something under that tag is playing already.
        /// </summary>
        public void PlayLoop(string tag, Vector3 position)
        {
            if (clip != null && !EasyAudioCore.IsPlaying(tag))
                EasyAudioCore.PlayClip(clip, volume, type, pitch, loop: true, tag: tag, position: position);
        }
    }
}
