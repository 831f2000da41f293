using VelsaVel.EasyDialogue;
using VelsaVel.EasyInventory;

// Development shortcuts for the console (DevelopmentConsole): finish quests, open up the map.
public static class EditorHacks
{
    /// <summary> Completes every quest that is active now. </summary>
    public static void TryAutoCompleteAllActiveQuests()
    {
        foreach (IQuestDetails quest in QuestsManager.GetActiveQuests())
        {
            if (quest != null && !quest.IsCompleted())
                quest.AutoComplete();
        }
    }

    /// <summary> Unlocks every location of the world map, and gives the map if the player has none. </summary>
    public static void UnlockMapLocationsAndAddMap()
    {
        if (!PlayerInventory.Contains(ItemNameID.Map))
            PlayerInventory.Add((int)ItemNameID.Map, 1);

        WorldMap.UnlockAllLocations();
    }
}
