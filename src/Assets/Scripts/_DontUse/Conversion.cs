/*
 * Converts live Creature objects into CreatureSaveData records, and hands creature state to the
 * saved records that match by guid.
 */
using System.Collections.Generic;
using UnityEngine;

public class Conversion : MonoBehaviour
{
    public static CreatureSaveData CreatureConversion(Creature data) 
    {
        if (data == null) 
        {
            return null;
        }
        // A guid of "NULL" marks a creature that is not saved, so null is returned. The list
        // overload still adds that null to its result.
        if (data.guid == "NULL") 
        {
            return null;
        }
        return new CreatureSaveData(data.health, data.currentRespawnTime, data.neededRespawnTime, data.guid);
    }
    public static List<CreatureSaveData> CreatureConversion(List<Creature> data) 
    {
        List<CreatureSaveData> cr = new List<CreatureSaveData>();
        foreach(Creature c in data) 
        {
            if(c != null) 
            {
                cr.Add(CreatureConversion(c));
            }
        }
        return cr;
    }

    public static void SyncCreatures(List<Creature> data, List<CreatureSaveData> savedData)
    {
        foreach(Creature c in data) 
        {
            if (c != null)
            {
                // Linear search: the first saved entry with the same guid receives the creature
                // through SyncData. Creatures with no match are skipped.
                foreach (CreatureSaveData csData in savedData)
                {
                    if (csData != null) 
                    {
                        if(c.guid == csData.guid) 
                        {
                            csData.SyncData(c);
                            break;
                        }
                    }
                }
            }
        }
    }
}
