using System; // Needed for the [Serializable] attribute.
using UnityEngine; // Needed for Vector2.

/// <summary>
/// Holds saved information on a creature.
/// </summary>
[Serializable]
public class BaseCreatureData
{
    public string guid;
    public QSVector2 position;
    public float health;

    public float currentRequiredRespawnTime, currentRespawnProgressTime;

    /// <summary>
    /// The Vector2 is converted to a QSVector2 here, and since Vector2 is a struct, later changes
    /// to the caller's value never reach the saved data.
    /// </summary>
    public BaseCreatureData(string guid, Vector2 position, float health, float currentRequiredRespawnTime, float currentRespawnProgressTime)
    {
        this.guid = guid;
        this.position = new QSVector2(position);
        this.health = health;

        this.currentRequiredRespawnTime = currentRequiredRespawnTime;
        this.currentRespawnProgressTime = currentRespawnProgressTime;
    }
}
