/*
 * Holds one save's achievement progress as plain public fields with no logic: an array of
 * InGameAchievement entries, true or false flags for one-time events, and int tallies for counts
 * such as kills, purchases and items eaten. The Serializable attribute lets serializers that work
 * on public fields store and restore it, so the field names and types define the stored data.
 */
using System;

[Serializable]
internal class StatsAndAchievementsSaveData
{
    /// <summary>
    /// A newly constructed instance leaves this array null until one is assigned or deserialized.
    /// </summary>
    public InGameAchievement[] achievements;

    /// <summary>
    /// Bool flags start false on a new instance, so an unset flag reads as the event not having
    /// happened.
    /// </summary>
    public bool doneAllChefQuests;

    public bool bailedTheHobo;

    /// <summary>
    /// Int tallies start at zero, and this type enforces no range on them.
    /// </summary>
    public int burgersBought;

    public int currentCash;

    public int spidersKilled;

    public bool doneAllCoconutQuests;

    public bool gotBoarSkinHat;

    public bool gotMelon;

    public bool caughtBlueGweed;

    public bool killedGeneral;

    public bool caughtGreenGweed;

    public bool gotUmbeesToFight;

    public bool doneAllMcleanQuests;

    public bool killedPirate;

    public bool doneAllChefSonQuests;

    public int luckCoins;

    public bool usedCrowBar;

    public bool wentSailing;

    public int plumsEaten;

    public bool hasFullMinerGear;

    public bool crowLured;

    public bool killedMiniFlorpWithWoodenSword;

    public bool ateHoney;

    public bool beatGameWithGodApple;

    public bool foundPassCode;

    public bool hadButterflies;

    public int crabsKilled;

    /// <summary>
    /// expLevel and luckLevel are plain ints with no minimum or maximum kept by this class.
    /// </summary>
    public int expLevel;

    public bool gotCandy;

    public bool doneAllFloristQuests;

    public bool MadeJamForBoth;

    public int frogsCaught;

    public bool doneSpicketGlue;

    public bool dreamed;

    public bool caughtMagentaGweed;

    public bool builtBridge;

    public bool killedVeeZofooz;

    public int shroomsKilled;

    public int glowFruitsEaten;

    public bool stoleMoneyAsPirate;

    public int spicketsKilled;

    public bool madeDealWithFlorpGeneral;

    public bool caughtYellowGweed;

    public bool dressedUpInSpookyGear;

    public int bowKills;

    public int dailyPrizesWon;

    public int ticketsBought;

    public bool wonJackpot;

    public int mobsSetOnFire;

    public bool killedRockzinBoss;

    public bool defeatedQueenBee;

    public bool defeatedBigBadBlue;

    public bool enteredSunkenTemple;

    public bool capturedFlorpGeneral;

    public bool defeatedJellyBoss;

    public bool sepiaOn;

    public bool gotBloodyKnife;

    public bool discoveredSepia;

    public int etlesKilled;

    public bool ateDefaultBreakfast;

    public bool hasFullGoldGear;

    public bool disobeyedMrTut;

    public int buddisCollected;

    public bool elite;

    public bool sailedAtNight;

    public bool inventoryAndBackpackFull;

    public int piranhasKilled;

    public int scorpionsKilled;

    public int luckLevel;

    public bool sleptAtParty;

    public bool wearingFullTribalGear;

    public bool allLocationsUnlocked;

    public int poisonFruitsEaten;

    /// <summary>
    /// Nothing here derives this flag from the other fields, so it must be set directly.
    /// </summary>
    public bool gotAllEndings;

    public bool confusedAShark;

    public bool gotPresent;

    public bool wearingSantaHat;

    public int gingerbreadCookiesEaten;

    public bool escapedIsland;

    public bool gotSick;

    public bool ateAllDrugs;

    public bool killedShroomBoss;

    public bool hasChineseGear;

    public int darkBeingsKilled;

    public bool ateOrange;

    public int creaturesKilledWithLegendarySword;

    public bool frozeWithToque;

    public int itemsSoldAtMarket;

    public int angryBeesKilled;

    public bool offendedPumpkin;

    public bool enteredHillsTower;

    /// <summary>
    /// Like gotAllEndings, this holds whatever value was last assigned rather than being computed
    /// from other fields.
    /// </summary>
    public bool hasAllAppleTypes;
}
