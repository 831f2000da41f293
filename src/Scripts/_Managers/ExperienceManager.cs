/*
 * Tracks the player's level, experience toward the next level, upgrade points and the level of
 * each upgrade stat, all held on one scene object that is created on first access. Experience
 * added through IncreaseExperience rolls over into as many level-ups as it covers. Each level-up
 * grants a point, raises the threshold at certain levels and triggers player effects. Points are
 * spent through TryIncreaseUpgradeItem, and the static stat properties turn upgrade levels into
 * gameplay numbers. Every change ends by invoking onAnyValuesChanged, and SaveData copies and
 * restores the whole state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VelsaVel.EasyAudio;
using VelsaVel.Utilities;

// ----- Experience Manager ----- (ExperienceManager.cs)
// Manages levels, experience progress and upgrade points.
internal class ExperienceManager : MonoBehaviour
{
    // -- Runtime
    private static ExperienceManager instance;
    // General
    internal float maxLevelProgress = 50;
    internal int upgradePoints = 3;
    // Upgrades
    private List<UpgradeItem> upgradeItems = new List<UpgradeItem>();
    /// <summary>
    /// Subscribers receive the manager itself, so they can read any value after a change.
    /// </summary>
    internal static Basic onAnyValuesChanged;

    // Properties
    internal static ExperienceManager Instance
    {
        get
        {
            if (instance == null)
            {
                // AddComponent runs Awake before it returns, so SingletonCheck has already set
                // instance to this new component when this assignment happens.
                instance = new GameObject("experience-manager").AddComponent<ExperienceManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Each stat property fetches its item, creating it at value 0 if missing. Worked values for an
    /// upgrade level of 3: health 30, defence 1 (integer division), hunger degeneration 1.5, speed
    /// 1, jump height 60.
    /// </summary>
    internal static int HealthValue => GetUpgradeItem(UpgradeType.Health).Value * 10;
    internal static int DefenceValue => GetUpgradeItem(UpgradeType.Defence).Value / 2;
    internal static int EnergryRegenerationValue => GetUpgradeItem(UpgradeType.EnergryRegeneration).Value;
    internal static int AttackDamageValue => GetUpgradeItem(UpgradeType.AttackDamage).Value;
    internal static float HungerDegenerationValue => GetUpgradeItem(UpgradeType.HungerDegeneration).Value / 2f;
    internal static int LuckValue => GetUpgradeItem(UpgradeType.Luck).Value;
    internal static float SpeedValue => GetUpgradeItem(UpgradeType.Speed).Value / 3f;
    internal static int JumpHeightValue => GetUpgradeItem(UpgradeType.JumpHeight).Value * 20;

    // Display
    internal string LevelProgressDisplay => (int)levelProgress + "/" + (int)maxLevelProgress;

    // Data
    internal int level;
    /// <summary>
    /// Kept as a float. LevelProgressDisplay truncates both numbers, so 12.7 of 50 shows as
    /// "12/50".
    /// </summary>
    internal float levelProgress;
    public bool saved;
    internal static int Level => Instance.level;
    internal static int UpgradePoints => Instance.upgradePoints;

    // ----- Modules -----
    // Unity
    private void Awake()
    {
        SingletonCheck();
        DefaultValues();
    }

    // Streamlines
    private void SingletonCheck()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Any later copy destroys its own GameObject. Destroy is deferred, so DefaultValues
            // still runs on that copy in the same Awake.
            Destroy(gameObject);
        }
    }

    private void DefaultValues()
    {
        // saved starts false on a fresh component, so the defaults are applied once and the flag
        // is then set. Load copies saved from the save data.
        if (!saved)
        {
            level = 0;
            levelProgress = 0;
            maxLevelProgress = 50;
            upgradePoints = 3;
            saved = true;

            // Callback
            CallOnValuesChangedCallbacks();
        }
    }

    private static void CallOnValuesChangedCallbacks()
    {
        onAnyValuesChanged?.Invoke(Instance);
    }

    // Callables
    internal static bool TryIncreaseUpgradeItem(UpgradeType type) => Instance.TryIncreaseUpgradeItemWork(type);


    /// <summary>
    /// Returns false with no callback when no points are left. Otherwise a point is spent only if
    /// the item was below its maximum, and the callback fires either way.
    /// </summary>
    private bool TryIncreaseUpgradeItemWork(UpgradeType type)
    {
        // Fail if we have no upgrade points
        if (upgradePoints < 1) return false;

        // We do have upgrade points
        bool success = GetSafeUpgradeItem(type).TryUpgrade();

        // Spend upgrade point
        if (success) upgradePoints--;

        // Callback
        CallOnValuesChangedCallbacks();

        // Result
        return success;
    }

    internal static UpgradeItem GetUpgradeItem(UpgradeType type) => Instance.GetSafeUpgradeItem(type);


    /// <summary>
    /// Items are created on demand, so the list holds only types that have been read, upgraded or
    /// loaded. The first entry of a type wins.
    /// </summary>
    private UpgradeItem GetSafeUpgradeItem(UpgradeType type)
    {
        // Search and return
        foreach (UpgradeItem item in upgradeItems)
        {
            if (item != null && item.Type == type)
            {
                return item;
            }
        }

        // Not found, create new, register, and return it
        UpgradeItem result = new UpgradeItem(type);
        upgradeItems.Add(result);

        return result;
    }

    internal static void IncreaseExperience(float amount) => Instance.IncreaseExperienceInternal(amount);
    private void IncreaseExperienceInternal(float amount)
    {
        levelProgress += amount;

        // The static IncreaseLevel call uses removeLevelProgress true, so each level-up subtracts
        // the threshold and one large gain can grant several levels. Example: progress 40 of 50
        // plus 70 gives 110; the first level-up leaves 60 and the second leaves 10. The loop
        // relies on maxLevelProgress staying above zero.
        while (levelProgress >= maxLevelProgress)
        {
            IncreaseLevel();
        }

        // Callback
        CallOnValuesChangedCallbacks();
    }

    internal static void IncreaseLevel(bool removeLevelProgress = true) => Instance.IncreaseLevelInternal(removeLevelProgress);
    /// <summary>
    /// With removeLevelProgress false, a level is granted without using up progress. Otherwise any
    /// remainder below zero is clamped to 0.
    /// </summary>
    private void IncreaseLevelInternal(bool removeLevelProgress = true)
    {
        // Show
        StaticDisplay.ShowLevelUpBar(true);

        // Audio
        EasyAudioCore.PlayClip("experience-level-up", 0.8f, null, 1, true);

        // Values
        if (removeLevelProgress) levelProgress = Mathf.Max(0, levelProgress - maxLevelProgress);
        // The bonus is chosen from the level before it is incremented, so leaving level 5 raises
        // the threshold from 50 to 75.
        maxLevelProgress += GetAdditionalMaxLevelProgressValueFromLevel(level);
        level++;
        upgradePoints++;

        // Effects
        Player.RejuvenateAll();
        PrefabManager.Instantiate(PrefabType.MoneyBag, Player.Position);
        // Adding zero leaves the balance unchanged but runs the Balance setter, which raises
        // onBalanceChanged and may play the coin sound.
        MoneyManager.Balance += 0;

        // Callback
        CallOnValuesChangedCallbacks();
    }


    /// <summary>
    /// Only levels 5, 10, 15 and 20 raise the threshold, by 25, 50, 75 and 100. Starting from 50,
    /// the threshold becomes 75, 125, 200 and finally 300.
    /// </summary>
    private float GetAdditionalMaxLevelProgressValueFromLevel(int level)
    {
        switch (level)
        {
            case 5:
                return 25;
            case 10:
                return 50;
            case 15:
                return 75;
            case 20:
                return 100;
            default:
                return 0;
        }
    }

    // Save data
    public static SaveData GetSaveData() => new SaveData(Instance);
    public static void Load(SaveData data)
    {
        // Restores the values first and fires the callback afterwards, so listeners see the loaded
        // state.
        data.Apply(Instance);
        CallOnValuesChangedCallbacks();
    }


    [Serializable]
    internal class UpgradeItem
    {
        // Data
        private UpgradeType type;
        /// <summary>
        /// An item's level runs from 0 up to maxValue, 10. Only TryUpgrade or loaded save data
        /// changes it.
        /// </summary>
        private int value, maxValue = 10;

        // Properties
        public UpgradeType Type => type;
        public int Value => value;
        public int MaxValue => maxValue;
        public string ValueDisplay
        {
            get
            {
                // At max level
                if (Value >= MaxValue) return "Max";

                // Level
                return Value.ToString();
            }
        }
        public bool CanUpgrade => value < maxValue;



        // ----- Constructors -----
        public UpgradeItem(UpgradeType type)
        {
            // Base-values
            this.type = type;
        }

        // ----- Callables -----
        public bool TryUpgrade()
        {
            if (CanUpgrade)
            {
                value++;
                return true;
            }
            return false;
        }


        // ----- Classes -----
        [Serializable]
        internal class SaveData
        {
            public UpgradeType type;
            private int value;

            public SaveData(UpgradeItem data)
            {
                this.type = data.type;
                this.value = data.value;
            }
            public SaveData(UpgradeType type, int value)
            {
                this.type = type;
                this.value = value;
            }

            // ----- Callables -----
            public void Apply(UpgradeItem item)
            {
                // Copies the stored level as it is, without checking it against maxValue.
                item.value = value;
            }
        }
    }

    [Serializable]
    internal class SaveData
    {
        // Data
        private List<UpgradeItem.SaveData> upgradeItems = new List<UpgradeItem.SaveData>();
        private int level;
        private float levelProgress;
        private float maxLevelProgress = 50;
        private int upgradePoints = 3;
        private bool saved;


        // ----- Constructors -----
        public SaveData(ExperienceManager data)
        {
            // Upgrade items
            foreach (UpgradeItem item in data.upgradeItems)
            {
                if (item != null) upgradeItems.Add(new UpgradeItem.SaveData(item));
            }
            // Others
            this.level = data.level;
            this.levelProgress = data.levelProgress;
            this.maxLevelProgress = data.maxLevelProgress;
            this.upgradePoints = data.upgradePoints;
            this.saved = data.saved;
        }

        public SaveData(int level, float levelProgress, float maxLevelProgress, int upgradePoints, int stat1,int stat2,int stat3,int stat4,int stat5,int stat6,int stat7,int stat8, bool saved)
        {
            // The eight stat arguments map in order to Health, Defence, EnergryRegeneration,
            // AttackDamage, HungerDegeneration, Luck, Speed and JumpHeight.
            this.upgradeItems = new List<UpgradeItem.SaveData> { new UpgradeItem.SaveData(UpgradeType.Health, stat1), new UpgradeItem.SaveData(UpgradeType.Defence, stat2), new UpgradeItem.SaveData(UpgradeType.EnergryRegeneration, stat3) ,
                new UpgradeItem.SaveData(UpgradeType.AttackDamage, stat4), new UpgradeItem.SaveData(UpgradeType.HungerDegeneration, stat5), new UpgradeItem.SaveData(UpgradeType.Luck, stat6), new UpgradeItem.SaveData(UpgradeType.Speed, stat7), new UpgradeItem.SaveData(UpgradeType.JumpHeight, stat8)};
            this.level = level;
            this.levelProgress = levelProgress;
            this.maxLevelProgress = maxLevelProgress;
            this.upgradePoints = upgradePoints;
            this.saved = saved;

        }

        // ----- Callables -----
        public void Apply(ExperienceManager instance)
        {
            // Upgrade items
            foreach (UpgradeItem.SaveData itemData in upgradeItems)
            {
                // GetSafeUpgradeItem creates any missing item before the value is applied. Items
                // absent from the save data keep their current values.
                if (itemData != null) itemData.Apply(instance.GetSafeUpgradeItem(itemData.type));
            }
            // Others
            instance.level = level;
            instance.levelProgress = levelProgress;
            instance.maxLevelProgress = maxLevelProgress;
            instance.upgradePoints = upgradePoints;
            instance.saved = saved;
        }
    }

    // Delegates
    internal delegate void Basic(ExperienceManager values);
}
