/*
 * Holds one snapshot of game state as a serializable object: flat fields for the player, sun,
 * camera, doors, NPC flags, quest counters, stats and achievement counters, plus lists of small
 * records copied from live scene objects. Several "Safe" properties connect the flat fields to
 * grouped SaveData records. When a grouped record is null, they build one from the matching flat
 * fields, so callers get a value whether or not the grouped record was ever filled. The helper
 * classes below copy values out of Unity types (GameObject, Vector3, Quaternion, Resolution) and
 * out of game components into plain fields. Some of them can turn those plain fields back into the
 * original types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;

/// <summary>
/// Fields without an initializer keep the language default: null for arrays, strings and class
/// types, and 0 or false for the rest. The Safe properties test that null to decide between the
/// stored record and a fallback. Fields whose initializer creates an empty list start non-null, so
/// items can be added to them without a null check.
/// </summary>
[System.Serializable]
internal class GameDataSave
{

    public List<QuickSaveVariable> dogSaveVariables = new List<QuickSaveVariable>();
    //sun Variables
    public BaseCreatureData[] creaturesData;
    /// <summary>
    /// Of the sun fields, only sunLightEnabled, sunSleeping, sunTimeOfDay and sunLightIntensity,
    /// plus the three colours, feed SafeSunData's fallback. The other sun flags are not read
    /// anywhere in this class.
    /// </summary>
    public bool sunLightEnabled;
    public bool sunDay;
    public bool sunNight;
    public bool sunBecomeNight;
    public bool sunBecomeDay;
    public bool sunBedTime;
    public bool sunAudioToDay;
    public bool sunAudioToNight;
    public bool sunSleeping;
    /// <summary>
    /// This is an integer. SafeSunData's fallback scales it by 150 as a float; for example, 3
    /// becomes 450f.
    /// </summary>
    public int sunTimeOfDay;
    public float sunLightIntensity;
    public Sun.SaveData sunData;

    /// <summary>
    /// These colour records start as non-null instances, so the SafeSunData fallback passes real
    /// objects even if they were never assigned afterwards.
    /// </summary>
    public ColourSaveData sunRendererColour1 = new ColourSaveData();
    public ColourSaveData sunRendererColour2 = new ColourSaveData();
    public ColourSaveData sunLightColour = new ColourSaveData();

    /// <summary>
    /// Returns sunData when it is set. Otherwise it builds a new Sun.SaveData from the flat sun
    /// fields on every read and does not store it. Two reads therefore give different objects, and
    /// changes made to a fallback result are not kept in this save.
    /// </summary>
    public Sun.SaveData SafeSunData
    {
        get
        {
            if (sunData != null)
            {
                return sunData;
            }
            else
            {
                // The time of day is cast to float and multiplied by 150; for example,
                // sunTimeOfDay 2 is passed as 300f. Arguments are positional, so their order must
                // match the Sun.SaveData constructor.
                return new Sun.SaveData(sunLightEnabled, sunSleeping, (float)(sunTimeOfDay) * 150, sunLightIntensity, sunRendererColour1, sunRendererColour2, sunLightColour);
            }

        }
    }

    //player settings
    public float playerCurrentHealth;
    public float playerMaxHealth;
    public float playerStartingHealth;
    public float playerCurrentEnergy;
    public float playerCurrentHunger;
    /// <summary>
    /// playerPosition and playerScale start as empty records. cameraPosition below has no
    /// initializer, so it stays null until something assigns it.
    /// </summary>
    public Vector3SaveData playerPosition = new Vector3SaveData();
    public Vector3SaveData playerScale = new Vector3SaveData();
    public bool playerFacingRight;
    public bool playerControllerEnabled;

    //Doggie Settings
    public string doggieNameDoggie;
    public bool playerOwnsDoggie;
    public bool fetchItemsDoggie;
    public bool walkAllowedDoggie;
    public bool followPlayerDoggie;
    public float restTimeDoggie;
    public float hungerDoggie;

    //inventory settings
    public List<ItemSaveData> inventoryItems = new List<ItemSaveData>();
    public int currentItemIdDoggie;
    public int currentMoney;

    public bool HVPeopleEnabled;

    public Vector3SaveData cameraPosition;
    public float cameraSize;
    public string cameraTargetTag;

    public List<ChestSaveData> chestItems = new List<ChestSaveData>();
    public List<FurnaceSaveData> furnaceItems = new List<FurnaceSaveData>();
    public List<GiveItemNewSaveData> giveItems = new List<GiveItemNewSaveData>();

    public List<GameObjectSaveData> objectsSave = new List<GameObjectSaveData>();

    public bool townHallDoor1Enabled;
    public bool townHallDoor2Enabled;
    public bool mountainMinesDoor1Enabled;
    public bool mountainMinesDoor2Enabled;
    public bool eastIslandShedDoorUnlocked;
    public bool hillsTowerDoorUnlocked;

    public List<ItemSpawnerSaveData> itemSpawnersSave = new List<ItemSpawnerSaveData>();
    public List<LootSpawnerSaveData> lootData = new List<LootSpawnerSaveData>();
    /// <summary>
    /// A Mob record carries nothing but a guid string.
    /// </summary>
    public List<Mob> mobs = new List<Mob>();
    public List<PrefabSaveData> prefabs = new List<PrefabSaveData>();
    public List<string> destroyedIDs = new List<string>();

    public string musicTrackClip;
    public string ambTrack1Clip;
    public string ambTrack2Clip;
    public string ambTrack3Clip;
    public string ambTrack4Clip;

    public List<ElevatorSaveData> elevators = new List<ElevatorSaveData>();

    public bool piratefacingRight;
    public bool pirateKnockback;
    public bool piratefollowPlayer;
    public bool pirategoHome;
    public bool pirateAllowed;
    public int piratexModifier;
    public float piratemaxSpeed;
    public float piratejumpHeight;
    public bool pirateisDead;
    public bool piratemad;
    public bool pirateactive;
    public int piratestartingHealth;
    public int piratecurrentHealth;
    public bool generalAllowed;
    public bool generalfacingRight;
    public int generaldirection;
    public bool generalactive;
    public int generalstartingHealth;
    public int generalcurrentHealth;
    public int dHobo;
    public bool busyHobo;
    public bool facingRightHoboC;
    public bool foragingHoboC;
    public bool stealingHoboC;
    public bool goingHomeHoboC;
    public bool goingJailHoboC;
    public bool leavingJailHoboC;
    public int dRanger;
    public bool busyRanger;
    public bool hoboRangerNotUsed;
    public bool hoboGoJail;
    public bool hoboGoJailDoorOutside;
    public bool hoboGoJailDoorInside;
    public bool hoboInJail;
    public bool hoboRangerDNotSet;
    public bool hobofacingRight;
    public bool hoboAllowed;
    public bool hoboGetCarrot;
    public bool hoboGoHome;
    public bool hoboAtHome;
    public bool hoboHasCarrot;
    public bool hoboFind5Coins;
    public bool hoboHas5Coins;
    public bool hoboFind15Coins;
    public bool hoboHas15Coins;
    public bool hoboFindNothing;
    public bool hoboHasNothing;
    public bool hoboFindArrow;
    public bool hoboHasArrow;
    public bool hoboBoarDead;
    public bool hoboGetCaught;
    public bool hoboIsCaugt;
    public bool hoboAtRanger;
    public bool hoboNotUsed;
    public bool hoboEscapeWithLife;
    public bool hoboHasEscapedWithLife;
    public bool hoboAtWorker;
    public bool hoboRunForLifeBool;
    public bool hoboStealCheeseSandwich;
    public bool hoboHasCheeseSandwich;
    public bool hoboAtElFrankDude;
    public bool hoboSteal20Coins;
    public bool hoboHas20StolenCoins;
    public bool hoboAtPinkHatB;
    public bool hoboAtBoar;
    public bool hoboKillBoar;
    public bool hoboHasBoar;
    public bool hoboAttacking;
    public bool hoboCatchBird;
    public bool hoboHasBird;
    public bool hoboAtBird;
    public bool hoboCaughtBird;
    public bool hoboFlipAllowed;
    public bool hoboCooldown;
    public bool hoboTimerIsSet;
    public bool hoboBusy2;
    public bool hoboGetHoney;
    public bool hoboHasHoney;
    public bool hoboAtHoney;

    public bool parentisAirshipMclean;
    public bool airshipEnabled;
    public bool airshipAnimHILLS;
    public bool airshipAnimBUILDINGSITE;

    /// <summary>
    /// The list holds bare bools with no identifiers, so an entry's meaning depends only on its
    /// index.
    /// </summary>
    public List<bool> questsActive = new List<bool>();
    public List<CreatureSaveData> creatures = new List<CreatureSaveData>();
    public List<SaveObjectData> saveObjects = new List<SaveObjectData>();
    public List<SaveObjectData> saveObjectsDestroyed = new List<SaveObjectData>();
    public List<DestroyableObjectData> destroyableObjects = new List<DestroyableObjectData>();
    public bool coconutQuestCheckAllowed;
    public bool coconutQuestCheck;
    public int coconutD;
    public int coconutRandomQuest;
    public int coconutRandomQuestPicker;
    public int coconutQuest;
    public int elfrankoChefD;
    public int elfrankoChefRandomQuest;
    public int elfrankoChefQuest;
    public int elfrankoChefRandomQuestPicker;
    public int elfrankoChefQuest1Complete;
    public int elfrankoChefQuest2Complete;
    public int elfrankoChefQuest3Complete;
    public int elfrankoChefQuest4Complete;
    public bool fisher1QuestCheck;
    public bool iceManQuestCheck;
    public int iceManD;
    public bool cagedFlorpa;
    public bool cagedFlorpb;
    public bool cagedFlorpc;

    public bool activeSanta;
    public bool usedSanta;
    public bool ateCookiesSanta;
    public bool ateMilkSanta;
    public bool zoythrusUsed;
    public bool crumpetKingUsed;
    public bool crumpetKingSecondUsed;
    public bool MkayShockMadnessUsed;
    public bool FoochUsed;

    public bool cornFarmeralwaysfacePlayerEnabled;
    public bool cornFarmerFollowPlayer;
    public bool cornFarmerfacingRight;
    public bool cornFarmerAllowed;
    public bool cornFarmerGoHome;
    public bool cornFarmerAtHome;
    public int cornFarmerdirection;
    public bool cornFarmerfollowPlayer;
    public bool cornFarmerFacingRight;
    public bool cornFarmerallowed;

    public bool houseFloorMclean;
    public int directionMclean;
    public float jumpTimerMclean;
    public bool ignoringMclean;
    public bool rigidbodyKinmaticMclean;
    public string sortingLayerMclean;
    public int sortingOrderMclean;
    public bool masterMcleanIsInAirship;
    public Vector3SaveData currentWaypointMclean = new Vector3SaveData();

    public bool checkpointSaveToDiskAirship;
    public bool engineOnAirship;
    public Vector3SaveData currentPointAirship = new Vector3SaveData();

    public int activeQuest;
    public bool pirateNoMoreMidquest;
    public int pirateD;
    public bool army1DoneProper;
    public bool army1DoneBad;
    public bool army1Check;
    public int army1D;
    public int army1Quest;
    public int army1d;
    public int army1quest;
    public bool army1questDoneProper;
    public bool army1questDoneWrong;
    public bool army1hasCigar;
    public int dHawaiianGirl;
    public int questHawaiianGirl;
    public int coconutQuest1Complete;
    public int coconutQuest2Complete;
    public int coconutQuest3Complete;
    public int coconutQuest4Complete;
    /// <summary>
    /// This array has no initializer, so it is null until assigned. SafeHawaiianShopQuestsComplete
    /// treats both null and zero length as "not filled".
    /// </summary>
    public bool[] hawaiianShopQuestsComplete;

    /// <summary>
    /// Uses the stored array when it has at least one element. Otherwise it builds a new
    /// four-element array from coconutQuest1Complete to coconutQuest4Complete, in that order, each
    /// passed through Extensions.ToBool. The fallback is rebuilt on every read and never written
    /// back to the field.
    /// </summary>
    public bool[] SafeHawaiianShopQuestsComplete
    {
        get
        {
            if (hawaiianShopQuestsComplete == null || hawaiianShopQuestsComplete.Length < 1)
            {
                return new bool[] {
                Extensions.ToBool(coconutQuest1Complete),
                Extensions.ToBool(coconutQuest2Complete),
                Extensions.ToBool(coconutQuest3Complete),
                Extensions.ToBool(coconutQuest4Complete),
                };
            }
            else
            {
                // The same array reference is returned, so writing to an element of the result
                // changes the stored field.
                return hawaiianShopQuestsComplete;
            }

        }
    }


    public int worker1D;
    public int worker1Quest;
    public int cornFarmerD;
    public int cornFarmerD2;
    public int cornFarmerQuest;
    public bool cornFarmerQuestCheck;
    public bool cornFarmerCigarQuestComplete;
    public int cornFarmerd;
    public int cornFarmerquest;
    public bool cornFarmergaveCorn;
    public bool cornFarmerdoneQuest;
    public bool cornFarmerplayerAvoiding;
    public bool giveCigarSavedCornFarmer;
    public bool cowboyGoHome;
    public int cowboyD;
    public int cowboyQuest;
    public int cowboyQuest1Complete;
    public int cowboyQuest2Complete;
    public int cowboyQuest3Complete;
    public int cowboyQuest4Complete;
    public bool drunkGuyQuestCheck;
    public int drunkGuyRED;
    public int drunkGuyD;
    public int drunkGuyQuest;
    public int chefD;
    public int chefQuest;
    public bool[] chefQuestsComplete;
    public int elfrankoSonD;
    public int elfrankoSonQuest;
    public int fisher1D;
    public int fisher1Quest;
    public bool fisher1ToIsland;
    public bool fisher1ToMainland;
    public bool fisher1BoatAllowed;
    public int florpGeneralD;
    public bool dialogueEnabledGeneral;
    public bool controllerEnabledGeneral;
    public bool healthEnabledGeneral;
    public bool attackEnabledGeneral;
    public bool attackableEnabledGeneral;
    public bool florpGeneralFled;
    public bool hoboBusy;
    public int hoboD;
    public int hoboForageChore;
    public int hoboHuntChore;
    public int hoboStealChore;
    public int dIceCaveMan;
    public int iceManQuestComplete;
    public bool indianQuestCheck;
    public int indianD;
    public int indianQuest;
    public int minerQuest1Complete;
    public int minerD;
    public int minerQuest;
    public bool mountainFamerKilledNest;
    public bool mountainFamerQuestCheck;
    public int mountainFamerD;
    public int mountainFamerQuest;
    public int cagedFlorpD;
    public int cagedFlorpQuest;
    public bool cagedFlorpEnabled;
    public int dWeaver;
    public int questWeaver;
    public bool weaverQuestCheck;
    public int weaverD;
    public int weaverQuestComplete;
    public int weaverQuest;
    public int pinkHatD;
    public int pinkHatQuest;
    public bool pinkHatquest1Complete;
    public bool pinkHatquest2Complete;
    public bool pinkHatquest3Complete;
    public bool pinkHatquest4Complete;
    public int bridgeBuilderD;
    public int bridgeBuilderQuest;
    public bool bridgeBuilderquest1Complete;
    public bool bridgeBuilderquest2Complete;
    public bool bridgeBuilderquest3Complete;
    public float bridgeBuilderbuildTime;
    public int worker2D;
    public int worker2Quest;
    public bool worker2quest1Complete;
    public bool worker2quest2Complete;
    public bool worker2quest3Complete;
    public bool worker2quest4Complete;
    public bool worker2quest5Complete;
    public float worker2makingGlueTime;
    public int oldManD;
    public bool allowedOldMan;
    public bool lookPlayerOldMan;
    public int grandpaD;
    public float grandpaquestCooldown;
    public int grandpaquest;
    public int wheelManD;
    public int wheelManDailyPrizeId;
    public int wheelManDailyWinningsAmount;
    public int wheelManJackpotAmount;
    public bool wheelManDailyPrizeWon;
    public bool wheelManDailyWinningsWon;
    public WheelOfFortuneMenu.SaveData wheelOfFortuneMenuData;
    /// <summary>
    /// Unlike the other Safe properties, this one caches. On the first read with a null field, it
    /// builds the record from the five wheelMan fields and stores it. Later reads return that same
    /// object, so edits to it persist. Changes made to the wheelMan flat fields after that point no
    /// longer reach this record.
    /// </summary>
    public WheelOfFortuneMenu.SaveData SafeWheelOfFortuneMenuData
    {
        get
        {
            if (wheelOfFortuneMenuData == null)
            {
                // The five arguments are passed positionally: prize id, winnings amount, jackpot
                // amount, prize-won flag, winnings-won flag.
                wheelOfFortuneMenuData = new WheelOfFortuneMenu.SaveData(wheelManDailyPrizeId, wheelManDailyWinningsAmount, wheelManJackpotAmount, wheelManDailyPrizeWon, wheelManDailyWinningsWon);
            }

            return wheelOfFortuneMenuData;
        }
    }

    public int treesFireplaceD;
    public int dViking;
    public int questViking;
    public int dMclean;
    public int questMclean;
    public int rockzinGuardD;
    public int rokzinChiefD;
    public int rokzinChiefQuest;
    public int rokzinChiefWormsKilled;
    public bool rokzinChiefClimbedMountain;
    public bool rokzinChiefCheated;
    public bool crumpetDreamateCrumpetWeed;
    public bool crumpetDreamcanHaveCrumpetDream;
    public int crumpetDreamtimeSinceCrumpetWeedEaten;
    public bool STEAMdoneAllChefQuests;
    public bool STEAMbailedTheHobo;
    public int STEAMburgersBought;
    public int STEAMcurrentCash;
    public int STEAMspidersKilled;
    public bool STEAMdoneAllCoconutQuests;
    public bool STEAMgotBoarSkinHat;
    public bool STEAMgotMelon;
    public bool STEAMcaughtBlueGweed;
    public bool STEAMkilledGeneral;
    public bool STEAMcaughtGreenGweed;
    public bool STEAMgotUmbeesToFight;
    public bool STEAMdoneAllMcleanQuests;
    public bool STEAMkilledPirate;
    public bool STEAMdoneAllChefSonQuests;
    public int STEAMluckCoins;
    public bool STEAMusedCrowBar;
    public bool STEAMwentSailing;
    public int STEAMplumsEaten;
    public bool STEAMhasFullMinerGear;
    public bool STEAMcrowLured;
    public bool STEAMkilledMiniFlorpWithWoodenSword;
    public bool STEAMateHoney;
    public bool STEAMbeatGameWithGodApple;
    public bool STEAMfoundPassCode;
    public bool STEAMhadButterflies;
    public int STEAMcrabsKilled;
    public int STEAMexpLevel;
    public bool STEAMgotCandy;
    public bool STEAMdoneAllFloristQuests;
    public bool STEAMMadeJamForBoth;
    public int STEAMfrogsCaught;
    public bool STEAMdoneSpicketGlue;
    public bool STEAMdreamed;
    public bool STEAMcaughtMagentaGweed;
    public bool STEAMbuiltBridge;
    public bool STEAMkilledVeeZofooz;
    public int STEAMshroomsKilled;
    public int STEAMglowFruitsEaten;
    public bool STEAMstoleMoneyAsPirate;
    public int STEAMspicketsKilled;
    public bool STEAMmadeDealWithFlorpGeneral;
    public bool STEAMcaughtYellowGweed;
    public bool STEAMdressedUpInSpookyGear;
    public int STEAMbowKills;
    public int STEAMdailyPrizesWon;
    public int STEAMticketsBought;
    public bool STEAMwonJackpot;
    public int keysInfoD;
    public int statsLevel;
    public float statsCurrentEXP;
    public int statsUpgradePoints;
    public int statsHealthRegen;
    public int statsDefence;
    public int statsEnergyRegen;
    public int statsAttackDamage;
    public int statsHungerRegen;
    public int statsLuck;
    public int statsSpeed;
    public int statsJumpHeight;
    public float statsEXPBarMaxValue;
    public bool statsHealthRegenButton;
    public bool statsDefenceButton;
    public bool statsEnergyRegenButton;
    public bool statsAttackDamageButton;
    public bool statsHungerRegenButton;
    public bool statsLuckButton;
    public bool statsSpeedButton;
    public bool statsJumpHeightButton;
    public bool statsSaved;

    /// <summary>
    /// This field is internal, unlike most fields here. SafeExperienceManagerData falls back to the
    /// stats fields when it is null.
    /// </summary>
    internal ExperienceManager.SaveData experienceManagerData;

    /// <summary>
    /// Returns the stored record when present. Otherwise it creates a new one from the stats fields
    /// on every read, without caching it.
    /// </summary>
    internal ExperienceManager.SaveData SafeExperienceManagerData
    {
        get
        {
            if (experienceManagerData != null)
            {
                return experienceManagerData;
            }
            else
            {
                // Thirteen positional arguments are passed in an order that differs from the field
                // declarations: statsEXPBarMaxValue comes third and statsUpgradePoints fourth.
                // None of the stats...Button flags are passed.
                return new ExperienceManager.SaveData(statsLevel, statsCurrentEXP, statsEXPBarMaxValue, statsUpgradePoints, statsHealthRegen, statsDefence, statsEnergyRegen, statsAttackDamage, statsHungerRegen, statsLuck, statsSpeed, statsJumpHeight, statsSaved);
            }

        }
    }

    public State rokzinState;
    public int shroomManD;
    public int shroomManQuest;
    public int dPasscodeCowboy;
    public bool creepyDudeActive;
    public bool creepyDudeSeen;
    public bool creepyDudeAngry;
    public int dreamMoneyBagAmount;
    public List<int> randomNumbersPasscodeCowboy = new List<int>();
    /// <summary>
    /// These three values are read only by the SafeMcleansCavePasscodeNumberValues fallback.
    /// </summary>
    public int passCodeBoxValue1;
    public int passCodeBoxValue2;
    public int passCodeBoxValue3;

    internal int[] mcleansCavePasscodeNumberValues;

    /// <summary>
    /// When the stored array is null, the getter returns a new three-element array from
    /// passCodeBoxValue1 to 3, with any 0 replaced by 7. For example, 0, 4, 0 gives {7, 4, 7}. This
    /// fallback is not stored. The setter stores whatever it is given, including null, which brings
    /// the fallback back.
    /// </summary>
    internal int[] SafeMcleansCavePasscodeNumberValues
    {
        get
        {
            if (mcleansCavePasscodeNumberValues == null)
            {
                return new int[3] {
                passCodeBoxValue1 == 0 ? 7 : passCodeBoxValue1,
                passCodeBoxValue2 == 0 ? 7 : passCodeBoxValue2,
                passCodeBoxValue3 == 0 ? 7 : passCodeBoxValue3,
                };
            }
            else
            {
                // A non-null stored array is returned as it is, with no check on its length or
                // contents.
                return mcleansCavePasscodeNumberValues;
            }

        }
        set
        {
            mcleansCavePasscodeNumberValues = value;
        }
    }

    public bool sunkenGateOpen;
    public bool activeSantaN;
    public bool usedSantaN;
    public bool ateCookiesSantaN;
    public bool ateMilkSantaN;
    public int smokerD;
    public int smokerQuest;
    public int smokerFindIngredientWorth;
    public bool smokerFoundIngredient;
    public int lumberjackD;
    public int lumberjackQuest;
    public bool lumberjackMonsterKilled;
    /// <summary>
    /// This field starts at -3.47 rather than 0, so a freshly constructed save does not carry the
    /// default float here.
    /// </summary>
    public float lumberjackCurrentTarget = -3.47f;
    public float lumberjackCooldownTimer;
    public float lumberjackHutTimer;
    public float lumberjackTentTimer;
    public float lumberjackShopTimer;
    public bool lumberjackAllQuestsComplete;
    public int winterVikingD;
    public int winterVikingQuest;
    /// <summary>
    /// This array starts with five false entries, and playerPillsEaten below starts with eight.
    /// Both are non-null even before any assignment.
    /// </summary>
    public bool[] winterVikingQuestsComplete = new bool[5];
    public int mentalCowboyD;
    public int angryCowboyD;
    public int angryCowboyQuestIndex;
    public int angryCowboyFrogsKilled;
    public int darkHunterDialogue;
    public int darkHunterQuest;
    public bool darkHunterApartmentIsClean;
    public bool inventoryDroppedFishSword;
    public bool[] playerPillsEaten = new bool[8];
    public float playerSmokeTime;
    public bool playerFullySmoked;
    public float demoPlayTime;
    public float gumdropTimer;
    public float playerHappyEnergyTimer;
    public float playerRainbowPillTimer;
    public float playerHealthPotionTimer;
    public float playerEnergyPotionTimer;
    public bool playerSick;
    public string buildNumber;

    /// <summary>
    /// These manager records have no Safe fallback in this class and stay null until assigned.
    /// </summary>
    public ChestsManager.Data chestsManagerData;
    public FurnacesManager.Data furnacesManagerData;
    public BaseGameObjectsManager.Data baseGameObjectsManagerData;
    internal InteractableStereo.Data interactableSteroesData;
    internal QuickSaveEntityManager.Data quickSaveEntityManagerData;
    internal EntitiesManager.Data entitiesManagerData;
    internal string activeLoadedSceneData;
}

/// <summary>
/// Captures one scene object's world position, world rotation, name, guid, own active flag and
/// layer at the moment of construction.
/// </summary>
[System.Serializable]
public class GameObjectSaveData
{
    public Vector3SaveData position;
    public QuaternionSaveData rotation;
    public string name;
    public string guid;
    public bool active;
    public int layerMask;
    public bool registerPosition;

    /// <summary>
    /// Precondition: obj must carry a BaseGameObejct component. Otherwise GetComponent returns null
    /// and reading guid throws NullReferenceException. activeSelf records the object's own flag,
    /// not whether its parents are active.
    /// </summary>
    public GameObjectSaveData(GameObject obj, bool registerPos)
    {
        position = new Vector3SaveData(obj.transform.position);
        rotation = new QuaternionSaveData(obj.transform.rotation);
        name = obj.name;
        guid = obj.GetComponent<BaseGameObejct>().guid;
        active = obj.activeSelf;
        // obj.layer is the layer index, in the range 0 to 31.
        layerMask = obj.layer;
        registerPosition = registerPos;
    }
}


/// <summary>
/// Mirrors eight fields of a GiveItemNew. The constructor and the data setter copy them in, and the
/// data getter copies them out.
/// </summary>
[System.Serializable]
public class GiveItemNewSaveData
{
    public bool atItem;
    public bool hitCooled;
    public bool allowed;
    public int currentHitPoints;
    public float neededRespawnTime;
    public float currentRespawnTime;
    public string guid;
    public int timesCollected;

    /// <summary>
    /// Each read constructs a new GiveItemNew from the stored fields. Changes to the returned
    /// object therefore reach this record only if it is assigned back through the setter. Assigning
    /// null makes the setter throw when it reads value.atItem.
    /// </summary>
    public GiveItemNew data
    {
        get
        {
            return new GiveItemNew
            {
                atItem = this.atItem,
                hitCooled = this.hitCooled,
                allowed = this.allowed,
                currentHitPoints = this.currentHitPoints,
                neededRespawnTime = this.neededRespawnTime,
                currentRespawnTime = this.currentRespawnTime,
                guid = this.guid,
                timesCollected = this.timesCollected
            };
        }
        set
        {
            this.atItem = value.atItem;
            this.hitCooled = value.hitCooled;
            this.allowed = value.allowed;
            this.currentHitPoints = value.currentHitPoints;
            this.neededRespawnTime = value.neededRespawnTime;
            this.currentRespawnTime = value.currentRespawnTime;
            this.guid = value.guid;
            this.timesCollected = value.timesCollected;
        }
    }

    /// <summary>
    /// There is no parameterless constructor, so an instance needs a non-null GiveItemNew to copy
    /// from.
    /// </summary>
    public GiveItemNewSaveData(GiveItemNew item)
    {
        atItem = item.atItem;
        hitCooled = item.hitCooled;
        allowed = item.allowed;
        currentHitPoints = item.currentHitPoints;
        neededRespawnTime = item.neededRespawnTime;
        currentRespawnTime = item.currentRespawnTime;
        guid = item.guid;
        timesCollected = item.timesCollected;
    }
}
[System.Serializable]
public class ItemSaveData
{
    public int itemID;
    public int itemCount;
    public int timesUsed;

    /// <summary>
    /// Copies ID, Count and TimesUsed from a non-null Item. The second constructor takes the same
    /// three values directly.
    /// </summary>
    public ItemSaveData(Item item)
    {
        this.itemID = item.ID;
        this.itemCount = item.Count;
        this.timesUsed = item.TimesUsed;
    }
    public ItemSaveData(int itemID, int itemCount, int timesUsed)
    {
        this.itemID = itemID;
        this.itemCount = itemCount;
        this.timesUsed = timesUsed;
    }
}
[System.Serializable]
public class ItemSpawnerSaveData
{
    public string guid;
    public bool alreadyDone;

    /// <summary>
    /// The guid comes from the BaseGameObejct component on the spawner's GameObject, so that
    /// component must be present. alreadyDone copies the spawner's Alreadydone flag.
    /// </summary>
    public ItemSpawnerSaveData(RandomItemSpawner spawner)
    {
        this.guid = spawner.GetComponent<BaseGameObejct>().guid;
        this.alreadyDone = spawner.Alreadydone;
    }
}
[System.Serializable]
public class LootSpawnerSaveData
{
    public bool spawned;
    public string guid;

    public LootSpawnerSaveData(bool spawned, string guid)
    {
        this.spawned = spawned;
        this.guid = guid;
    }
}
[System.Serializable]
public class Mob
{
    public string guid;

    public Mob(string guid)
    {
        this.guid = guid;
    }
}
[System.Serializable]
public class PrefabSaveData
{
    public Vector3SaveData position;
    public QuaternionSaveData rotation;
    public string name;
    public string guid;
    public int itemID;

    /// <summary>
    /// An itemID of 0 or below counts as legacy. For example, 0 or -1 give true, and 12 gives
    /// false.
    /// </summary>
    public bool IsLegacy => itemID <= 0;

    /// <summary>
    /// Position and rotation are converted into save records here, so later changes to the source
    /// transform do not affect this record.
    /// </summary>
    public PrefabSaveData(Vector3 position, Quaternion rotation, string name, string guid, int itemID)
    {
        this.position = new Vector3SaveData(position);
        this.rotation = new QuaternionSaveData(rotation);
        this.name = name;
        this.guid = guid;
        this.itemID = itemID;
    }
}
[System.Serializable]
public class QuaternionSaveData
{
    public float x;
    public float y;
    public float z;
    public float w;

    /// <summary>
    /// The getter builds a new Quaternion from the four stored components on every read. The setter
    /// copies the components without normalising them.
    /// </summary>
    public Quaternion quaternion
    {
        set
        {
            x = value.x;
            y = value.y;
            z = value.z;
            w = value.w;
        }
        get => new Quaternion(x, y, z, w);
    }

    public QuaternionSaveData(Quaternion rotation)
    {
        z = rotation.z;
        w = rotation.w;
        x = rotation.x;
        y = rotation.y;
    }

    /// <summary>
    /// All four components stay 0 until they are set. Reading quaternion first therefore gives the
    /// all-zero Quaternion, which is not Quaternion.identity.
    /// </summary>
    public QuaternionSaveData()
    {

    }
}
[System.Serializable]
public class ResolutionSaveData
{
    public int width;
    public int height;
    public int refreshRate;
    /// <summary>
    /// The getter returns a new Resolution built from the three stored ints. The setter copies
    /// width, height and refreshRate from the given value.
    /// </summary>
    public Resolution res
    {
        set
        {
            width = value.width;
            height = value.height;
            refreshRate = value.refreshRate;
        }
        get
        {
            return new Resolution
            {
                width = width,
                height = height,
                refreshRate = refreshRate
            };
        }
    }
    /// <summary>
    /// True only when width, height and refreshRate are all zero, as after the parameterless
    /// constructor. For example, 1920 by 1080 with refreshRate 0 gives false.
    /// </summary>
    public bool Null
    {
        get
        {
            if (width == 0 && height == 0 && refreshRate == 0)
                return true;
            else
                return false;
        }
    }

    public ResolutionSaveData(int width, int height, int refreshRate)
    {
        this.width = width;
        this.height = height;
        this.refreshRate = refreshRate;
    }

    public ResolutionSaveData(Resolution resolution)
    {
        this.width = resolution.width;
        this.height = resolution.height;
        this.refreshRate = resolution.refreshRate;
    }

    public ResolutionSaveData()
    {

    }
}
