/*
 * Runs a three-prize wheel of fortune. A ticket type and the player's luck value become a weighted
 * outcome, and the outcome picks a target angle. A coroutine then eases the wheel toward that
 * angle while playing tick and brake clips, then a win or lose clip, before raising
 * onSpinCompleted. One scene instance registers itself in a static field; the static wrappers
 * forward to it and do nothing when it is absent. The jackpot amount, daily prize item and daily
 * winnings amount are rolled on reset, drawn through three slot elements, and copied in and out
 * through SaveData.
 */
using VelsaVel.EasyInventory;
using VelsaVel.EasyAudio;
using MEC;
using System.Collections.Generic;
using UnityEngine;
using AudioType = VelsaVel.EasyAudio.AudioType;

public class WheelOfFortuneMenu : BasicUI
{
    private const string audioTag = "wheel-of-fortune-audio";

    /// <summary>
    /// Set in Awake and read by every static member, so the most recent Awake decides which menu
    /// the static calls reach.
    /// </summary>
    private static WheelOfFortuneMenu instance; 
    
    #region Properties
    
    /// <summary>
    /// Stays true through the two pacing frames after the wheel stops moving, because those frames
    /// still belong to the SpinWork coroutine.
    /// </summary>
    public static bool IsSpinning => instance != null && instance.spinHandle.IsRunning;

    public override bool IsCoreElement => true;

    /// <summary>
    /// Slot roles are fixed by position, so the serialized slots array needs at least three entries
    /// in this order.
    /// </summary>
    private WheelOfFortuneSlotElement DailyPrizeSlot => slots[0];
    private WheelOfFortuneSlotElement DailyWinningsSlot => slots[1];
    private WheelOfFortuneSlotElement JackpotSlot => slots[2];

    private Quaternion WheelRotation
    {
        get => wheelTransform.localRotation;
        set => wheelTransform.localRotation = value;
    }

    /// <summary>
    /// Seconds for one spin: 12 to 16 with the default range.
    /// </summary>
    private float SpinTime => Random.Range(spinTimeRange.x, spinTimeRange.y);

    /// <summary>
    /// Degrees added to the current angle before easing. The default 0.5 to 1.0 range times 360
    /// times 4 gives 720 to 1440 degrees, which is two to four full turns.
    /// </summary>
    private float SpinDistance => Random.Range(spinDistanceRange.x, spinDistanceRange.y) * 360 * 4.00f;

    /// <summary>
    /// These statics report 0 or false when there is no instance, and the setters below are ignored
    /// then.
    /// </summary>
    internal static int CurrentDailyPrizeID => instance != null ? instance.dailyPrizeId : 0;
    internal static int CurrentDailyWinningsValue => instance != null ? instance.dailyWinningsAmount : 0;
    internal static int CurrentJackpotValue => instance != null ? instance.jackpotAmount : 0;

    internal static bool DailyPrizeWon
    {
        get => instance != null && instance.dailyPrizeWon;
        set
        {
            if (instance != null)
                instance.dailyPrizeWon = value;
        }
    }
    internal static bool DailyWinningsWon
    {
        get => instance != null && instance.dailyWinningsWon;
        set
        {
            if (instance != null)
                instance.dailyWinningsWon = value;
        }
    }

    //We're using the word "Player" because luck isn't a stat but an experience level...
    //Everyone knows it's never about chance but experience!
    private int PlayerLuckValue => ExperienceManager.LuckValue;

    #endregion Properties

    #region References
    [SerializeField]
    private WheelOfFortuneSlotElement[] slots;

    [Space(6)]
    [SerializeField]
    private RectTransform wheelTransform;
    #endregion References

    #region Settings
    [Space(6)]
    [Header("Settings")]
    [SerializeField]
    private Vector2 spinTimeRange = new Vector2(12.00f, 16.00f);
    [SerializeField]
    private Vector2 spinDistanceRange = new Vector2(0.50f, 1.00f);
    /// <summary>
    /// Extra spin time used up per frame once a brake accident starts. With 6, the rest of the spin
    /// passes seven times faster than real time.
    /// </summary>
    [SerializeField]
    private float brakeSpeed = 6.00f;
    #endregion Setting

