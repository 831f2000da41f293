/// <summary>
/// Serializable snapshot of health and respawn timers, keyed by guid. SyncData writes these three
/// values back onto a Creature and leaves its guid untouched.
/// </summary>
[System.Serializable]
public class CreatureSaveData
{
    public int health;
    public float currentRespawnTime;
    public float neededRespawnTime;
    public string guid;

    public CreatureSaveData(int health, float currentRespawnTime, float neededRespawnTime, string guid)
    {
        this.health = health;
        this.currentRespawnTime = currentRespawnTime;
        this.neededRespawnTime = neededRespawnTime;
        this.guid = guid;
    }

    public void SyncData(Creature data)
    {
        data.health = health;
        data.currentRespawnTime = currentRespawnTime;
        data.neededRespawnTime = neededRespawnTime;
    }
}
