using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// Sets timescale to a value (normally back to normal)
/// </summary>
public class OnLoadSetTimescale : MonoBehaviour {

    private void Awake() {
        // Time scale survives scene loads, and video playback leaves it at 0.
        Time.timeScale = 1f;
    }
}