    #region Audio
    [Space(8)]
    [Header("Audio")]
    [SerializeField]
    private float spinWheelAudioClipVolume = 0.8f;

    [SerializeField] 
    private AudioClip spinWheelAudioClip;

    /// <summary>
    /// Threshold for the tick accumulator in SpinWork, which adds frame time multiplied by the
    /// degrees moved that frame.
    /// </summary>
    [Space(4)]
    [SerializeField]
    private float angleDistancePerTickClip = 0.2f;

    [SerializeField]
    private float wheelTickAudioClipsVolume = 0.9f;

    [SerializeField]
    private AudioClip[] wheelTickAudioClips;

    [Space(4)]
    [SerializeField]
    private float winAudioClipsVolume = 0.8f;

    [SerializeField]
    private AudioClip[] winAudioClips;

    [Space(4)]
    [SerializeField]
    private float loseAudioClipsVolume = 0.8f;

    [SerializeField]
    private AudioClip[] loseAudioClips;

    [Space(4)]
    [SerializeField]
    private float brakeAudioClipsVolume = 0.8f;

    [SerializeField]
    private AudioClip[] brakeAudioClips;
    #endregion Audio

    #region Spin

    [Space(4)]
    [SerializeField]
    [Tooltip("If checked the 'brake accident' will engage on every spin. Please use for debugging ONLY!")]
    private bool alwaysBrake;

    #endregion Spin

    /// <summary>
    /// Pool for the daily prize roll; GetRandomPrizeItem weights each entry by its ChanceRating.
    /// </summary>
    [Space(12)]
    [Header("*Set Prize Items Here*")]
    [SerializeField]
    private PrizeItem[] possiblePrizeItems;

    #region Bullshit
    /// <summary>
    /// Inspector pair of a weight and an item ID; the editor limits the weight to 1 to 10.
    /// </summary>
    [System.Serializable]
    private class PrizeItem
    {
        public int ChanceRating => chanceRating;
        [Range(1, 10)]
        [Tooltip("The chance this item will be selected for the prize item. From 1 (Rare) to 10 (Common).")]
        [SerializeField]
        private int chanceRating = 10;

        [SerializeField]
        private ItemID itemID;

        public int ItemID => itemID.Value;
    }

    /// <summary>
    /// Wraps a raw item number so the inspector can show the matching database description. It also
    /// exposes the number as an ItemNameID to subclasses.
    /// </summary>
    [System.Serializable]
    public class ItemID
    {
        public int Value => value;
        [SerializeField]
        protected int value;

        protected ItemNameID ItemNameID { get => (ItemNameID)value; set => this.value = (int)value; }

        /// <summary>
        /// Looks the item up in the database twice per read, and falls back to a fixed message when
        /// the ID has no item.
        /// </summary>
        public string Description => ItemFromDatabase == null ? "No item with this ID exists!" : ItemFromDatabase.Description;
        private ItemDetails ItemFromDatabase => ItemDatabase.GetItem(value);

        public ItemID(int itemId)
        {
            value = itemId;
        }
    }
    #endregion

    #region Helper Variables
    /// <summary>
    /// Current wheel prizes. They persist across spins until rerolled or reset, and SaveData copies
    /// exactly these five fields.
    /// </summary>
    private int dailyPrizeId;
    private int dailyWinningsAmount;
    private int jackpotAmount;

    private bool dailyPrizeWon;
    private bool dailyWinningsWon;

    /// <summary>
    /// Set by StopSpin and read by the SpinWork loop. It is cleared only when a spin finishes, so
    /// the flag carries over until then.
    /// </summary>
    private bool manualStop;

    const int LuckyTicketItemID = 244; //Used as reward for being "lucky"
    /// <summary>
    /// Passed back into RunCoroutineSingleton so that only one SpinWork runs at a time.
    /// </summary>
    CoroutineHandle spinHandle;
    #endregion Helper Variables

