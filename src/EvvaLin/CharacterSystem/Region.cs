/// <summary>
/// Values are set by hand, from -4 to 11 with 2 unused; None is -100, outside that range.
/// </summary>
public enum Region
{
    None = -100,
    SunkenTemple = -4,
    IslandVillage = -3, 
    Island = -2, 
    FishingVillage = -1, 
    Home = 0, 
    FarmingVillage = 1,
    McleansOutpost = 3, 
    MountainVillage = 4, 
    HillsVillage = 5, 
    HillsBeach = 6, 
    RokzinVillage = 7, 
    Swamp = 8, 
    JungleVillage = 9, 
    CrystalCaves = 10,
    WinterMountain = 11
}
