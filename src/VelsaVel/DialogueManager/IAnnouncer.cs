/*
 * Declares dialogue types in VelsaVel.EasyDialogue: the Announcer enum naming who speaks, the
 * IQuestDetails contract through which a quest reports its state and supplies display text and
 * icons, and a Region enum separate from the global one.
 */
using UnityEngine;

namespace VelsaVel.EasyDialogue
{
    public enum Announcer
    {
        /// <summary>
        /// NULL is -1, so members count up from Tree at 0 and default(Announcer) is Tree, not NULL.
        /// </summary>
        NULL = -1,
        Tree,
        Pirate,
        Mclean,
        ConstructionWorker1,
        FlorpGeneral,
        ElfrankoSon,
        BerryGuy,
        PinkHat,
        JungleShopOwner,
        BridgeBuilder,
        ConstructionWorker2,
        VillageShopOwner,
        MountainShopOwner,
        FishingShopOwner,
        HawaiianShopOwner,
        Grandpa,
        Butcher,
        WheelMan,
        CornFarmer,
        ArmyGuy1,
        /// <summary>
        /// Fisher1 is 20 here but 28 in Speaker; integer values match Speaker only from Tree
        /// through ArmyGuy1.
        /// </summary>
        Fisher1,
        Indian,
        ElfrankoChef,
        Miner,
        MountainVillageFarmer,
        IceCaveMan,
        Weaver,
        ChineseShopOwner,
        Viking,
        Florp,
        OldMan,
        Hobo,
        Ranger,
        FleaMarketOwner,
        RokzinGuard,
        RokzinShop,
        ShroomMan,
        RokzinChief,
        Creep,
        PasscodeCowboy,
        Philosopher,
        Smoker,
        Musician,
        JungleViking,
        HatShop,
        MedicalShop,
        Lumberjack,
        GeneralShop,
        WinterViking,
        MentalCowboy,
        AngryCowboy,
        Army2,
        Army3,
        Adventurer,
        DarkHunter,
        Generic1,
        Generic2,
        Generic3,
        Generic4,
        Generic5,
        Generic6,
        Generic7,
        Generic8,
        Generic9,
        /// <summary>
        /// Generic10 to Generic12 have no counterpart here, so Sign1 follows Generic9 directly.
        /// </summary>
        Sign1,
        Sign2,
        Sign3,
        Sign4,
        Sign5,
        Sign6,
        Sign7,
        Sign8,
        /// <summary>
        /// The Hills members follow Sign8 and have no counterpart in Speaker.
        /// </summary>
        HillsSoldier,
        HillsTeacher,
        HillsGreeny,
        HillsHeels,
        HillsSpy,
        HillsBowChick,
        HillsMiner
    }

    public interface IQuestDetails
    {
        bool IsCurrentlyActive();

        bool IsCompleted();

        void Deactivate();

        string GetDescription();

        Sprite GetIcon();

        string GetValueDisplay();

        Sprite GetAnnouncerIcon();

        Sprite GetRegionIcon();


        /// <summary>
        /// Internal, so only code in the same assembly can call AutoComplete through this
        /// interface.
        /// </summary>
        internal void AutoComplete();
    }

    public enum Region 
    {
        /// <summary>
        /// Values differ from the global Region: IslandVillage is 1 here but -3 there, so integer
        /// casts between the two don't keep names; only Home is 0 in both.
        /// </summary>
        NULL = -1,
        Home, IslandVillage, Island, SunkenTemple, FishingVillage, 
        FarmingVillage, McleansOutpost, RokzinVillage, CrystalCaves,
        MountainVillage, FrostyMountain, SluggySwamp, JungleVillage,
        HillsVillage, HillsBeach
    };
}
