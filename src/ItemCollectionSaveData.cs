/*
 * Serializable snapshot of the item unlock flags, written and read by ItemCollection.
 */
using UnityEngine;
using System;

[Serializable]
class ItemCollectionSaveData
{
    public bool[] itemCollectionUnlocked;
}
