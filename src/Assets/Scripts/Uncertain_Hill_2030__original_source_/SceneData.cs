/*
 * Holds what to apply for a scene: a target tag, the player's position and size, the camera's
 * position and size, and audio tracks.
 */
using UnityEngine;

[System.Serializable]
public class SceneData
{
    public SceneData(string targetTag, Vector2 playerPosition, float playerSize, Vector2 cameraPosition, float cameraSize, AudioClip[] audioTracks) { this.targetTag = targetTag; this.playerPosition = playerPosition; this.playerSize = playerSize; this.cameraPosition = cameraPosition; this.cameraSize = cameraSize; this.audioTracks = audioTracks; }
    /// <summary>
    /// Copies field by field. audioTracks is an array reference, so the copy shares the same array
    /// as data.
    /// </summary>
    public SceneData(SceneData data) { targetTag = data.targetTag; playerPosition = data.playerPosition; playerSize = data.playerSize; cameraPosition = data.cameraPosition; cameraSize = data.cameraSize; audioTracks = data.audioTracks; }
    public SceneData() { }

    public string targetTag = "Player";
    public Vector2 playerPosition = new Vector2(0, 0);
    public float playerSize = 2.5f;
    public Vector2 cameraPosition = new Vector2(0, 0);
    public float cameraSize = 10f;
    /// <summary>
    /// Defaults to five empty slots.
    /// </summary>
    public AudioClip[] audioTracks = new AudioClip[5];
}