    #region Behavior

    internal delegate void OnSpinCompleted(FortuneOutcomeType outcome);
    /// <summary>
    /// Static subscriber list raised once at the end of every spin, whether the spin ran its full
    /// time or was stopped early.
    /// </summary>
    internal static OnSpinCompleted onSpinCompleted;

    protected override void Awake()
    {
        // Assigned before ResetWheel runs, because ResetWheel goes through the static instance and
        // would do nothing otherwise.
        instance = this;
        base.Awake();
        ResetWheel();
        // The menu starts hidden; Show turns it on later.
        SetActive(false);
    }

    protected override void OnValidExitInputDown()
    {
        base.OnValidExitInputDown();
        // The exit input is consumed only while the menu is visible. During a spin it skips to the
        // result instead of leaving the wheel.
        if (IsVisible)
        {
            UseCurrentInputEvent();
            if (IsSpinning)
                SkipSpinButton();
            else
                WheelMan.ExitWheel();
        }
    }

    public static void ResetWheel()
    {
        if (instance != null)
            instance.ResetWheelInternal();
    }

    private void ResetWheelInternal()
    {
        // The won flags are cleared first so that the DailyWinnings reroll below gets a fresh
        // nonzero amount.
        dailyPrizeWon = false;
        dailyWinningsWon = false;

        RandomizeAllValues();
    }

    /// <summary>
    /// Each call below also refreshes all three slots, so the slots are redrawn three times here.
    /// </summary>
    private void RandomizeAllValues()
    {
        RandomizeValuesInternal(FortuneOutcomeType.Jackpot);
        RandomizeValuesInternal(FortuneOutcomeType.DailyPrize);
        RandomizeValuesInternal(FortuneOutcomeType.DailyWinnings);
    }

    public static void RandomizeValues(FortuneOutcomeType type)
    {
        if (instance != null)
            instance.RandomizeValuesInternal(type);
    }

    private void RandomizeValuesInternal(FortuneOutcomeType type)
    {
        switch (type)
        {
            case FortuneOutcomeType.Jackpot:
                jackpotAmount = CRandom.Range(200, 500);
                break;
            case FortuneOutcomeType.DailyPrize:
                dailyPrizeId = GetRandomPrizeItem().ItemID;
                break;
            case FortuneOutcomeType.DailyWinnings:
                // Once the daily winnings are won, the amount stays 0 until ResetWheel clears the
                // flag.
                if (!dailyWinningsWon)
                    dailyWinningsAmount = CRandom.Range(20, 50);
                else
                    dailyWinningsAmount = 0;
                break;
        }
        UpdateRenderers();
    }

    /// <summary>
    /// Each Set call rewrites the whole slot: SetMoneyContent hides the item icon and
    /// SetItemContent hides the money parts, so the last call on a slot decides what it shows.
    /// </summary>
    private void UpdateRenderers()
    {
        JackpotSlot.SetMoneyContent(jackpotAmount);
        DailyPrizeSlot.SetItemContent(dailyPrizeId);

        // Money is set first and the ticket icon second, so this slot ends up showing the ticket
        // icon.
        DailyWinningsSlot.SetMoneyContent(dailyWinningsAmount);
        //This is a bit hacky but will work with our setup
        DailyWinningsSlot.SetItemContent(LuckyTicketItemID);
    }

    /// <summary>
    /// Ends the spin early through manualStop. The coroutine still snaps to the outcome chosen at
    /// the start, so skipping never changes the result.
    /// </summary>
    public void SkipSpinButton()
    {
        if (IsSpinning)
        {
            PlayClickAudioClip();
            StopSpin();
            WheelMan.DoVirtualInteract();
        }
    }

    public static void Show()
    {
        if (instance != null)
            instance.SetActive(true);
    }

    public static void Hide()
    {
        if (instance != null)
            instance.SetActive(false);
    }

