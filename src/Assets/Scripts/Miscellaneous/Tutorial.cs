/*
 * Runs the scripted first-play tutorial as a stage machine keyed by d. ShowPrompt asks whether to
 * play, and accepting locks doors, pickups, inventory and menus and starts stage 1. Update
 * advances one stage each time its player condition holds while no voice-over is playing or
 * paused. Each stage plays a numbered clip and schedules subtitles, arrows and one unlock with
 * Invoke, until Finish opens the remaining doors, removes the barriers and sets done. Separate
 * zone checks play a leave-bounds clip and raise barriers.
 */
using UnityEngine;
using VelsaVel.EasyAudio;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. The static members fall back to doing nothing, or to allowing the map, when no
    /// Tutorial exists.
    /// </summary>
    private static Tutorial instance;


    public GameObject arrow1;
    public GameObject arrow2;
    public GameObject arrow2B;
    public GameObject arrow3;
    public GameObject arrow4;
    public GameObject arrow5;
    public GameObject arrow6;
    public GameObject arrow7;
    public GameObject arrow8;
    public GameObject arrow9bee;
    public GameObject arrow10bee;
    public GameObject arrow11bee;
    public GameObject arrow11Mine;
    public GameObject arrow12;
    public GameObject arrow13;


    public GiveItemNew cap;
    public GiveItemNew wristBand;
    public GiveMoney moneyBag;


    public SwitchScene roomDoor;
    public SpriteRenderer roomScene;
    [SerializeField] private InteractableStorage mainRoomStorage;


    public SwitchScene livingRoomDoor;
    public SpriteRenderer livingRoomScene;
    public GiveItemNew axe;


    public SpriteRenderer beeZone;
    public SpriteRenderer aboveMineZone;
    public SpriteRenderer inMineZone;
    public BaseCreature[] bees;


    public SpriteRenderer yardScene;
    public SpriteRenderer villageScene;
    public SwitchScene villageShopDoor;
    public GameObject barrier1;
    public GameObject barrier2;
    public SpriteRenderer barrier1Zone;
    public SpriteRenderer barrier2Zone;


    public SwitchScene shedDoor;


    /// <summary>
    /// Indexed by clip number minus one in GetVoiceOverClip; numbers -16 and -17 use the two
    /// separate fields below instead.
    /// </summary>
    public AudioClip[] tutorialClips;
    public AudioClip tutorialClip16B,tutorialClip16C;
    public AudioClip[] oldGuyAngerClips;
    public AudioClip[] leaveBoundsClips;


    /// <summary>
    /// Exclusive tag shared by every voice-over clip; IsPlayingAudioClip and the leave-bounds pause
    /// both refer to it.
    /// </summary>
    private const string audioClipsTag = "tutorial-voice-over";


    /// <summary>
    /// Also true while the voice-over is only paused, so stages stay on hold while a leave-bounds
    /// clip has paused it.
    /// </summary>
    public bool IsPlayingAudioClip => EasyAudioCore.IsPlaying(audioClipsTag) || EasyAudioCore.IsPaused(audioClipsTag);


    /// <summary>
    /// Current stage: 0 until the prompt is accepted, which hits the default case. Stages 1 to 15
    /// run in order, then -16 and -17 for the mine detour, then 16 to 18. Stage 19 has no case, so
    /// Update idles until Finish sets done.
    /// </summary>
    private int d;

    /// <summary>
    /// Read through IsWorldMapAllowed. LateStart clears it for a fresh run, and MapAllowed or
    /// declining the tutorial sets it again.
    /// </summary>
    private bool worldMapAllowed = true;

    /// <summary>
    /// aUsed and bUsed mark that each barrier zone has been entered once, deniedQuest records a
    /// denied quest, and done stops Update.
    /// </summary>
    private bool aUsed,bUsed, deniedQuest, done;


    /// <summary>
    /// True when every entry is null or dead; an empty array also counts as true.
    /// </summary>
    public bool killedBees { get {
            foreach (BaseCreature c in bees) {
                if (c != null && !c.IsDead) return false;
            }
            return true;
        } }






    public static bool IsWorldMapAllowed {
        // False only while a live Tutorial has worldMapAllowed cleared; with no instance the map
        // is allowed.
        get { return !(instance != null && !instance.worldMapAllowed); }
    }


    protected void Awake()
    {
        instance = this;


        // An existing main save marks the tutorial as done before any stage can start.
        if (SData.AccountMainSaveDataExists) done = true;


        Invoke("LateStart", 0.1f);
    }
    private void LateStart()
    {
        // A fresh run locks player control, inventory, the world map and the upgrade menu until
        // the prompt is answered. A finished one removes both barriers and deactivates this
        // object, so Update no longer runs.
        if (!done) {
            GameInfo.playerScript.allowed = false;
            PlayerInventory.SetAllowedDirectly(false);
            worldMapAllowed = false;
            UpgradeMenu.SetAllowed(false);
        } else {
            barrier1.SetActiveSafe(false);
            barrier2.SetActiveSafe(false);
            gameObject.SetActiveSafe(false);
        }
    }
    public static void ShowPrompt()
    {
        // Does nothing before a Tutorial has woken; the popup's answer goes to
        // OnPlayTutorialButtons.
        if (instance != null) {
            BasicPopupWindow.Show("Play Tutorial?", instance.OnPlayTutorialButtons);
        }
    }
    public void PlayClickAudio()
    {
        EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.ClickSmooth, volume: 1f, forcePlay: true,exclusiveTag:"", range: 120f, minDistance: 5f, maxDistance: 25f);
    }


    public static void OnDeniedQuest()
    {
        // Static entry for quest code; the null-conditional call skips it when no tutorial exists.
        instance?.OnDeniedQuestWork();
    }
    private void OnDeniedQuestWork()
    {
        // The anger clip plays only before done, but the denial is recorded either way and counts
        // toward the disobedience flag in Update.
        if (!done) {
            PlayAngerClip();
        }
        deniedQuest = true;
    }
    private void Update()
    {
        // Once done, neither stages nor barrier zones are checked.
        if (done) return;


        // Stage checks wait for the current voice-over to finish; the barrier checks further down
        // run every frame regardless.
        if (!IsPlayingAudioClip) {
            switch(d) {
                case 1:
                    // Stage 1 waits for horizontal speed above 0.5. The subtitle offsets from 5.8
                    // to 30.15 s follow clip 2.
                    if (GameInfo.playerScript.velocityAbs.x > 0.5f) {
                        Invoke("Arrow1T", 0.1f);
                        Invoke("Arrow1F", 5.5f);
                        Text3();
                        Invoke("Text4", 5.8f);
                        Invoke("Text5", 9f);
                        Invoke("Text6", 14.4f);
                        Invoke("Text7", 18.1f);
                        Invoke("Text8", 22.4f);
                        Invoke("Text9", 30.15f);
                        PlayClip(2);
                        d = 2;
                    }
                    break;


                case 2:
                    // Sprinting starts stage 2, which allows the pickups after 3 s and points at
                    // the hat after 8 s.
                    if (GameInfo.playerScript.sprinting) {
                        Invoke("TargetHat", 8f);
                        Invoke("AllowObjectsToBePickedUp", 3f);
                        Text10();
                        Invoke("Text11", 6f);
                        PlayClip(3);
                        d = 3;
                    }
                    break;


                case 3:
                    // Waits until cap compares equal to null, as a destroyed Unity object does,
                    // then hides the hat arrow and allows the inventory 2 s later.
                    if (cap == null) {
                        arrow2.SetActiveSafe(false);
                        Invoke("InventoryAllowed", 2f);
                        Text12();
                        Invoke("Text13", 6f);
                        PlayClip(4);
                        d = 4;
                    }
                    break;


                case 4:
                    if (PlayerInventory.IsActiveAndVisible) {
                        Text14();
                        Invoke("Text15", 6f);
                        PlayClip(5);
                        d = 5;
                    }
                    break;
                case 5:
                    // Waits until nothing is equipped in the Head slot. The bed arrow shows from
                    // 5.7 to 16.3 s, and the room door opens with the kitchen arrow at 34.95 s,
                    // after the door subtitles.
                    if (!PlayerInventory.IsAnyEquiped(VelsaVel.EasyInventory.ItemType.Head)) {
                        Text16();
                        Invoke("Text16B", 4.05f);
                        Invoke("Text16C", 7.45f);
                        Invoke("Text16D", 12.75f);
                        Invoke("Text16D", 12.75f);
                        Invoke("Text16E", 16.65f);
                        Invoke("Text16F", 21.45f);
                        Invoke("Text17", 26.8f);
                        Invoke("Text18", 28.4f);
                        Invoke("Text19", 33.35f);
                        Invoke("DisableSubtitles", 36.5f);
                        Invoke("TargetBed", 5.7f);
                        Invoke("UntargetBed", 16.3f);
                        Invoke("TargetKitchen", 34.95f);
                        PlayClip(6);
                        d = 6;
                    }
                    break;


                case 6:
                    // Leaving the room's sprite bounds counts as reaching the kitchen; the chest
                    // arrow follows 3 s later.
                    if (!roomScene.bounds.Contains(GameInfo.playerPos)) {
                        arrow3.SetActiveSafe(false);
                        Invoke("TargetChest", 3f);
                        Text20();
                        PlayClip(7);
                        d = 7;
                    }
                    break;


                case 7:
                    // mainRoomStorage must be assigned; the stage waits for its UI to be visible.
                    if (mainRoomStorage.IsUIVisible) {
                        arrow4.SetActiveSafe(false);
                        Text21();
                        PlayClip(8);
                        d = 8;
                    }
                    break;


                case 8:
                    // Waits for the inventory to hold item id 254; the world map is allowed 2.5 s
                    // later.
                    if (PlayerInventory.Contains(254)) {
                        Invoke("MapAllowed", 2.5f);
                        Text22();
                        PlayClip(9);
                        d = 9;
                    }
                    break;


                case 9:
                    if (WorldMap.IsActive) {
                        // The living-room door opens at 24 s, after the last map subtitle at 22.4
                        // s.
                        Invoke("TargetOutside", 24f);
                        Text23();
                        Invoke("Text24", 4.5f);
                        Invoke("Text25", 9.3f);
                        Invoke("Text26", 14.2f);
                        Invoke("Text27", 19f);
                        Invoke("Text28", 22.4f);
                        PlayClip(10);
                        d = 10;
                    }
                    break;


                case 10:
                    // Leaving the living room's bounds starts the axe stage; the axe becomes
                    // pickable, with its arrow, at 3.1 s.
                    if (!livingRoomScene.bounds.Contains(GameInfo.playerPos)) {
                        arrow5.SetActiveSafe(false);
                        Invoke("TargetAxe", 3.1f);
                        Text29();
                        PlayClip(11);
                        d = 11;
                    }
                    break;


                case 11:
                    // Same destroyed-or-null check as the cap. The east arrow is scheduled for 7.3
                    // s.
                    if (axe == null) {
                        arrow6.SetActiveSafe(false);
                        Invoke("TargetEast", 7.3f);
                        Text30();
                        Invoke("Text31", 5.4f);
                        Invoke("DisableSubtitles", 10f);
                        PlayClip(12);
                        d = 12;
                    }
                    break;


                case 12:
                    // From here on arrow7 follows, every frame, whether the player stands in the
                    // yard, overriding the activation by TargetEast. Entering beeZone starts the
                    // bee stage.
                    arrow7.SetActiveSafe(yardScene.bounds.Contains(GameInfo.playerPos));
                    if (beeZone.bounds.Contains(GameInfo.playerPos)) {
                        Invoke("Arrow8T", 4.8f);
                        Text32();
                        Invoke("Text33", 2.9f);
                        PlayClip(13);
                        d = 13;
                    }
                    break;


                case 13:
                    // Needs at least three entries in bees. Each of these arrows shows while its
                    // bee lives.
                    arrow9bee.SetActiveSafe(!bees[0].IsDead);
                    arrow10bee.SetActiveSafe(!bees[1].IsDead);
                    arrow11bee.SetActiveSafe(!bees[2].IsDead);
                    // arrow8 shows only when none of the three bee arrows is active in the
                    // hierarchy.
                    arrow8.SetActiveSafe(!arrow9bee.activeInHierarchy && !arrow10bee.activeInHierarchy && !arrow11bee.activeInHierarchy);


                    // killedBees covers the whole array, not only the first three. The upgrade
                    // menu is allowed 6 s later.
                    if (killedBees) {
                        Text34();
                        Invoke("Text35", 5.5f);
                        arrow8.SetActiveSafe(false);
                        arrow9bee.SetActiveSafe(false);
                        arrow10bee.SetActiveSafe(false);
                        arrow11bee.SetActiveSafe(false);


                        Invoke("StatsAllowedT", 6f);
                        PlayClip(14);
                        d = 14;
                    }
                    break;
                case 14:
                    // Waits for the upgrade menu to open.
                    if (UpgradeMenu.IsActive) {
                        Text36();
                        Invoke("Text37", 5.2f);
                        Invoke("Text38", 11f);
                        PlayClip(15);
                        d = 15;
                    }
                    break;
                case 15:
                    // Waits until no upgrade points remain, then jumps to -16 rather than 16 so
                    // the mine detour runs before the village.
                    if (ExperienceManager.UpgradePoints <= 0) {
                        Text39();
                        Invoke("DisableSubtitles", 5.5f);
                        PlayClip(16);
                        d = -16;
                    }
                    break;
                case -16:
                    // Entering aboveMineZone plays clip -16, which GetVoiceOverClip maps to
                    // tutorialClip16B, and shows the mine arrow after 2 s.
                    if (aboveMineZone.bounds.Contains(GameInfo.playerPos)) {
                        Text39B();
                        Invoke("Text39C", 1.5f);
                        Invoke("Text39D", 4.7f);
                        Invoke("Text39E", 10.5f);
                        Invoke("DisableSubtitles", 12.5f);
                        Invoke("Arrow11MineT", 2f);
                        PlayClip(-16);
                        d = -17;
                    }
                    break;
                case -17:
                    // Entering the mine hides its arrow, plays tutorialClip16C and resumes the
                    // main sequence at 16.
                    if (inMineZone.bounds.Contains(GameInfo.playerPos)) {
                        arrow11Mine.SetActive(false);
                        Invoke("Text39F", 0.2f);
                        Invoke("Text39G", 3.35f);
                        Invoke("Text39H", 6.4f);
                        Invoke("DisableSubtitles", 9.5f);
                        PlayClip(-17);
                        d = 16;
                    }
                    break;
                case 16:
                    if (villageScene.bounds.Contains(GameInfo.playerPos)) {
                        Invoke("Arrow12T", 3.5f);
                        Text40();
                        PlayClip(17);
                        d = 17;
                    }
                    break;
                case 17:
                    // Needs GrandpaShopNew.Instance to exist at this stage; any active quest index
                    // above 0 advances.
                    if (GrandpaShopNew.Instance.ActiveQuestIndex > 0) {
                        arrow12.SetActiveSafe(false);
                        Invoke("Arrow13T", 12.5f);
                        Text41();
                        Invoke("Text42", 7.8f);
                        PlayClip(18);
                        d = 18;
                    }
                    break;
                case 18:
                    if (QuestMenu.Instance != null && QuestMenu.Instance.IsVisible) {
                        arrow13.SetActiveSafe(false);
                        // d becomes 19, which has no case, and Finish runs 2 s later.
                        Invoke("Finish", 2f);
                        d = 19;
                    }
                    break;
                default: break;


            }
        }
        if (!aUsed) {
            // Each barrier zone triggers once. The leave-bounds clip plays, the barrier appears
            // 0.25 s later, and the flag keeps later frames from repeating it.
            if (barrier1Zone.bounds.Contains(GameInfo.playerPos)) {
                PlayLeaveBoundsClip();
                Invoke("Barrier1", 0.25f);
                aUsed = true;
            }
        }
        if (!bUsed) {
            if (barrier2Zone.bounds.Contains(GameInfo.playerPos)) {
                PlayLeaveBoundsClip();
                Invoke("Barrier2", 0.25f);
                bUsed = true;
            }
        }
        // Set once both barrier zones have been entered and a quest was denied, in any order. It
        // is set again each frame until done.
        if (aUsed && bUsed && deniedQuest) {
            StatsAndAchievements.getInstance.disobeyedMrTut = true;
        }
    }
    private void Finish()
    {
        // Sets done last, so Update stops from the next frame while the invoked subtitles still
        // run. The clear at 14 s works because done is true by then.
        Text43();
        Invoke("Text44", 3.8f);
        Invoke("Text45", 10.5f);
        Invoke("DisableSubtitles", 14f);
        PlayClip(19);
        villageShopDoor.allowed = true;
        shedDoor.allowed = true;
        barrier1.SetActiveSafe(false);
        barrier2.SetActiveSafe(false);
        done = true;
    }


    ///Tutorial arrows.
    private void StatsAllowedT()
    {
        UpgradeMenu.SetAllowed(true);
    }
    private void TargetHat()
    {
        arrow2.SetActiveSafe(true);
    }
    private void AllowObjectsToBePickedUp()
    {
        // Skips any pickup that already compares equal to null.
        if (cap != null) {
            cap.allowed = true;
        }
        if (wristBand != null) {
            wristBand.allowed = true;
        }
        if (moneyBag != null) {
            moneyBag.allowed = true;
        }
    }
    private void InventoryAllowed()
    {
        PlayerInventory.SetAllowedDirectly(true);
    }
    private void TargetBed()
    {
        arrow2B.SetActiveSafe(true);
    }
    private void UntargetBed()
    {
        arrow2B.SetActiveSafe(false);
    }
    private void TargetKitchen()
    {
        roomDoor.allowed = true;
        arrow3.SetActiveSafe(true);
    }
    private void TargetChest()
    {
        arrow4.SetActiveSafe(true);
    }
    private void TargetOutside()
    {
        livingRoomDoor.allowed = true;
        arrow5.SetActiveSafe(true);
    }
    private void MapAllowed()
    {
        worldMapAllowed = true;
    }
    private void TargetAxe()
    {
        axe.allowed = true;
        arrow6.SetActiveSafe(true);
    }
    private void TargetEast()
    {
        arrow7.SetActiveSafe(true);
    }


    private void Barrier1()
    {
        // Barrier1 and Barrier2 run 0.25 s after their leave-bounds clip starts.
        barrier1.SetActive(true);
    }
    private void Barrier2()
    {
        barrier2.SetActive(true);
    }
    private void Arrow1T()
    {
        arrow1.SetActive(true);
    }
    private void Arrow1F()
    {
        arrow1.SetActive(false);
    }
    private void Arrow11MineT()
    {
        arrow11Mine.SetActive(true);
    }
    private void Arrow8T()
    {
        arrow8.SetActive(true);
    }
    private void Arrow12T()
    {
        arrow12.SetActive(true);
    }
    private void Arrow13T()
    {
        arrow13.SetActive(true);
    }
    ///Tutorial clips and dialogs.
    private void PlayAudioClip(AudioClip clip, string overrideTag = null, float volume = 1f)
    {
        // A null clip is ignored, so clip numbers with no entry play nothing. An empty or null
        // overrideTag falls back to the shared voice-over tag.
        if (clip != null) {
            string clipTag = (overrideTag == null || overrideTag == "") ? audioClipsTag : overrideTag;
            EasyAudioCore.PlayClip(clip, volume, VelsaVel.EasyAudio.AudioType.CinematicAndVoiceOver, exclusiveTag: clipTag, range: 120f, minDistance: 5f, maxDistance: 25f);
        }
    }
    public void PlayClip(int part)
    {
        PlayAudioClip(GetVoiceOverClip(part));
    }
    private AudioClip GetVoiceOverClip(int index)
    {
        // Maps 1-based clip numbers. PlayClip(19) reads tutorialClips[18] if the array is that
        // long and gets null otherwise; -16 and -17 return the two extra fields.
        int x = index - 1;
        if ((x >= 0 && x < tutorialClips.Length) || index == -16 || index == -17) {
            if (index == -16) return tutorialClip16B;
            else if (index == -17) return tutorialClip16C;
            else return tutorialClips[x];
        }
        return null;
    }
    public void PlayAngerClip()
    {
        // Shows the angry subtitle and plays an anger clip chosen by RandomItem on the shared
        // voice-over tag, like any stage clip.
        TextAngry();
        PlayAudioClip(oldGuyAngerClips.RandomItem());
    }
    public bool BoundsClip(AudioClip clip)
    {
        // True for a null clip or for any clip found in leaveBoundsClips.
        if (clip == null) return true;
        foreach (AudioClip i in leaveBoundsClips) {
            if (i != null && i == clip) return true;
        }
        return false;
    }
    private void PlayLeaveBoundsClip()
    {
        // Overwrite replaces a leave-bounds coroutine already running under the same tag, so
        // entering the second zone during the first clip restarts the sequence.
        MEC.Timing.RunCoroutineSingleton(PlayLeaveBoundsClipWork(),MEC.Segment.RealtimeUpdate,"tutorial-leave-bounds", MEC.SingletonBehavior.Overwrite);
    }
    private System.Collections.Generic.IEnumerator<float> PlayLeaveBoundsClipWork()
    {
        // The bounds clip uses its own tag, so the main voice-over can be paused under the
        // original tag and resumed afterwards.
        string tag = audioClipsTag + "-bounds";
        EasyAudioCore.PauseClip(audioClipsTag,0.2f);
        PlayAudioClip(leaveBoundsClips.RandomItem(), tag);
        while (EasyAudioCore.IsPlaying(tag)) {
            // In MEC, yielding float.NegativeInfinity waits one frame; the loop ends when the
            // bounds clip stops playing.
            yield return float.NegativeInfinity;
        }
        EasyAudioCore.UnPauseClip(audioClipsTag, 0.2f);
    }


    private void OnPlayTutorialButtons(bool result)
    {
        // Player control is restored whichever button was chosen.
        GameInfo.playerScript.allowed = true;
        if (result) {
            // Accepting locks the inventory, pickups and doors; later stages unlock each one in
            // turn.
            PlayerInventory.SetAllowedDirectly(false);


            cap.allowed = false;
            wristBand.allowed = false;
            moneyBag.allowed = false;


            roomDoor.allowed = false;
            livingRoomDoor.allowed = false;


            axe.allowed = false;


            villageShopDoor.allowed = false;
            shedDoor.allowed = false;




            Invoke("Text1", 0.5f);
            Invoke("Text2", 5.5f);


            PlayClip(1);
            d = 1;
        } else {
            // Declining unlocks the features and deactivates this object without setting done.
            PlayerInventory.SetAllowedDirectly(true);
            worldMapAllowed = true;
            UpgradeMenu.SetAllowed(true);
            gameObject.SetActiveSafe(false);
        }
    }
    private void DisableSubtitles()
    {
        // Clears only if the stage at call time is one of these or the tutorial is done. For
        // example, the clear invoked 10 s into stage 12 is skipped if the player has already
        // reached the beehive and d is 13.
        if (d.EqualsAny(-17, -16, 6, 12, 16, 19) || done) DialogueDisplay.SetSubtitles(null);
    }
    private void SetSubtitles(string newText)
    {
        DialogueDisplay.SetSubtitles(newText);
    }
    private void Text1()
    {
        SetSubtitles("Hello, and welcome to The Adventures of Tree.");
    }
    private void Text2()
    {
        SetSubtitles("Press the 'A' and 'D' keys to move around.");
    }
    private void Text3()
    {
        SetSubtitles("The bars are the top of the screen show your health, hunger, and stamina.");
    }
    private void Text4()
    {
        SetSubtitles("No health, equals no life...");
    }
    private void Text5()
    {
        SetSubtitles("If your hunger runs too low, you'll start dying from starvation.");
    }
    private void Text6()
    {
        SetSubtitles("So keep an eye on that as well.");
    }
    private void Text7()
    {
        SetSubtitles("If you hold 'Shift' while walking, you can sprint.");
    }
    private void Text8()
    {
        SetSubtitles("This will use your stamina, but don't worry, your stamina will generate over time.");
    }
    private void Text9()
    {
        SetSubtitles("Let's try some sprinting...");
    }
    private void Text10()
    {
        SetSubtitles("Good. To pick stuff up, click 'E' when standing near the object.");
    }
    private void Text11()
    {
        SetSubtitles("Go ahead, and take the hat.");
    }
    private void Text12()
    {
        SetSubtitles("To see all the loot you've gathered, press 'Tab', this will open your inventory.");
    }
    private void Text13()
    {
        SetSubtitles("You can also use 'I', if you want to be that guy.");
    }
    private void Text14()
    {
        SetSubtitles("To equip clothing and weapons, just drag them into the slots on the right.");
    }
    private void Text15()
    {
        SetSubtitles("Now, just to prove you're not totally clueless, take off your hat.");
    }
    private void Text16()
    {
        SetSubtitles("Good, you can put it back on now, if you want.");
    }
    private void Text16B()
    {
        SetSubtitles("Oh, and by the way, this is your bed.");
    }
    private void Text16C()
    {
        SetSubtitles("Even though it's probably full of little critters you dragged in from the outdoors,");
    }
    private void Text16D()
    {
        SetSubtitles("It's a perfect place to keep cozy on a cold night.");
    }
    private void Text16E()
    {
        SetSubtitles("Make sure you come back here once it's dark to sleep the night away.");
    }
    private void Text16F()
    {
        SetSubtitles("Just press 'W', when standing beside it, to hit the hay.");
    }
    private void Text17()
    {
        SetSubtitles("Let's move on.");
    }
    private void Text18()
    {
        SetSubtitles("Okay, to use doors, walk up to them, and press 'W'.");
    }
    private void Text19()
    {
        SetSubtitles("Let's go to the kitchen.");
    }
    private void Text20()
    {
        SetSubtitles("Alright, go open your chest.");
    }
    private void Text21()
    {
        SetSubtitles("Good. As you can see, you've got a map and some food here. Take them with you.");
    }
    private void Text22()
    {
        SetSubtitles("Great! Now that you have a map, press 'M' to have a look at it.");
    }
    private void Text23()
    {
        SetSubtitles("Any location you vist will get unlocked on the map.");
    }
    private void Text24()
    {
        SetSubtitles("You can fast-travel to any unlocked location by clicking on it.");
    }
    private void Text25()
    {
        SetSubtitles("As you can see, there are only three locations on this map");
    }
    private void Text26()
    {
        SetSubtitles("You should probably buy yourself a better map at one of the shops.");
    }
    private void Text27()
    {
        SetSubtitles("Alright, let's go earn some cash.");
    }
    private void Text28()
    {
        SetSubtitles("Time to go outside!");
    }
    private void Text29()
    {
        SetSubtitles("Before we set off, grab that axe; you'll need it to defend yourself.");
    }
    private void Text30()
    {
        SetSubtitles("Great. Press 'Up Arrow' or click the mouse to attack.");
    }
    private void Text31()
    {
        SetSubtitles("Alright, let's head east, to the Farming Village.");
    }
    private void Text32()
    {
        SetSubtitles("Okay, so there's a beehive here.");
    }
    private void Text33()
    {
        SetSubtitles("Time to kill some bees...");
    }
    private void Text34()
    {
        SetSubtitles("Good, every time you kill a creature, you'll gain experience.");
    }
    private void Text35()
    {
        SetSubtitles("Press 'N' to open your character stats.");
    }
    private void Text36()
    {
        SetSubtitles("Okay, so I've given you three upgrade points to start out with.");
    }
    private void Text37()
    {
        SetSubtitles("Every time you level up, you'll gain another upgrade point.");
    }
    private void Text38()
    {
        SetSubtitles("Go ahead and upgrade some stats.");
    }
    private void Text39()
    {
        SetSubtitles("Good. Alright, let's move on to the village.");
    }
    private void Text39B()
    {
        SetSubtitles("Alright, hold up.");
    }
    private void Text39C()
    {
        SetSubtitles("As you can see, there's a mine down there.");
    }
    private void Text39D()
    {
        SetSubtitles("To drop down through platforms, hold 'S' and press 'Space'.");
    }
    private void Text39E()
    {
        SetSubtitles("Let's check out the mine.");
    }
    private void Text39F()
    {
        SetSubtitles("It's far too dark to see what's down here...");
    }
    private void Text39G()
    {
        SetSubtitles("You should come back later when you have a light source.");
    }
    private void Text39H()
    {
        SetSubtitles("Let's go back up, and continue to the village.");
    }
    private void Text40()
    {
        SetSubtitles("Okay, we're here. Talk to this old guy, and accept his quest.");
    }
    private void Text41()
    {
        SetSubtitles("If you pick up more than one quest, you can toggle between active quests by clicking 'Q'.");
    }
    private void Text42()
    {
        SetSubtitles("Also, you can view your active quests by clicking the quest button at the top of the screen.");
    }
    private void Text43()
    {
        SetSubtitles("Alright, I think you're prepared to go on without me.");
    }
    private void Text44()
    {
        SetSubtitles("If you need to see the list of controls again, just press 'H'.");
    }
    private void Text45()
    {
        SetSubtitles("Let the adventure begin!");
    }
    private void TextAngry()
    {
        // Shown by PlayAngerClip when a quest is denied before the tutorial is done.
        SetSubtitles("Talk to this old guy and accept his quest!");
    }
}
