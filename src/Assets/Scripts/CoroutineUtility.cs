using System.Collections;
using UnityEngine;

public static class CoroutineUtility
{
    /// <summary>
    /// Waits for seconds of real time, not affected by the time scale.
    /// </summary>
    public static IEnumerator WaitForRealSecondsMovie(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