    /// <summary>
    /// Keeps the base UI state and the GameObject's active flag in step.
    /// </summary>
    public override void SetActive(bool value)
    {
        base.SetActive(value);
        gameObject.SetActiveSafe(value);
    }

    /// <summary>
    /// Only raises the flag. SpinWork sees it at its next loop check and still waits two frames
    /// before finishing.
    /// </summary>
    public static void StopSpin()
    {
        if (instance != null)
            instance.manualStop = true;
    }

    internal static void StartSpin(FortuneTicketType ticket)
    {
        if (instance != null)
            instance.StartSpinInternal(ticket);
    }

    private void StartSpinInternal(FortuneTicketType ticket)
    {
        StartSpinInternal(GetOutcomeFromTicket(ticket));
    }

    private void StartSpinInternal(FortuneOutcomeType outcome)
    {
        // With SingletonBehavior.Abort, calling this while a spin is already running does not
        // start a second spin.
        spinHandle = Timing.RunCoroutineSingleton(SpinWork(outcome), spinHandle, Segment.Update, SingletonBehavior.Abort);
    }

    /// <summary>
    /// The outcome is fixed before any motion. The wheel is eased from its current angle plus the
    /// spin distance down to an angle inside that outcome's quarter.
    /// </summary>
    IEnumerator<float> SpinWork(FortuneOutcomeType outcome)
    {
        float tickClipTimer = 0.00f;
        float elapsedTime = 0.00f;

        float time = SpinTime;
        float distance = SpinDistance;
        float targetAngle = GetTargetAngle(outcome);

        // Lerping raw Euler z does not wrap, so the wheel sweeps the whole difference. For
        // example, current 30 plus distance 1080 gives 1110, and easing to a target of 45 turns
        // the wheel back through 1065 degrees.
        Vector3 start = WheelRotation.eulerAngles + new Vector3(0.00f, 0.00f, distance);
        Vector3 end = new Vector3(start.x, start.y, targetAngle);

        // Only losing spins can get a brake accident, decided by CRandom.Boolean(1, 4), unless
        // alwaysBrake forces one on every spin.
        bool brakeAccident = alwaysBrake || (outcome == FortuneOutcomeType.Lose && CRandom.Boolean(1, 4));
        bool isBraking = false;

        while (elapsedTime < time && !manualStop)
        {
            // Eased progress from 0 to 1; the brake check below uses this eased value, not raw
            // time.
            float half01 = uMath.HarderInSofterOut(elapsedTime / time);
            Vector3 angle = Vector3.Lerp(start, end, half01);

            // Degrees moved this frame. Multiplying by frame time makes the accumulator fill
            // faster at higher speed, so ticks space out as the wheel slows.
            float deltaAngle = Mathf.Abs(Mathf.DeltaAngle(WheelRotation.eulerAngles.z, angle.z));
            tickClipTimer += Timing.DeltaTime * deltaAngle;

            if (tickClipTimer >= angleDistancePerTickClip)
            {
                PlayWheelTickAudioClip();
                tickClipTimer = 0.00f;
            }

            WheelRotation = Quaternion.Euler(angle);

            elapsedTime += Timing.DeltaTime;

            // From halfway through the eased progress, each frame also uses up brakeSpeed extra
            // frames of time. The loop therefore ends early, and the snap after it jumps the wheel
            // to the target.
            if (brakeAccident && half01 >= 0.50f)
            {
                if (!isBraking)
                {
                    PlayBrakeAudioClip();
                    isBraking = true;
                }
                elapsedTime += Timing.DeltaTime * brakeSpeed;
            }

            yield return Timing.WaitForOneFrame;
        }

        //Some delay for pacing
        for (int i = 0; i < 2; i++)
        {
            yield return Timing.WaitForOneFrame;
        }

        // The final snap makes the resting angle match the outcome however the loop ended;
        // manualStop is then cleared for the next spin.
        WheelRotation = Quaternion.Euler(end);
        manualStop = false;

        // Every outcome other than Lose plays a win clip.
        if (outcome != FortuneOutcomeType.Lose)
        {
            PlayWinAudioClip();
        }
        else
        {
            PlayLoseAudioClip();
        }

        OnSpinCompletedInternal(outcome);
    }

