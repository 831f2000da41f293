/*
 * Declares the Speaker enum, with hand-set integer values in bands: named characters below 100,
 * generics from 500 and signs from 601.
 */
using UnityEngine;

public enum Speaker
{
    Tree = 0, Pirate = 1, Mclean = 2, ConstructionWorker1 = 3, FlorpGeneral = 4, ElfrankoSon = 5, BerryGuy = 6, PinkHat = 7,
    JungleShopOwner = 8, BridgeBuilder = 9, ConstructionWorker2 = 10, VillageShopOwner = 11, MountainShopOwner = 12,
    FishingShopOwner = 13, HawaiianShopOwner = 14, Grandpa = 15, Butcher = 16, WheelMan = 17, CornFarmer = 18,
    /// <summary>
    /// Values jump from 19 to 28 here, leaving 20 to 27 unused; Announcer gives Fisher1 the value
    /// 20, so integer casts between the two enums stop matching names from this point.
    /// </summary>
    ArmyGuy1 = 19, Fisher1 = 28, Indian = 29, ElfrankoChef = 30, Miner = 31, MountainVillageFarmer = 32,
    IceCaveMan = 33, Weaver = 34, ChineseShopOwner = 35, Viking = 36, Florp = 37, OldMan = 38, Hobo = 39, Ranger = 40,
    FleaMarketOwner = 41, RokzinGuard = 42, RokzinShop = 43, ShroomMan = 44, RokzinChief = 45, Creep = 46,
    /// <summary>
    /// Values 51 and 52 are unused; JungleViking is 53.
    /// </summary>
    PasscodeCowboy = 47, Philosopher = 48, Smoker = 49, Musician = 50, JungleViking = 53, HatShop = 54,
    MedicalShop = 55, Lumberjack = 56, GeneralShop = 57, WinterViking = 58, MentalCowboy = 59, AngryCowboy = 60,
    Army2 = 61, Army3 = 62, Adventurer = 63, DarkHunter = 64, Generic1 = 500, Generic2 = 501, Generic3 = 502, Generic4 = 503,
    Generic5 = 504, Generic6 = 505, Generic7 = 506, Generic8 = 507, Generic9 = 508, Generic10 = 509, Generic11 = 510,
    Generic12 = 511, Sign1 = 601, Sign2 = 602, Sign3 = 603, Sign4 = 604, Sign5 = 605, Sign6 = 606, Sign7 = 607, Sign8 = 608,
    /// <summary>
    /// Null is 99999999, not 0, so default(Speaker) is Tree.
    /// </summary>
    Null = 99999999
}
