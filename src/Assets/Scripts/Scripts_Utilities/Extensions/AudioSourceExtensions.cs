/*
 * Reads a loudness figure from playing audio sources and assigns one clip to many sources at once.
 */
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class AudioSourceExtensions
    {
        /// <summary>
        /// Sums the per-source levels rather than averaging them: two sources at 0.2 and 0.3 give
        /// 0.5. A null or empty array gives 0.
        /// </summary>
        public static float GetCurrentVolumeLevel(this AudioSource[] sources, int samples = 1024)
        {
            if (!sources.IsNullOrEmpty())
            {
                float result = 0;
                foreach(AudioSource source in sources)
                {
                    result += source.GetCurrentVolumeLevel(samples);
                }
                return result;
            }
            return 0;
        }
        /// <summary>
        /// Samples the clip from the source's current playback position; a null source or clip
        /// gives 0.
        /// </summary>
        public static float GetCurrentVolumeLevel(this AudioSource source, int samples = 1024)
        {
            if (source != null && source.clip != null)
            {
                return source.clip.GetVolumeLevelAtTime(source.timeSamples, samples);
            }
            return 0;
        }
        public static void SetAllClips(this AudioSource[] audioSources, AudioClip value, bool play = true)
        {
            if (!audioSources.IsNullOrEmpty())
            {
                foreach (AudioSource source in audioSources)
                {
                    if (source != null)
                    {
                        source.clip = value;
                        if (play)
                        {
                            // Stopping first makes each source restart the new clip from the
                            // beginning even if it was already playing.
                            source.Stop();
                            source.Play();
                        }
                    }
                }
            }
        }
    }
}