    private void OnSpinCompletedInternal(FortuneOutcomeType outcome)
    {
        onSpinCompleted?.Invoke(outcome);
    }

    private float GetTargetAngle(FortuneOutcomeType type)
    {
        Vector2 range = GetAngleRange(type);
        // A random weight lands the target anywhere inside the outcome's quarter; for example, a
        // Jackpot weight of 0.25 gives 112.5 degrees.
        return Mathf.LerpAngle(range.x, range.y, Random.Range(0.00f, 1.00f));
    }

    private Vector2 GetAngleRange(FortuneOutcomeType type)
    {
        switch (type)
        {
            case FortuneOutcomeType.Lose:
                return new Vector2(-90.00f, 0.00f);
            case FortuneOutcomeType.DailyWinnings:
                return new Vector2(0.00f, 90.00f);
            case FortuneOutcomeType.Jackpot:
                return new Vector2(90.00f, 180.00f);
            case FortuneOutcomeType.DailyPrize:
                return new Vector2(180.00f, 270.00f);
            // An unlisted outcome type targets 0, the border between the Lose and DailyWinnings
            // quarters.
            default:
                return Vector2.zero;
        }
    }

    /// <summary>
    /// Rolls the outcomes in order of rarity, each with its own fresh draw, and the first chance
    /// that meets or beats its draw wins. For a Regular ticket with luck 10, the chances are
    /// jackpot 4, daily prize 10 and daily winnings 40, so Lose needs all three draws to exceed
    /// those values.
    /// </summary>
    private FortuneOutcomeType GetOutcomeFromTicket(FortuneTicketType ticket)
    {
        int jackpotChance = 0;
        int dailyPrizeChance = 0;
        int dailyWinningsChance = 0;

        GetChancesFromTicket(ticket, ref dailyWinningsChance, ref dailyPrizeChance, ref jackpotChance);

        if (jackpotChance >= CRandom.Range(0, 101))
        {
            return FortuneOutcomeType.Jackpot;
        }
        else if (dailyPrizeChance >= CRandom.Range(0, 101))
        {
            return FortuneOutcomeType.DailyPrize;
        }
        else if (dailyWinningsChance >= CRandom.Range(0, 101))
        {
            return FortuneOutcomeType.DailyWinnings;
        }
        else
        {
            return FortuneOutcomeType.Lose;
        }
    }

    /// <summary>
    /// The ref values are zeroed first, then set from the ticket tier, then raised by luck with
    /// integer division. Luck 7 adds 1 to jackpot, 3 to daily prize and 7 to daily winnings. An
    /// unlisted ticket type keeps only the luck bonus.
    /// </summary>
    private void GetChancesFromTicket(FortuneTicketType ticket, ref int dailyWinnings, ref int dailyPrize, ref int jackpot)
    {
        dailyWinnings = 0;
        dailyPrize = 0;
        jackpot = 0;

        switch(ticket)
        {
            case FortuneTicketType.Unlucky:
                jackpot = 1;
                dailyPrize = 2;
                dailyWinnings = 20;
                break;
            case FortuneTicketType.Regular:
                jackpot = 2;
                dailyPrize = 5;
                dailyWinnings = 30;
                break;
            case FortuneTicketType.Lucky:
                jackpot = 3;
                dailyPrize = 10;
                dailyWinnings = 40;
                break;
            case FortuneTicketType.Premium:
                jackpot = 6;
                dailyPrize = 22;
                dailyWinnings = 50;
                break;
        }

        jackpot += PlayerLuckValue / 5;
        dailyPrize += PlayerLuckValue / 2;
        dailyWinnings += PlayerLuckValue;
    }

    //Helper audio functions

    private void PlayWheelTickAudioClip()
    {
        PlayRandomAudioClip(wheelTickAudioClips, wheelTickAudioClipsVolume);
    }

