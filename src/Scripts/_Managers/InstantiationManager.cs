public static class InstantiationManager
{
    public static void RegisterItemInstantiated(GiveItemNew item, BaseScene baseScene = null)
    {
        // Apply onto current scene (ideal)
        if (baseScene != null || BaseScene.activeScene != null) BaseScene.OnItemInstantiated(item);

        // Apply globally (failure!)
        else GameData.instance.RegisterInstantiatedItem(item);
    }
}
