/*
 * Serializable elevator state keyed by guid. The constructor stores the Vector3 target as a
 * Vector3SaveData built from it.
 */
using UnityEngine;

[System.Serializable]
public class ElevatorSaveData
{
    public float speed;

    public bool moving;

    public string guid;

    public Vector3SaveData targetPosition;

    public ElevatorSaveData(float speed, bool moving, string guid, Vector3 targetPosition)
    {
        this.speed = speed;
        this.moving = moving;
        this.guid = guid;
        this.targetPosition = new Vector3SaveData(targetPosition);
    }
}
