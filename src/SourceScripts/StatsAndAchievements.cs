/*
 * Keeps the game's achievement table and the player stats that unlock it on one persistent scene
 * object, and writes both to a binary save file. Awake makes the first instance the shared
 * instance, restores stats and unlock flags from disk, and schedules Initialize one second later,
 * which turns on unlock popups. Each frame, Update handles the sepia key, runs AchievementCheck to
 * test every still-locked entry against its stat, and then works out whether all endings have been
 * reached. A met condition goes through UnlockAchievement, which marks the entry, may show a
 * popup, forwards the unlock to the Steam wrapper and saves. Loading sends every type named in the
 * file through SaveDataBinder, which refuses any type outside a small allowed set.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using VelsaVel.EasyEntities;
using UnityEngine;

public class StatsAndAchievements : MonoBehaviour
{
    /// <summary>
    /// The shared instance, set by the first Awake and returned by getInstance. Every static member
    /// below goes through it. Calling any of them before an Awake has run dereferences null and
    /// throws NullReferenceException.
    /// </summary>
    static StatsAndAchievements instance;
    /// <summary>
    /// Popup references are not found in Awake. GetAnimData fills them the first time
    /// UnlockAchievement needs to show a popup and finds either one missing.
    /// </summary>
    InGameAchievementData achievementPopupData;
    Animator achievementPopupAnim;
    /// <summary>
    /// Hands out the live table itself rather than a copy. A caller that changes an entry's
    /// Achieved flag changes what AchievementCheck skips and what the next Save writes.
    /// </summary>
    public InGameAchievement[] allAchievements => achievements;
    /// <summary>
    /// Sets up the shared instance, reads saved state at once so the first Update tests real values
    /// rather than defaults, and delays the step that enables popups.
    /// </summary>
    private void Awake()
    {
        //Singleton stuff
        if (instance == null)
        {
            // The first object to wake claims the shared slot and is kept across scene loads, so
            // stats and the table survive scene changes.
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            // Any later copy, such as one in a scene that is loaded again, is queued for removal,
            // so only one table and one set of stats stays active.
            Destroy(gameObject);
        }

        // Unlocks that AchievementCheck finds for loaded stats before Initialize has run still
        // happen, but without a popup, because initialized is still false.
        Load();
        // Invoke measures the one-second delay in scaled game time. Until it fires,
        // UnlockAchievement records unlocks silently.
        Invoke(nameof(Initialize), 1f);
    }

    public static StatsAndAchievements getInstance => instance;

    /// <summary>
    /// Passing true lets both lookups find components on inactive children. The popup object can
    /// therefore stay hidden until the first unlock activates it.
    /// </summary>
    void GetAnimData()
    {
        achievementPopupData = GetComponentInChildren<InGameAchievementData>(true);
        achievementPopupAnim = GetComponentInChildren<Animator>(true);
    }

    /// <summary>
    /// Runs once, one second after Awake. From then on, first-time unlocks in a scene running for
    /// at least two seconds show the popup.
    /// </summary>
    void Initialize()
    {
        // A loaded disobeyedMrTut flag is sent straight to the Steam wrapper here. This skips
        // UnlockAchievement, so it shows no popup, changes no local entry and does not save. The
        // local BadTree entry is handled by AchievementCheck's case for the same flag.
        if (disobeyedMrTut)
        {
            SteamStatsAndAchievements.instance.UnlockAchievement(SteamStatsAndAchievements.instance.GetAchievement(Achievement.NEW_ACHIEVEMENT_2_29));
        }
        // Later unlocks can show a popup. The value is never stored in the save file, so each
        // launch starts with it false again.
        initialized = true;
    }
    /// <summary>
    /// Reports and drives the SepiaTone effect on the main camera directly; no stored field backs
    /// the getter. It reads false when the camera has no such component or the component is
    /// disabled.
    /// </summary>
    public static bool sepiaOn
    {
        get
        {
            UnityStandardAssets.ImageEffects.SepiaTone sepia = Camera.main.GetComponent<UnityStandardAssets.ImageEffects.SepiaTone>();
            return sepia && sepia.enabled;
        }
        set
        {
            // Only switching the effect on records the discovery. Switching it off never clears
            // discoveredSepia, so the OldTimer entry unlocks on the next AchievementCheck either
            // way.
            if (value)
            {
                getInstance.discoveredSepia = true;
            }
            UnityStandardAssets.ImageEffects.SepiaTone sepia = Camera.main.GetComponent<UnityStandardAssets.ImageEffects.SepiaTone>();
            // Without the component, the value is not applied. The discovery flag and the save
            // below still go ahead.
            if(sepia)
            {
                sepia.enabled = value;
            }
            
            // Every assignment writes the save file, including the one Load makes as its last
            // step. Pressing the key therefore saves twice per toggle: once for the toggle and
            // once for any unlock it triggers.
            getInstance.Save();
        }
    }

    /// <summary>
    /// Adds two counts: fires started that are tracked here, plus kills with fire damage reported
    /// by EntitiesManager. For example, 30 mobs set on fire and 20 fire kills give 50, exactly the
    /// Pyromaniac threshold.
    /// </summary>
    protected int CreaturesKilledWithFire => mobsSetOnFire + EntitiesManager.GetKillCount(DamageType.Fire);

    /// <summary>
    /// Runs every frame, so AchievementCheck and the endings check follow each stat change within
    /// one frame.
    /// </summary>
    protected void Update()
    {
        // The O key toggles sepia only when no text entry, development console or dog menu has
        // focus. This keeps the letter from toggling the effect while the player types.
        if (Input.GetKeyDown(KeyCode.O) && !FishSwordHack.IsTyping && !DevelopmentConsole.IsActive && !DogMenu.IsActive)
        {
            sepiaOn = !sepiaOn;
        }

        // The endings check runs after AchievementCheck. A gotAllEndings set below is therefore
        // first seen by the LEGEND case on the following frame.
        AchievementCheck();

        // && binds tighter than ||, so this reads as all four story flags together, or else all
        // four matching achievements unlocked. The four ids are the ones AchievementCheck unlocks
        // from those same flags. Once set, gotAllEndings is never cleared in this class.
        if (killedGeneral && madeDealWithFlorpGeneral && capturedFlorpGeneral && escapedIsland ||
            AllAchievementsUnlocked(InGameAchievementID.HelmetOfVictory, InGameAchievementID.Persuasion, InGameAchievementID.RockOn, InGameAchievementID.EscapePlan))
        {
            gotAllEndings = true;
        }
    }

    /// <summary>
    /// Scans the table in order and returns the first entry whose Steam id matches. If none
    /// matches, it returns a new, separate object that is not in the table, so changes to that
    /// object are never saved or checked.
    /// </summary>
    public static InGameAchievement GetAchievement(Achievement steamID)
    {
        foreach (InGameAchievement achievement in getInstance.achievements)
        {
            if (achievement.steamIdentification == steamID)
            {
                return achievement;
            }
        }
        return new InGameAchievement();
    }

    /// <summary>
    /// Does the same lookup by in-game id. A miss again yields a detached new entry, not null, so
    /// callers never need a null check but cannot tell a miss from a real locked entry by the
    /// reference alone.
    /// </summary>
    public static InGameAchievement GetAchievement(InGameAchievementID ingameID)
    {
        foreach (InGameAchievement achievement in getInstance.achievements)
        {
            if (achievement.identification == ingameID)
            {
                return achievement;
            }
        }
        return new InGameAchievement();
    }

    /// <summary>
    /// Marks the first entry with this id as achieved and may show the popup. It passes the unlock
    /// on to Steam and saves in every case. An id missing from the table changes nothing, but Save
    /// still runs.
    /// </summary>
    public static void UnlockAchievement(InGameAchievementID achievementId)
    {
        foreach (InGameAchievement achievement in getInstance.achievements)
        {
            if (achievement.identification == achievementId)
            {
                // The earlier state is captured before the flag is overwritten. It lets repeated
                // calls, such as AchievementCheck running every frame, show the popup only on the
                // transition from locked to unlocked.
                bool alreadyJacked = achievement.Achieved;
                achievement.Achieved = true;

                // The popup appears only on a first unlock, after Initialize has run, and once the
                // current scene has been up for at least two seconds. An unlock 1.5 seconds into a
                // scene is recorded and sent to Steam, but shows nothing.
                if (!alreadyJacked && getInstance.initialized && GameInfo.sceneUpTime >= 2f)
                {
                    // Fetches the cached popup pieces lazily. This also covers the case where they
                    // were destroyed, since a destroyed Unity object compares as false.
                    if (!getInstance.achievementPopupAnim || !getInstance.achievementPopupData)
                    {
                        instance.GetAnimData();
                    }
                    getInstance.achievementPopupAnim.gameObject.SetActiveSafe(true);
                    getInstance.achievementPopupData.icon.sprite = achievement.GetIcon();
                    // Disabling and re-enabling the Animator restarts it from its default state.
                    // Each new unlock therefore replays the popup animation from the start, even
                    // if the previous one is still playing.
                    getInstance.achievementPopupAnim.enabled = false;
                    getInstance.achievementPopupAnim.enabled = true;
                }

                // Runs for repeat calls too, not only first unlocks. The Steam side receives the
                // entry's paired Steam id each time this id is unlocked through here.
                SteamStatsAndAchievements.instance.UnlockAchievement(
                    SteamStatsAndAchievements.instance.GetAchievement(achievement.steamIdentification));
                // Stops at the first match, so a duplicate id later in the table would never be
                // marked here.
                break;
            }
        }
        // Saving here is the only point outside the sepia setter where the stat fields reach disk.
        // Stat changes made elsewhere persist only when an unlock or a sepia change follows.
        getInstance.Save();
    }

    /// <summary>
    /// Returns the Achieved flag of the first entry with this id. An id absent from the table
    /// counts as not unlocked.
    /// </summary>
    public static bool AchievementUnlocked(InGameAchievementID achievement)
    {
        foreach (InGameAchievement achieved in getInstance.achievements)
        {
            if (achieved.identification.Equals(achievement))
            {
                return achieved.Achieved;
            }
        }
        return false;
    }

    /// <summary>
    /// Fails as soon as any listed id belongs to a locked entry. It returns true for an empty list,
    /// and ids not in the table are never looked at, so they count as unlocked. For example,
    /// passing HelmetOfVictory and Persuasion with only the first unlocked returns false.
    /// </summary>
    public static bool AllAchievementsUnlocked(params InGameAchievementID[] achievements)
    {
        foreach (InGameAchievement achieved in getInstance.achievements)
        {
            // Null table entries are skipped rather than dereferenced, so a gap in the table
            // cannot stop the check.
            if (achieved != null)
            {
                foreach (InGameAchievementID achievementId in achievements)
                {
                    if (achieved.identification == achievementId && !achieved.Achieved)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Succeeds as soon as any listed id belongs to an unlocked entry. It returns false for an
    /// empty list or when none of the ids appear in the table.
    /// </summary>
    public static bool AnyAchievementsUnlocked(params InGameAchievementID[] achievements)
    {
        foreach (InGameAchievement achieved in getInstance.achievements)
        {
            if (achieved != null)
            {
                foreach (InGameAchievementID achievementId in achievements)
                {
                    if (achieved.identification == achievementId && achieved.Achieved)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Reports whether any entry in the whole table is unlocked. Unlike the two methods above, it
    /// has no null check on entries.
    /// </summary>
    public static bool AnyAchievementUnlocked()
    {
        foreach (InGameAchievement achievement in getInstance.achievements)
        {
            if (achievement.Achieved)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs every frame from Update and tests every locked entry against the stat that unlocks it.
    /// Unlocking marks the entry at once, so the same entry is skipped from the next iteration
    /// onward and the popup and save happen only on the first pass. Count thresholds use &gt;=, so
    /// a stat that jumps past the mark, say spidersKilled going from 9 to 11, still unlocks.
    /// </summary>
    private static void AchievementCheck()
    {
        foreach (InGameAchievement achievement in getInstance.achievements)
        {
            // Entries already achieved are skipped before the switch. A stat that later drops
            // below its threshold never locks an entry again.
            if (!achievement.Achieved)
            {
                // Ids with no case here are never unlocked by this loop and can only be unlocked
                // by direct calls to UnlockAchievement.
                switch (achievement.identification)
                {
                    // Each case reads the matching stat through getInstance and hands the entry's
                    // own id back to UnlockAchievement. That call scans the table again and saves
                    // the file.
                    case InGameAchievementID.ChefsHelper:
                        if (getInstance.doneAllChefQuests)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.AccompliceInCrime:
                        if (getInstance.bailedTheHobo)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    // This is a cumulative count compared with 10. For example, buying 6 burgers
                    // and then 4 more reaches 10 and unlocks on that frame.
                    case InGameAchievementID.MoneyToSpare:
                        if (getInstance.burgersBought >= 10)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    // Reads the live balance from MoneyManager rather than a saved stat. Holding
                    // 500 or more on any single frame is enough, and spending the coins afterwards
                    // does not undo the unlock.
                    case InGameAchievementID.RichMan:
                        if (MoneyManager.Balance >= 500)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.SpiderSlayer:
                        if (getInstance.spidersKilled >= 10)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.HawaiianParty:
                        if (getInstance.doneAllCoconutQuests)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.CozyAndWarm:
                        if (getInstance.gotBoarSkinHat)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.JumpOfFaith:
                        if (getInstance.gotMelon)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.ALittleBlueFriend:
                        if (getInstance.caughtBlueGweed)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.HelmetOfVictory:
                        if (getInstance.killedGeneral)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.ALittleGreenFriend:
                        if (getInstance.caughtGreenGweed)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.War:
                        if (getInstance.gotUmbeesToFight)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.AirshipEngineer:
                        if (getInstance.doneAllMcleanQuests)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.MasterOfTheSkies:
                        if (getInstance.killedPirate)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.JubileeJam:
                        if (getInstance.doneAllChefSonQuests)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    // luckCoins must reach 40. A value of 39 keeps the entry locked, and the next
                    // coin of luck unlocks it.
                    case InGameAchievementID.Luck:
                        if (getInstance.luckCoins >= 40)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.HalfLife:
                        if (getInstance.usedCrowBar)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.SailingIsFun:
                        if (getInstance.wentSailing)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    // Tested against 100 plums eaten. The counter is an int restored from the save
                    // file, so progress carries over between sessions.
                    case InGameAchievementID.OldMan:
                        if (getInstance.plumsEaten >= 100)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.ReadyToMine:
                        if (getInstance.hasFullMinerGear)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.HostilePet:
                        if (getInstance.crowLured)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.BadPlanning:
                        if (getInstance.killedMiniFlorpWithWoodenSword)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.HoneyIsYummy:
                        if (getInstance.ateHoney)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.SaveTheBestForLast:
                        if (getInstance.beatGameWithGodApple)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Passcode:
                        if (getInstance.foundPassCode)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.FlyingColours:
                        if (getInstance.hadButterflies)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.CrabbySlayer:
                        if (getInstance.crabsKilled >= 5)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    // The Level10, Level20 and BasicallyAFarmer cases all read the live
                    // ExperienceManager level at thresholds of 10, 20 and 50. A jump from level 9
                    // to 21 unlocks the first two in the same frame.
                    case InGameAchievementID.Level10:
                        if (ExperienceManager.Level >= 10)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.DoubleJump:
                        if (getInstance.gotCandy)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.FlowerHunt:
                        if (getInstance.doneAllFloristQuests)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Plagiarism:
                        if (getInstance.MadeJamForBoth)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.GreenAndSlimy:
                        if (getInstance.frogsCaught >= 6)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.SpicketGlue:
                        if (getInstance.doneSpicketGlue)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Dreamer:
                        if (getInstance.dreamed)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.ALittleMagentaFriend:
                        if (getInstance.caughtMagentaGweed)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.BridgeBuilder:
                        if (getInstance.builtBridge)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.DeepAndDark:
                        if (getInstance.killedVeeZofooz)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.RedAndMushy:
                        if (getInstance.shroomsKilled >= 10)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.GlowingHead:
                        if (getInstance.glowFruitsEaten >= 20)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Pirate:
                        if (getInstance.stoleMoneyAsPirate)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.SpiderOrCricket:
                        if (getInstance.spicketsKilled >= 20)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Level20:
                        if (ExperienceManager.Level >= 20)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Persuasion:
                        if (getInstance.madeDealWithFlorpGeneral)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.ALittleYellowFriend:
                        if (getInstance.caughtYellowGweed)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.SpookyTree:
                        if (getInstance.dressedUpInSpookyGear)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Archer:
                        if (getInstance.bowKills >= 30)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Winner:
                        if (getInstance.dailyPrizesWon >= 3)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Addiction:
                        if (getInstance.ticketsBought >= 100)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.LuckyThing:
                        if (getInstance.wonJackpot)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    // Uses the combined property rather than a single field, so fires started and
                    // fire kills reported by EntitiesManager both count towards the 50.
                    case InGameAchievementID.Pyromaniac:
                        if (getInstance.CreaturesKilledWithFire >= 50)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.StoneDestructor:
                        if (getInstance.killedRockzinBoss)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.HiveQueen:
                        if (getInstance.defeatedQueenBee)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.BigBadBird:
                        if (getInstance.defeatedBigBadBlue)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Cursed:
                        if (getInstance.enteredSunkenTemple)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.RockOn:
                        if (getInstance.capturedFlorpGeneral)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.QuestionMarks:
                        if (getInstance.defeatedJellyBoss)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Creepy:
                        if (getInstance.gotBloodyKnife)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    // discoveredSepia is set by the sepiaOn setter whenever the effect is switched
                    // on, including the restore at the end of Load.
                    case InGameAchievementID.OldTimer:
                        if (getInstance.discoveredSepia)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.StingingEtle:
                        if (getInstance.etlesKilled >= 10)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.DefaultBreakfast:
                        if (getInstance.ateDefaultBreakfast)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.GoldenTree:
                        if (getInstance.hasFullGoldGear)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    // The same flag that Initialize sends straight to Steam. This case updates the
                    // local entry and can show the popup.
                    case InGameAchievementID.BadTree:
                        if (getInstance.disobeyedMrTut)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.BuDieNotBuddy:
                        if (getInstance.buddisCollected >= 20)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Elite:
                        if (getInstance.elite)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.MidnightCruise:
                        if (getInstance.sailedAtNight)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.BasicallyAFarmer:
                        if (ExperienceManager.Level >= 50)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.PackRat:
                        if (getInstance.inventoryAndBackpackFull)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.IHateThem:
                        if (getInstance.piranhasKilled >= 100)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.StingingHurts:
                        if (getInstance.scorpionsKilled >= 20)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    // Compares the luck stat held by ExperienceManager, not luckCoins, with 10.
                    case InGameAchievementID.HeHatesYou:
                        if (ExperienceManager.LuckValue >= 10)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.SlumberParty:
                        if (getInstance.sleptAtParty)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.TribalBoss:
                        if (getInstance.wearingFullTribalGear)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.MasterAdventurer:
                        if (getInstance.allLocationsUnlocked)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.PoisonedMind:
                        if (getInstance.poisonFruitsEaten >= 10)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    // gotAllEndings is set in Update after this loop has run, so this entry
                    // unlocks one frame after the endings condition becomes true.
                    case InGameAchievementID.LEGEND:
                        if (getInstance.gotAllEndings)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Huh:
                        if (getInstance.confusedAShark)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.GoodBoy:
                        if (getInstance.gotPresent)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Festive:
                        if (getInstance.wearingSantaHat)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.SugarMakesYouSmarter:
                        if (getInstance.gingerbreadCookiesEaten >= 3)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.EscapePlan:
                        if (getInstance.escapedIsland)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.HowIsThisGood:
                        if (getInstance.gotSick)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.DrugAddict:
                        if (getInstance.ateAllDrugs)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Infestation:
                        if (getInstance.killedShroomBoss)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Master:
                        if (getInstance.hasChineseGear)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.BadLifeChoices:
                        if (getInstance.darkBeingsKilled >= 20)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Yummy:
                        if (getInstance.ateOrange)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.ALegendAmongUs:
                        if (getInstance.creaturesKilledWithLegendarySword >= 20)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.Disaster:
                        if (getInstance.frozeWithToque)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.OfficialTrader:
                        if (getInstance.itemsSoldAtMarket >= 100)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.BeeAngry:
                        if (getInstance.angryBeesKilled >= 100)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.PumpkinOffender:
                        if (getInstance.offendedPumpkin)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.SecretAccess:
                        if (getInstance.enteredHillsTower)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                    case InGameAchievementID.AppleCollector:
                        if (getInstance.hasAllAppleTypes)
                        {
                            UnlockAchievement(achievement.identification);
                        }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// The order of this table is part of the save format. Load copies saved unlock flags back by
    /// position, not by id, so inserting or reordering entries moves saved unlocks onto different
    /// achievements. Each entry pairs an in-game id with the Steam id that UnlockAchievement
    /// forwards.
    /// </summary>
    InGameAchievement[] achievements = new[]
    {
        new InGameAchievement(InGameAchievementID.ChefsHelper, "Chef's Helper", "Complete all quests from Chef El Franko.", "Chef", Achievement.CHEF_QUESTS_COMPLETE, false),

        new InGameAchievement(InGameAchievementID.AccompliceInCrime, "Accomplice In Crime", "Bail the Hobo out of prison.", "Hobo", Achievement.BAIL_HOBO, false),

        new InGameAchievement(InGameAchievementID.MoneyToSpare, "Money to Spare", "Buy a total of 10 burgers in a single playthrough.", "Rich", Achievement.BUY_BURGERS, false),

        new InGameAchievement(InGameAchievementID.RichMan, "Rich Man", "Save up a total of 500 coins.", "Money", Achievement.OWN_500_COINS, false),

        new InGameAchievement(InGameAchievementID.SpiderSlayer, "Spider Slayer", "Kill 10 Spiders in a single playthrough.", "Spider", Achievement.KILL_SPIDERS, false),

        new InGameAchievement(InGameAchievementID.HawaiianParty, "Hawaiian Party", "Complete all quests from the hawaiian girl.", "Coconut", Achievement.COCONUT_QUESTS_COMPLETE, false),

        new InGameAchievement(InGameAchievementID.CozyAndWarm, "Cozy and Warm", "Equip the Boarskin hat.", "Hat", Achievement.GET_BOARSKIN_HAT, false),

        new InGameAchievement(InGameAchievementID.JumpOfFaith, "Jump of Faith", "Get the watermelon.", "Mellon", Achievement.GET_MELON, false),

        new InGameAchievement(InGameAchievementID.ALittleBlueFriend, "A Little Blue Friend", "Catch the Blue Gweed.", "Gweed", Achievement.CATCH_B_GWEED, false),

        new InGameAchievement(InGameAchievementID.HelmetOfVictory, "Helmet of Victory.", "Kill The Florp General Boss.", "General", Achievement.KILL_FLORP_GENERAL, false),

        new InGameAchievement(InGameAchievementID.ALittleGreenFriend, "A Little Green Friend", "Catch the Green Gweed.", "GGweed", Achievement.CATCH_G_GWEED, false),

        new InGameAchievement(InGameAchievementID.War, "War", "Cause a war.", "Umbees", Achievement.UMBEE_BATTLE, false),

        new InGameAchievement(InGameAchievementID.AirshipEngineer, "Airship Engineer", "Complete all quests from Master Mclean.", "Mclean", Achievement.MCLEAN_QUESTS_COMPLETE, false),

        new InGameAchievement(InGameAchievementID.MasterOfTheSkies, "Master of the Skies", "Kill the Pirate Boss.", "Pirate", Achievement.KILL_PIRATE_BOSS, false),

        new InGameAchievement(InGameAchievementID.JubileeJam, "Jubilee Jam", "Complete all quests from Frank.", "Jam", Achievement.FRANK_QUESTS_COMPLETE, false),

        new InGameAchievement(InGameAchievementID.Luck, "Luck", "Earn 40 coins from sheer luck.", "Luck", Achievement.NEW_ACHIEVEMENT_1_15, false),

        new InGameAchievement(InGameAchievementID.HalfLife, "Half Life", "Get reduced to using a crowbar.", "CrowBar", Achievement.NEW_ACHIEVEMENT_1_16, false),

        new InGameAchievement(InGameAchievementID.SailingIsFun, "Sailing Is Fun", "Complete all quests from the two fishers.", "Fisher", Achievement.NEW_ACHIEVEMENT_1_17, false),

        new InGameAchievement(InGameAchievementID.OldMan, "Old Man", "Eat 100 plums.", "Plum", Achievement.NEW_ACHIEVEMENT_1_18, false),

        new InGameAchievement(InGameAchievementID.ReadyToMine, "Ready to Mine", "Dress up in full mining gear.", "Miner", Achievement.NEW_ACHIEVEMENT_1_19, false),

        new InGameAchievement(InGameAchievementID.HostilePet, "Hostile Pet", "Lure a crow home with you.", "Crow", Achievement.NEW_ACHIEVEMENT_1_20, false),

        new InGameAchievement(InGameAchievementID.BadPlanning, "Bad Planning", "Kill a florp minion with a wooden sword.", "Florp", Achievement.NEW_ACHIEVEMENT_1_21, false),

        new InGameAchievement(InGameAchievementID.HoneyIsYummy, "Honey Is Yummy", "Eat some honey.", "Bees", Achievement.NEW_ACHIEVEMENT_1_22, false),

        new InGameAchievement(InGameAchievementID.SaveTheBestForLast, "Save The Best For Last", "Beat the game with the God Apple in your inventory.", "Apple", Achievement.NEW_ACHIEVEMENT_1_23, false),

        new InGameAchievement(InGameAchievementID.Passcode, "Passcode", "Find out the secret code.", "Code", Achievement.NEW_ACHIEVEMENT_1_24, false),

        new InGameAchievement(InGameAchievementID.FlyingColours, "Flying Colours", "Have all the three types of butterfly at the same time.", "Butterflies", Achievement.NEW_ACHIEVEMENT_1_25, false),

        new InGameAchievement(InGameAchievementID.CrabbySlayer, "Crabby Slayer", "Kill 5 Crabbies in a single playthrough.", "Crabby", Achievement.NEW_ACHIEVEMENT_1_26, false),

        new InGameAchievement(InGameAchievementID.Level10, "Level 10", "Reach level 10.", "Lvl10", Achievement.NEW_ACHIEVEMENT_1_27, false),

        new InGameAchievement(InGameAchievementID.DoubleJump, "Double Jump", "Get the Candy.", "Candy", Achievement.NEW_ACHIEVEMENT_1_28, false),

        new InGameAchievement(InGameAchievementID.FlowerHunt, "Flower Hunt", "Complete all quests from the Florist.", "Flowers", Achievement.NEW_ACHIEVEMENT_1_29, false),

        new InGameAchievement(InGameAchievementID.Plagiarism, "Plagiarism", "Help start a new line of jam.", "JamPlag", Achievement.NEW_ACHIEVEMENT_1_30, false),

        new InGameAchievement(InGameAchievementID.GreenAndSlimy, "Green and Slimy", "Clear the swamp of its frogs.", "Frog", Achievement.NEW_ACHIEVEMENT_1_31, false),

        new InGameAchievement(InGameAchievementID.SpicketGlue, "Spicket Glue", "Complete all quests for the Glue Maker.", "SpicketGlue", Achievement.NEW_ACHIEVEMENT_2_0, false),

        new InGameAchievement(InGameAchievementID.Dreamer, "Dreamer", "Visit Dream Land.", "Zeeloo", Achievement.NEW_ACHIEVEMENT_2_1, false),

        new InGameAchievement(InGameAchievementID.ALittleMagentaFriend, "A Little Magenta Friend", "Catch the magenta Gweed.", "MGweed", Achievement.NEW_ACHIEVEMENT_2_2, false),

        new InGameAchievement(InGameAchievementID.BridgeBuilder, "Bridge Builder", "Complete all quests for the Builder.", "Hammer", Achievement.NEW_ACHIEVEMENT_2_3, false),

        new InGameAchievement(InGameAchievementID.DeepAndDark, "Deep and Dark", "Kill the VeeZofooz Boss.", "Veez", Achievement.NEW_ACHIEVEMENT_2_4, false),

        new InGameAchievement(InGameAchievementID.RedAndMushy, "Red and Mushy", "Kill 10 Shroom Slimes.", "Shroom", Achievement.NEW_ACHIEVEMENT_2_5, false),

        new InGameAchievement(InGameAchievementID.GlowingHead, "Glowing Head", "Eat 20 Glowfruits.", "GlowFruit", Achievement.NEW_ACHIEVEMENT_2_6, false),

        new InGameAchievement(InGameAchievementID.Pirate, "Pirate", "Steal money while dressed as a pirate.", "DressPirate", Achievement.NEW_ACHIEVEMENT_2_7, false),

        new InGameAchievement(InGameAchievementID.SpiderOrCricket, "Spider or Cricket", "Kill 20 Spickets.", "Spicket", Achievement.NEW_ACHIEVEMENT_2_8, false),

        new InGameAchievement(InGameAchievementID.Level20, "Level 20", "Reach level 20.", "Lvl20", Achievement.NEW_ACHIEVEMENT_2_9, false),

        new InGameAchievement(InGameAchievementID.Persuasion, "Persuasion", "Make a Deal with the Florp General Boss.", "Deal", Achievement.NEW_ACHIEVEMENT_2_10, false),

        new InGameAchievement(InGameAchievementID.ALittleYellowFriend, "A Little Yellow Friend", "Catch the Yellow Gweed.", "YGweed", Achievement.NEW_ACHIEVEMENT_2_11, false),

        new InGameAchievement(InGameAchievementID.SpookyTree, "Spooky Tree", "Dress up in full aztek gear.", "Tribe", Achievement.NEW_ACHIEVEMENT_2_12, false),

        new InGameAchievement(InGameAchievementID.Archer, "Archer", "Make 30 kills with a bow.", "Bow", Achievement.NEW_ACHIEVEMENT_2_13, false),

        new InGameAchievement(InGameAchievementID.Winner, "Winner", "Win the Daily Prize 3 times.", "DailySpin", Achievement.NEW_ACHIEVEMENT_2_14, false),

        new InGameAchievement(InGameAchievementID.Addiction, "Addiction", "Buy a total of 100 tickets.", "Addiction", Achievement.NEW_ACHIEVEMENT_2_15, false),

        new InGameAchievement(InGameAchievementID.LuckyThing, "Lucky Thing", "Win the Jackpot!", "Jackpot", Achievement.NEW_ACHIEVEMENT_2_16, false),

        new InGameAchievement(InGameAchievementID.Pyromaniac, "Pyromaniac", "Light 50 creatures on fire.", "Pyro", Achievement.NEW_ACHIEVEMENT_2_17, false),

        new InGameAchievement(InGameAchievementID.StoneDestructor, "Stone Destructor", "Defeat the Rokinight Boss.", "StoneDes", Achievement.NEW_ACHIEVEMENT_2_18, false),

        new InGameAchievement(InGameAchievementID.HiveQueen, "Hive Queen", "Defeat the Queen Bee Boss.", "Queen", Achievement.NEW_ACHIEVEMENT_2_19, false),

        new InGameAchievement(InGameAchievementID.BigBadBird, "Big Bad Bird", "Defeat Big Blue.", "BB", Achievement.NEW_ACHIEVEMENT_2_20, false),

        new InGameAchievement(InGameAchievementID.Cursed, "Cursed", "Gain Access to the Sunken Temple.", "Temple", Achievement.NEW_ACHIEVEMENT_2_21, false),

        new InGameAchievement(InGameAchievementID.RockOn, "Rock On", "Capture the Florp General.", "Bomber", Achievement.NEW_ACHIEVEMENT_2_22, false),

        new InGameAchievement(InGameAchievementID.QuestionMarks, "???", "Kill it.", "Jelly", Achievement.NEW_ACHIEVEMENT_2_23, false),

        new InGameAchievement(InGameAchievementID.Creepy, "Creepy", "Get the bloody knife.", "Blood", Achievement.NEW_ACHIEVEMENT_2_24, false),

        new InGameAchievement(InGameAchievementID.OldTimer, "Old Timer", "Discover the Sepia effect.", "Sepia", Achievement.NEW_ACHIEVEMENT_2_25, false),

        new InGameAchievement(InGameAchievementID.StingingEtle, "Stinging Etle", "Kill 10 Etle with the Bee Blade.", "Etle", Achievement.NEW_ACHIEVEMENT_2_26, false),

        new InGameAchievement(InGameAchievementID.DefaultBreakfast, "Default Breakfast", "Eat Bacon and Eggs together.", "Bacon", Achievement.NEW_ACHIEVEMENT_2_27, false),

        new InGameAchievement(InGameAchievementID.GoldenTree, "Golden Tree", "Find and equip all the secret Golden Gear.", "Golden", Achievement.NEW_ACHIEVEMENT_2_28, false),

        new InGameAchievement(InGameAchievementID.BadTree, "Bad Tree", "Disobey Mr. Tutorial in every way possible.", "Dis", Achievement.NEW_ACHIEVEMENT_2_29, false),

        new InGameAchievement(InGameAchievementID.BuDieNotBuddy, "Bu Die Not Buddy", "Harvest 20 Budi plants.", "Budi", Achievement.NEW_ACHIEVEMENT_2_30, false),

        new InGameAchievement(InGameAchievementID.Elite, "Elite", "Wear the golden hat while being a gold colored tree.", "Goldhat", Achievement.NEW_ACHIEVEMENT_2_31, false),

        new InGameAchievement(InGameAchievementID.MidnightCruise, "Midnight Cruise", "Go sailing at night.", "Moon", Achievement.NEW_ACHIEVEMENT_3_0, false),

        new InGameAchievement(InGameAchievementID.PackRat, "Pack Rat", "Have a full inventory and backpack.", "Packrat", Achievement.NEW_ACHIEVEMENT_3_1, false),

        new InGameAchievement(InGameAchievementID.IHateThem, "I Hate Them", "Kill 100 Piranhas.", "PIR", Achievement.NEW_ACHIEVEMENT_3_2, false),

        new InGameAchievement(InGameAchievementID.StingingHurts, "Stinging Hurts", "Kill 20 Scorpions.", "Scorp", Achievement.NEW_ACHIEVEMENT_3_3, false),

        new InGameAchievement(InGameAchievementID.HeHatesYou, "He Hates You", "Level your Luck stat to level 10.", "Spanish", Achievement.NEW_ACHIEVEMENT_3_4, false),

        new InGameAchievement(InGameAchievementID.BasicallyAFarmer, "Basically a Farmer", "Reach level 50.", "LVL50", Achievement.NEW_ACHIEVEMENT_3_5, false),

        new InGameAchievement(InGameAchievementID.SlumberParty, "Slumber Party", "Have a sleep over at a party.", "Slumber", Achievement.NEW_ACHIEVEMENT_3_6, false),

        new InGameAchievement(InGameAchievementID.TribalBoss, "Tribal Boss", "Equip full tribal gear.", "Tribal", Achievement.NEW_ACHIEVEMENT_3_7, false),

        new InGameAchievement(InGameAchievementID.MasterAdventurer, "Master Adventurer ", "Explore all the locations on the map.", "Explorer", Achievement.NEW_ACHIEVEMENT_3_8, false),

        new InGameAchievement(InGameAchievementID.PoisonedMind, "Poisoned Mind", "Eat 10 poison fruit.", "POI", Achievement.NEW_ACHIEVEMENT_3_9, false),

        new InGameAchievement(InGameAchievementID.LEGEND, "LEGEND", "Get every ending.", "WINGAME", Achievement.NEW_ACHIEVEMENT_3_10, false),

        new InGameAchievement(InGameAchievementID.Huh, "Huh?", "Confuse a shark.", "Shark", Achievement.NEW_ACHIEVEMENT_3_11, false),

        new InGameAchievement(InGameAchievementID.GoodBoy, "Good Boy", "Get a present from Santa.", "Gift", Achievement.NEW_ACHIEVEMENT_3_12, false),

        new InGameAchievement(InGameAchievementID.Festive, "Festive", "Equip the Santa hat.", "SantaHat", Achievement.NEW_ACHIEVEMENT_3_13, false),

        new InGameAchievement(InGameAchievementID.SugarMakesYouSmarter, "Sugar Makes You Smarter?", "Eat 3 Gingerbread Formongers.", "Cookie", Achievement.NEW_ACHIEVEMENT_3_14, false),

        new InGameAchievement(InGameAchievementID.EscapePlan, "Escape Plan", "Help the Formongers Escape Formagetus.", "EscapePlan", Achievement.NEW_ACHIEVEMENT_3_15, false),

        new InGameAchievement(InGameAchievementID.HowIsThisGood, "How Is This Good?", "Get Sick.", "Sick", Achievement.NEW_ACHIEVEMENT_3_16, false),

        new InGameAchievement(InGameAchievementID.DrugAddict, "Drug Addict", "Try each type of pill.", "Druggy", Achievement.NEW_ACHIEVEMENT_3_17, false),

        new InGameAchievement(InGameAchievementID.Infestation, "Infestation", "Defeat the Mutated Formonger.", "ShroomBoss", Achievement.NEW_ACHIEVEMENT_3_18, false),

        new InGameAchievement(InGameAchievementID.Master, "Master", "Dress up in Chinese warrior gear. ", "ChineseGear", Achievement.NEW_ACHIEVEMENT_3_19, false),

        new InGameAchievement(InGameAchievementID.BadLifeChoices, "Bad Life Choices", "Kill 20 Dark Beings...", "SmokerLife", Achievement.NEW_ACHIEVEMENT_3_20, false),

        new InGameAchievement(InGameAchievementID.Yummy, "Yummy", "Eat an orange.", "OFruity", Achievement.NEW_ACHIEVEMENT_3_21, false),

        new InGameAchievement(InGameAchievementID.ALegendAmongUs, "A Legend Among Us", "Get 20 kills with the Legendary Sword..", "LegendSword", Achievement.NEW_ACHIEVEMENT_3_22, false),

        new InGameAchievement(InGameAchievementID.Disaster, "Disaster", "Freeze to death with a warm hat on.", "ToqueFreeze", Achievement.NEW_ACHIEVEMENT_3_23, false),

        new InGameAchievement(InGameAchievementID.OfficialTrader, "Official Trader", "Sell 100 items at the market.", "MarketMan", Achievement.NEW_ACHIEVEMENT_3_24, false),

        new InGameAchievement(InGameAchievementID.BeeAngry, "Bee Angry", "Kill 100 angry bees.", "AngryBeeKiller", Achievement.NEW_ACHIEVEMENT_3_25, false),

        new InGameAchievement(InGameAchievementID.PumpkinOffender, "Pumpkin Offender", "Offend a Pumpkin.", "OffendPumpkin", Achievement.NEW_ACHIEVEMENT_3_26, false),

        new InGameAchievement(InGameAchievementID.SecretAccess, "Secret Access", "Gain access to the Hills Tower.", "HillsTower", Achievement.NEW_ACHIEVEMENT_3_27, false),

        new InGameAchievement(InGameAchievementID.AppleCollector, "Apple Collector", "Have all the colors of apples at the same time.", "AppleCollector", Achievement.NEW_ACHIEVEMENT_3_28, false),
    };

    #region Stat variables

    /// <summary>
    /// Not part of the save data. It stays false until the delayed Initialize call runs, and
    /// UnlockAchievement reads it to suppress popups.
    /// </summary>
    bool initialized;
    /// <summary>
    /// Other scripts write these public stats directly. Here they are only read by AchievementCheck
    /// and Update and copied field by field in Save and Load. A new stat needs a matching field in
    /// the save data class and a line in both Save and Load, or it will silently reset each launch.
    /// </summary>
    public bool doneAllChefQuests;
    public bool bailedTheHobo;
    public int burgersBought;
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
    /// <summary>
    /// This is the counter the Luck case compares with 40. It is separate from the luck stat that
    /// ExperienceManager holds.
    /// </summary>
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
    /// <summary>
    /// Only part of the Pyromaniac total: CreaturesKilledWithFire adds the fire kills reported by
    /// EntitiesManager to it.
    /// </summary>
    public int mobsSetOnFire;
    public bool killedRockzinBoss;
    public bool defeatedBigBadBlue;
    public bool defeatedQueenBee;
    public bool enteredSunkenTemple;
    public bool capturedFlorpGeneral;
    public bool defeatedJellyBoss;
    public bool gotBloodyKnife;
    public bool discoveredSepia;
    public int etlesKilled;
    public bool ateDefaultBreakfast;
    public bool hasFullGoldGear;
    /// <summary>
    /// Read both by Initialize, which sends the Steam unlock after a load, and by the BadTree case.
    /// </summary>
    public bool disobeyedMrTut;
    public int buddisCollected;
    public bool elite;
    public bool sailedAtNight;
    public bool inventoryAndBackpackFull;
    public int piranhasKilled;
    public int scorpionsKilled;
    public bool sleptAtParty;
    public bool wearingFullTribalGear;
    public bool allLocationsUnlocked;
    public int poisonFruitsEaten;
    /// <summary>
    /// Set by Update from the story flags or the four ending achievements, and read by the LEGEND
    /// case. Nothing in this class sets it back to false.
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
    public bool hasAllAppleTypes;

    #endregion

    /// <summary>
    /// Builds a new save object each time, copies the sepia state, the table and every stat into
    /// it, and serializes it over a stream from SData. The sepiaOn and UnlockAchievement members
    /// are the only callers in this class.
    /// </summary>
    void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = SData.CreateRoot("Stats and Achievements.secure");
        StatsAndAchievementsSaveData data = new StatsAndAchievementsSaveData();

        

        // Reads the live camera state through the getter, so the saved value is whatever the
        // SepiaTone component shows at this moment.
        data.sepiaOn = sepiaOn;
        // Array.Clone makes a shallow copy: a new array holding the same entry objects. The
        // serialized flags are therefore the current in-memory ones.
        data.achievements = (InGameAchievement[])achievements.Clone();
        
        // Each stat is copied under the same name. Load reads the same names back, so the two
        // lists have to stay in step.
        data.doneAllChefQuests = doneAllChefQuests;
        data.bailedTheHobo = bailedTheHobo;
        data.burgersBought = burgersBought;
        data.spidersKilled = spidersKilled;
        data.doneAllCoconutQuests = doneAllCoconutQuests;
        data.gotBoarSkinHat = gotBoarSkinHat;
        data.gotMelon = gotMelon;
        data.caughtBlueGweed = caughtBlueGweed;
        data.killedGeneral = killedGeneral;
        data.caughtGreenGweed = caughtGreenGweed;
        data.gotUmbeesToFight = gotUmbeesToFight;
        data.doneAllMcleanQuests = doneAllMcleanQuests;
        data.killedPirate = killedPirate;
        data.doneAllChefSonQuests = doneAllChefSonQuests;
        data.luckCoins = luckCoins;
        data.usedCrowBar = usedCrowBar;
        data.wentSailing = wentSailing;
        data.plumsEaten = plumsEaten;
        data.hasFullMinerGear = hasFullMinerGear;
        data.crowLured = crowLured;
        data.killedMiniFlorpWithWoodenSword = killedMiniFlorpWithWoodenSword;
        data.ateHoney = ateHoney;
        data.beatGameWithGodApple = beatGameWithGodApple;
        data.foundPassCode = foundPassCode;
        data.hadButterflies = hadButterflies;
        data.crabsKilled = crabsKilled;
        data.gotCandy = gotCandy;
        data.doneAllFloristQuests = doneAllFloristQuests;
        data.MadeJamForBoth = MadeJamForBoth;
        data.frogsCaught = frogsCaught;
        data.doneSpicketGlue = doneSpicketGlue;
        data.dreamed = dreamed;
        data.caughtMagentaGweed = caughtMagentaGweed;
        data.builtBridge = builtBridge;
        data.killedVeeZofooz = killedVeeZofooz;
        data.shroomsKilled = shroomsKilled;
        data.glowFruitsEaten = glowFruitsEaten;
        data.stoleMoneyAsPirate = stoleMoneyAsPirate;
        data.spicketsKilled = spicketsKilled;
        data.madeDealWithFlorpGeneral = madeDealWithFlorpGeneral;
        data.caughtYellowGweed = caughtYellowGweed;
        data.dressedUpInSpookyGear = dressedUpInSpookyGear;
        data.bowKills = bowKills;
        data.dailyPrizesWon = dailyPrizesWon;
        data.ticketsBought = ticketsBought;
        data.wonJackpot = wonJackpot;
        data.mobsSetOnFire = mobsSetOnFire;
        data.killedRockzinBoss = killedRockzinBoss;
        data.defeatedQueenBee = defeatedQueenBee;
        data.defeatedBigBadBlue = defeatedBigBadBlue;
        data.enteredSunkenTemple = enteredSunkenTemple;
        data.capturedFlorpGeneral = capturedFlorpGeneral;
        data.defeatedJellyBoss = defeatedJellyBoss;
        data.gotBloodyKnife = gotBloodyKnife;
        data.discoveredSepia = discoveredSepia;
        data.etlesKilled = etlesKilled;
        data.ateDefaultBreakfast = ateDefaultBreakfast;
        data.hasFullGoldGear = hasFullGoldGear;
        data.disobeyedMrTut = disobeyedMrTut;
        data.buddisCollected = buddisCollected;
        data.elite = elite;
        data.sailedAtNight = sailedAtNight;
        data.inventoryAndBackpackFull = inventoryAndBackpackFull;
        data.piranhasKilled = piranhasKilled;
        data.scorpionsKilled = scorpionsKilled;
        data.sleptAtParty = sleptAtParty;
        data.wearingFullTribalGear = wearingFullTribalGear;
        data.allLocationsUnlocked = allLocationsUnlocked;
        data.poisonFruitsEaten = poisonFruitsEaten;
        data.gotAllEndings = gotAllEndings;
        data.confusedAShark = confusedAShark;
        data.gotPresent = gotPresent;
        data.wearingSantaHat = wearingSantaHat;
        data.gingerbreadCookiesEaten = gingerbreadCookiesEaten;
        data.escapedIsland = escapedIsland;
        data.gotSick = gotSick;
        data.ateAllDrugs = ateAllDrugs;
        data.killedShroomBoss = killedShroomBoss;
        data.hasChineseGear = hasChineseGear;
        data.darkBeingsKilled = darkBeingsKilled;
        data.ateOrange = ateOrange;
        data.creaturesKilledWithLegendarySword = creaturesKilledWithLegendarySword;
        data.frozeWithToque = frozeWithToque;
        data.itemsSoldAtMarket = itemsSoldAtMarket;
        data.angryBeesKilled = angryBeesKilled;
        data.offendedPumpkin = offendedPumpkin;
        data.enteredHillsTower = enteredHillsTower;
        data.hasAllAppleTypes = hasAllAppleTypes;

        // BinaryFormatter writes the whole object graph, including each cloned achievement entry,
        // so every type it reaches must be serializable.
        bf.Serialize(file, data);
        file.Close();
    }

    /// <summary>
    /// Lets other code re-read the save file through the shared instance. The file's values replace
    /// the in-memory stats and unlock flags.
    /// </summary>
    public static void LoadStatic()
    {
        getInstance.Load();
    }

    /// <summary>
    /// If no file exists yet, nothing changes: stats keep their field defaults and the table keeps
    /// the flags it was built with.
    /// </summary>
    public void Load()
    {
        if (SData.ExistsRoot("Stats and Achievements.secure"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder must be set before Deserialize. Every type name in the stream is then
            // checked by SaveDataBinder, and a refused name makes Deserialize throw.
            bf.Binder = new SaveDataBinder();
            FileStream file = SData.OpenRoot("Stats and Achievements.secure");
            StatsAndAchievementsSaveData data = (StatsAndAchievementsSaveData)bf.Deserialize(file);
            file.Close();

            // A save written without the achievements array leaves the current flags as they are
            // and still restores the stats below.
            if (data.achievements != null)
            {
                // Positions are matched one to one. Entry i in the file updates entry i in the
                // code table, whatever id either entry has.
                for (int i = 0; i < data.achievements.Length; i++)
                {
                    if (data.achievements[i] != null && achievements[i] != null)
                    {
                        // Only the unlock flag is taken from disk. Titles, descriptions and Steam
                        // ids always come from the table built in code.
                        achievements[i].Achieved = data.achievements[i].Achieved;
                    }
                }
            }
            doneAllChefQuests = data.doneAllChefQuests;
            bailedTheHobo = data.bailedTheHobo;
            burgersBought = data.burgersBought;
            spidersKilled = data.spidersKilled;
            doneAllCoconutQuests = data.doneAllCoconutQuests;
            gotBoarSkinHat = data.gotBoarSkinHat;
            gotMelon = data.gotMelon;
            caughtBlueGweed = data.caughtBlueGweed;
            killedGeneral = data.killedGeneral;
            caughtGreenGweed = data.caughtGreenGweed;
            gotUmbeesToFight = data.gotUmbeesToFight;
            doneAllMcleanQuests = data.doneAllMcleanQuests;
            killedPirate = data.killedPirate;
            doneAllChefSonQuests = data.doneAllChefSonQuests;
            luckCoins = data.luckCoins;
            usedCrowBar = data.usedCrowBar;
            wentSailing = data.wentSailing;
            plumsEaten = data.plumsEaten;
            hasFullMinerGear = data.hasFullMinerGear;
            crowLured = data.crowLured;
            killedMiniFlorpWithWoodenSword = data.killedMiniFlorpWithWoodenSword;
            ateHoney = data.ateHoney;
            beatGameWithGodApple = data.beatGameWithGodApple;
            foundPassCode = data.foundPassCode;
            hadButterflies = data.hadButterflies;
            crabsKilled = data.crabsKilled;
            gotCandy = data.gotCandy;
            doneAllFloristQuests = data.doneAllFloristQuests;
            MadeJamForBoth = data.MadeJamForBoth;
            frogsCaught = data.frogsCaught;
            doneSpicketGlue = data.doneSpicketGlue;
            dreamed = data.dreamed;
            caughtMagentaGweed = data.caughtMagentaGweed;
            builtBridge = data.builtBridge;
            killedVeeZofooz = data.killedVeeZofooz;
            shroomsKilled = data.shroomsKilled;
            glowFruitsEaten = data.glowFruitsEaten;
            stoleMoneyAsPirate = data.stoleMoneyAsPirate;
            spicketsKilled = data.spicketsKilled;
            madeDealWithFlorpGeneral = data.madeDealWithFlorpGeneral;
            caughtYellowGweed = data.caughtYellowGweed;
            dressedUpInSpookyGear = data.dressedUpInSpookyGear;
            bowKills = data.bowKills;
            dailyPrizesWon = data.dailyPrizesWon;
            ticketsBought = data.ticketsBought;
            wonJackpot = data.wonJackpot;
            mobsSetOnFire = data.mobsSetOnFire;
            killedRockzinBoss = data.killedRockzinBoss;
            defeatedQueenBee = data.defeatedQueenBee;
            defeatedBigBadBlue = data.defeatedBigBadBlue;
            enteredSunkenTemple = data.enteredSunkenTemple;
            capturedFlorpGeneral = data.capturedFlorpGeneral;
            defeatedJellyBoss = data.defeatedJellyBoss;
            gotBloodyKnife = data.gotBloodyKnife;
            discoveredSepia = data.discoveredSepia;
            etlesKilled = data.etlesKilled;
            ateDefaultBreakfast = data.ateDefaultBreakfast;
            hasFullGoldGear = data.hasFullGoldGear;
            disobeyedMrTut = data.disobeyedMrTut;
            buddisCollected = data.buddisCollected;
            elite = data.elite;
            sailedAtNight = data.sailedAtNight;
            inventoryAndBackpackFull = data.inventoryAndBackpackFull;
            piranhasKilled = data.piranhasKilled;
            scorpionsKilled = data.scorpionsKilled;
            sleptAtParty = data.sleptAtParty;
            wearingFullTribalGear = data.wearingFullTribalGear;
            allLocationsUnlocked = data.allLocationsUnlocked;
            poisonFruitsEaten = data.poisonFruitsEaten;
            gotAllEndings = data.gotAllEndings;
            confusedAShark = data.confusedAShark;
            gotPresent = data.gotPresent;
            wearingSantaHat = data.wearingSantaHat;
            gingerbreadCookiesEaten = data.gingerbreadCookiesEaten;
            escapedIsland = data.escapedIsland;
            gotSick = data.gotSick;
            ateAllDrugs = data.ateAllDrugs;
            killedShroomBoss = data.killedShroomBoss;
            hasChineseGear = data.hasChineseGear;
            darkBeingsKilled = data.darkBeingsKilled;
            ateOrange = data.ateOrange;
            creaturesKilledWithLegendarySword = data.creaturesKilledWithLegendarySword;
            frozeWithToque = data.frozeWithToque;
            itemsSoldAtMarket = data.itemsSoldAtMarket;
            angryBeesKilled = data.angryBeesKilled;
            offendedPumpkin = data.offendedPumpkin;
            enteredHillsTower = data.enteredHillsTower;
            hasAllAppleTypes = data.hasAllAppleTypes;
            // Restored last because the sepiaOn setter calls Save. If it ran earlier, that save
            // would write the defaults of every stat not yet restored and overwrite the values
            // just read.
            sepiaOn = data.sepiaOn;
        }
    }

    // Only lets the save file name the game's own types and plain value types.
    internal sealed class SaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// Called by BinaryFormatter for each type named in the stream. It either returns the
        /// resolved type or throws, which ends the whole Deserialize call.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Builds an assembly-qualified name from the two parts the stream supplies.
            // Type.GetType returns null when the type cannot be found.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                // An unknown or refused type makes loading fail with SerializationException. Load
                // has no catch, so the exception propagates out of Load and out of Awake.
                throw new SerializationException("Unexpected type in save data: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// Decides recursively whether a resolved type may be built from the save file.
        /// </summary>
        static bool IsAllowed(Type type)
        {
            // Arrays are judged by their element type, so InGameAchievement[] passes because of
            // its element. A jagged int[][] passes by recursing twice down to int.
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            // Any type from the assembly that holds the save data class is accepted as a whole,
            // with no check on its members.
            if (type.Assembly == typeof(StatsAndAchievementsSaveData).Assembly)
            {
                return true;
            }
            // Generic types from System.Collections.Generic pass only when every type argument
            // passes. List<int> is accepted, while Dictionary<string, object> is refused because
            // object fails the last rule.
            if (type.IsGenericType && type.Namespace == "System.Collections.Generic")
            {
                return Array.TrueForAll(type.GetGenericArguments(), IsAllowed);
            }
            // The base case: primitives such as bool, int and float, any enum, string and decimal.
            // Everything else is refused.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal);
        }
    }
}