    private void PlayBrakeAudioClip()
    {
        PlayRandomAudioClip(brakeAudioClips, brakeAudioClipsVolume);
    }

    private void PlayWinAudioClip()
    {
        PlayRandomAudioClip(winAudioClips, winAudioClipsVolume);
    }

    private void PlayLoseAudioClip()
    {
        PlayRandomAudioClip(loseAudioClips, loseAudioClipsVolume);
    }

    private void PlayRandomAudioClip(AudioClip[] clips, float volume)
    {
        // Picks one clip with RandomItem and plays it as user-interface audio at the given volume.
        EasyAudioCore.PlayClip(clips.RandomItem(), volume, AudioType.UserInterface, 1.00f, true, false);
    }

    private void PlaySpinWheelAudio()
    {
        // Tagged with audioTag so that StopSpinWheelAudio can fade out this sound by its tag.
        EasyAudioCore.PlayClip(spinWheelAudioClip, spinWheelAudioClipVolume, AudioType.UserInterface, null, null, null, audioTag);
    }

    private void StopSpinWheelAudio()
    {
        EasyAudioCore.Stop(audioTag, 0.20f);
    }

    /// <summary>
    /// Builds a weighted list with one entry per rating point. Items rated 10 and 2 give 12
    /// entries, so the first is picked 10 times in 12.
    /// </summary>
    private PrizeItem GetRandomPrizeItem()
    {
        List<int> chanceOfItemList = new List<int>();

        for (int a = 0; a < possiblePrizeItems.Length; a++)
        {
            for (int i = 0; i < possiblePrizeItems[a].ChanceRating; i++)
            {
                chanceOfItemList.Add(a);
            }
        }

        return possiblePrizeItems[chanceOfItemList.RandomItem()];
    }

    #endregion Behavior

    #region Save/Load

    /// <summary>
    /// Returns null when no menu exists, so the save then holds no wheel data.
    /// </summary>
    internal static SaveData Save()
    {
        if (instance == null) return null;
        return new SaveData(instance);
    }

    /// <summary>
    /// Applies the saved fields directly and redraws the slots; no values are rerolled.
    /// </summary>
    internal static void Load(SaveData data)
    {
        if (instance != null)
        {
            data.Apply(instance);
            instance.UpdateRenderers();
        }
    }

    /// <summary>
    /// Snapshot of exactly the five prize fields; no spin state is stored.
    /// </summary>
    [System.Serializable]
    internal class SaveData
    {
        private int dailyPrizeId;
        private int dailyWinningsAmount;
        private int jackpotAmount;

        private bool dailyPrizeWon;
        private bool dailyWinningsWon;

        public SaveData(int dailyPrizeId, int dailyWinningsAmount, int jackpotAmount, bool dailyPrizeWon, bool dailyWinningsWon)
        {
            this.dailyPrizeId = dailyPrizeId;
            this.dailyWinningsAmount = dailyWinningsAmount;
            this.jackpotAmount = jackpotAmount;
            this.dailyPrizeWon = dailyPrizeWon;
            this.dailyWinningsWon = dailyWinningsWon;
        }

        public SaveData(WheelOfFortuneMenu instance)
        {
            this.dailyPrizeId = instance.dailyPrizeId;
            this.dailyWinningsAmount = instance.dailyWinningsAmount;
            this.jackpotAmount = instance.jackpotAmount;
            this.dailyPrizeWon = instance.dailyPrizeWon;
            this.dailyWinningsWon = instance.dailyWinningsWon;
        }

        public void Apply(WheelOfFortuneMenu instance)
        {
            instance.dailyPrizeId = this.dailyPrizeId;
            instance.dailyWinningsAmount = this.dailyWinningsAmount;
            instance.jackpotAmount = this.jackpotAmount;
            instance.dailyPrizeWon = this.dailyPrizeWon;
            instance.dailyWinningsWon = this.dailyWinningsWon;
        }
    }
    #endregion Save/Load
}
