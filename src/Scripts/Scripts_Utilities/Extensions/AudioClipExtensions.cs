/*
 * Measures loudness as the mean absolute sample value over a window starting at a given sample
 * position.
 */
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class AudioClipExtensions
    {
        /// <summary>
        /// One buffer shared by all calls and clips, reallocated only when the requested window
        /// size changes.
        /// </summary>
        private static float[] cachedSampleData;
        public static float GetVolumeLevelAtTime(this AudioClip clip, int timeSamplePosition, int samples = 1024)
        {
            float result = 0;
            float[] clipSampleData = GetCachedSampleData(samples);

            clip.GetData(clipSampleData, timeSamplePosition);
            foreach (float sample in clipSampleData)
            {
                result += Mathf.Abs(sample);
            }
            // Divides by the window size: samples 0.5, -0.5, 0.25, -0.25 give 1.5 / 4 = 0.375.
            result /= samples;
            return result;
        }
        private static float[] GetCachedSampleData(int samples)
        {
            if (cachedSampleData != null && cachedSampleData.Length == samples)
            {
                return cachedSampleData;
            }
            cachedSampleData = new float[samples];
            return cachedSampleData;
        }
    }
}
