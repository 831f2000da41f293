/*
 * Defines a serializable quest that measures progress toward a target count of items, money, kills
 * or a value set by hand. It builds its description and icon from the item, entity, money and
 * dialogue databases. While `value` stays at -1, `Value` reads live from the player's inventory,
 * the money balance or the kill count gained since the first kill-count read. A quest counts as
 * complete when it is active and has reached its target, or once it is finished. `Finish`
 * deactivates the quest, consumes items or money, grants the reward and marks it finished. The
 * nested `Data` snapshot saves this runtime state and restores it only into a quest with the same
 * identifier.
 */
namespace VelsaVel.EasyDialogue
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    using Utilities;
    using EasyInventory;
    using EasyEntities;

    [Serializable]
    public class DialogueQuest : IQuestDetails
    {
        #region Properties
        /// <summary>
        /// The description is cut to its first 40 characters, with "..." added only when it is
        /// longer. For example, a 50-character description shows 40 characters followed by "...".
        /// </summary>
        internal string ListElementName => $"({ID.ToString()}) - [{announcer.ToString()}] {Description.Substring(0, Mathf.Min(40, Description.Length))}" + (Description.Length > 40 ? "..." : "");
        public bool IsActive => active;
        public bool IsFinished => finished;
        public int ID => identifier;
        public DialogueAnnouncer Announcer => DialogueDatabase.GetAnnouncer(announcer);
        public DialogueRegion Region => DialogueDatabase.GetRegion(region);
        protected bool IsTypeItem => type == Type.Item;
        protected bool IsTypeMoney => type == Type.Money;
        protected bool IsTypeKillEntity => type == Type.KillEntity;
        private ItemDetails TargetItem
        {
            get
            {
                // An item that fails `IsValid` is turned into null, so the null checks in
                // `ItemName`, `Icon` and `Description` catch both missing and invalid items.
                ItemDetails item = ItemDatabase.GetItem((int)itemNameID);

                if (!item.IsValid()) return null;

                return item;
            }
        }
        protected string ItemName => TargetItem == null ? "" : TargetItem.Name;
        private EntityDefinition TargetEntity => EntityDatabase.GetEntityDefinition((int)killEntityNameID);
        protected string TargetEntityName => TargetEntity == null ? "" : TargetEntity.Name;
        protected bool DoesKillEntityRequireWeaponType => IsTypeKillEntity && killEnityRequireWeaponType;
        protected string KillEntityRequiredWeaponNameString
        {
            get
            {
                // The text is empty unless the weapon flag is on and the weapon item has a name.
                // Otherwise the article comes from the first letter, so "Axe" gives " with an Axe"
                // and "Sword" gives " with a Sword".
                string result = killEnityRequireWeaponType ? ItemDatabase.GetItem((int)killEntityRequiredWeaponTypeID)?.Name : "";
                if (!result.IsNullOrEmpty()) result = " with " + (result[0].IsVowel() ? "an" : "a") + " " + result;

                return result;
            }
        }
        protected int KillEntityCountStart
        {
            get
            {
                // The value -1 means the start is not yet recorded, so the first read stores the
                // current kill total. Kills from before that moment then never count: a start of 7
                // and a current total of 10 gives a `KillEntityCount` of 3. The start is saved
                // through `Data` so that progress survives a reload.
                if (cachedKillEntityCountStart < 0) cachedKillEntityCountStart = KillEntityCountCurrent;

                return cachedKillEntityCountStart;
            }
        }
        protected int KillEntityCountCurrent => EntitiesManager.GetKillCount(killEntityNameID, killEntityRequiredWeaponTypeID);
        protected int KillEntityCount => KillEntityCountCurrent - KillEntityCountStart;
        public Sprite Icon
        {
            get
            {
                // The default icon is used unless `customIcon` is on and an icon is assigned. Item
                // quests use the item's icon. Money quests use the coin when the target is 1 or
                // less, and the bag otherwise. Kill quests use the entity's icon. Other types, or
                // an item that cannot be found, fall back to `icon`.
                if (icon == null || !customIcon) if (type == Type.Item && TargetItem != null) return TargetItem.Icon;
                if (icon == null || !customIcon) if (type == Type.Money) return TargetValue <= 1 ? MoneyManager.CoinIcon : MoneyManager.BagIcon;
                if (icon == null || !customIcon) if (type == Type.KillEntity) return TargetEntity?.Icon;
                return icon;
            }
        }
        protected bool ShowDescriptionSettings => !customDescription && (IsTypeItem || IsTypeKillEntity);
        public string Description
        {
            get
            {
                // The plural rules apply only when `targetValue` is above 1. For example, "Berry"
                // with a target of 3, `changeYToIE` and `addPluralToEnd` becomes "berrie" and then
                // "berries", giving "Get some berries." when `description` is empty. A target of 1
                // with `changeAToAn` gives "Get an apple."
                if (type == Type.Item && TargetItem != null)
                {
                    var foundItemName = ItemName.ToLower();

                    if (targetValue > 1)
                    {
                        if (changeYToIE && foundItemName.Substring(foundItemName.Length - 1) == "y") foundItemName = foundItemName.Remove(foundItemName.Length - 1) + "ie";

                        if (addPluralToEnd) foundItemName += "s";
                    }

                    // The generated sentence is chosen by an empty `description` string, not by
                    // the `customDescription` flag. That flag only affects
                    // `ShowDescriptionSettings`.
                    if (description == "")
                    {
                        var article = changeAToAn ? "an " : "a ";

                        return (targetValue > 1 ? "Get some " : "Get " + article) + foundItemName + ".";
                    }

                    return description.Replace("@itemName", foundItemName).Replace("@targetValue", targetValue.ToString());
                }

                // A money quest with custom text skips this line and falls through to the tag
                // replacement at the end.
                if (type == Type.Money && description == "") return "Earn some money.";

                if (type == Type.KillEntity && TargetEntity != null)
                {
                    var foundEntityName = TargetEntityName.ToLower();

                    if (targetValue > 1)
                    {
                        if (changeYToIE && foundEntityName.Substring(foundEntityName.Length - 1) == "y") foundEntityName = foundEntityName.Remove(foundEntityName.Length - 1) + "ie";

                        if (addPluralToEnd) foundEntityName += "s";
                    }

                    if (description == "")
                    {
                        var article = changeAToAn ? "an " : "a ";

                        return (targetValue > 1 ? "Kill some " : "Kill " + article) + foundEntityName + KillEntityRequiredWeaponNameString + ".";
                    }

                    return description.Replace("@itemName", foundEntityName).Replace("@targetValue", targetValue.ToString());
                }
                // This is the fallback for the Other type, for money quests with custom text, and
                // for item or kill quests whose target cannot be found. Here the item name is
                // lowercased but `@entityName` is inserted as written.
                return description.Replace("@itemName", ItemName.ToLower()).Replace("@targetValue", targetValue.ToString()).Replace("@entityName", TargetEntityName);
            }
        }
        public int Value
        {
            get
            {
                // A stored `value` of 0 or more, set by `SetValue` or by auto-completing an Other
                // quest, overrides every live source. An Other quest that still holds -1 reports
                // -1. The money balance is truncated to an int.
                int result = value;
                if (result < 0 && type == Type.Item) result = PlayerInventory.ContainsCount((int)itemNameID);
                if (result < 0 && type == Type.Money) result = (int)MoneyManager.Balance;
                if (result < 0 && type == Type.KillEntity) result = KillEntityCount;
                return result;
            }
        }
        public int TargetValue => targetValue;
        public string ValueDisplay => Value.ToString() + "/" + targetValue.ToString();
        /// <summary>
        /// Once `finished` is set, the quest stays complete even while inactive. Live progress
        /// counts only while the quest is active.
        /// </summary>
        public bool IsComplete => this != null && ((active && Value >= targetValue) || finished);
        #endregion
        #region Variables
        [Space(4f)]
        [SerializeField] protected Announcer announcer = VelsaVel.EasyDialogue.Announcer.NULL;
        [SerializeField] protected Region region = VelsaVel.EasyDialogue.Region.NULL;
        [Space(4f)]
        [SerializeField] protected int identifier;
        [Space(6f)]
        [SerializeField] protected Type type;
        [SerializeField] protected ItemNameID itemNameID;
        [SerializeField] protected bool killEnityRequireWeaponType;
        [SerializeField] protected ItemNameID killEntityRequiredWeaponTypeID;
        [SerializeField] protected EntityNameID killEntityNameID = EntityNameID.NULL;
        /// <summary>
        /// -1 is the "not recorded yet" marker read by `KillEntityCountStart`.
        /// </summary>
        protected int cachedKillEntityCountStart = -1;
        [SerializeField] protected bool customIcon;
        [SerializeField] protected Sprite icon;
        [SerializeField] protected bool customDescription;
        [Tooltip("Change 'a' to 'an'. [Get a apple. -> Get an apple.]")]
        [SerializeField] protected bool changeAToAn;
        [Tooltip("Add an 's' to the end of the item name if there is more than 1 target value. [apple -> apples]")]
        [SerializeField] protected bool addPluralToEnd = true;
        [Tooltip("Change the last 'y' in the item name to an 'ie' if there is more than 1 target value. [berrys -> berries]")]
        [SerializeField] protected bool changeYToIE;
        [Tooltip("Tags: @itemName, @targetValue, @entityName")]
        [SerializeField] protected string description = "";
        [Space(4f)]
        [SerializeField] protected int targetValue;
        /// <summary>
        /// -1 means progress is read live from the source for this quest's type.
        /// </summary>
        protected int value = -1;
        [Space(6f)]
        [SerializeField] protected bool hasReward = true;
        [Tooltip("The player items that will change. Use positive values to 'give' items and use negative values to 'take' items.")]
        [SerializeField] protected DialogueDynamicElement.ItemAmount[] rewardItemsDefinitions;
        [Space(4f)]
        [Tooltip("The amount that the player money will change. Use a positive value to 'give' money and use a negative value to 'take' money.")]
        [SerializeField] protected int rewardMoneyAmount;
        protected bool active;
        protected bool finished;

        protected enum Type
        {
            Item,
            Other,
            Money,
            KillEntity
        }
        #endregion
        #region Constructors
        /// <summary>
        /// The parameterless constructor leaves every field at its declared default.
        /// </summary>
        public DialogueQuest() { }

        public DialogueQuest(string description, Sprite icon, int targetValue)
        {
            this.description = description;
            this.icon = icon;
            this.targetValue = targetValue;
        }

        /// <summary>
        /// Copies both configuration and runtime progress. The reward array is assigned by
        /// reference, so the copy shares it with the source. `active` and `finished` are not copied
        /// and start false.
        /// </summary>
        public DialogueQuest(DialogueQuest reference)
        {
            identifier = reference.identifier;
            description = reference.description;
            icon = reference.icon;
            announcer = reference.announcer;
            region = reference.region;
            type = reference.type;
            itemNameID = reference.itemNameID;
            customIcon = reference.customIcon;
            icon = reference.icon;
            customDescription = reference.customDescription;
            changeAToAn = reference.changeAToAn;
            addPluralToEnd = reference.addPluralToEnd;
            changeYToIE = reference.changeYToIE;
            value = reference.value;
            targetValue = reference.targetValue;
            hasReward = reference.hasReward;
            rewardItemsDefinitions = reference.rewardItemsDefinitions;
            rewardMoneyAmount = reference.rewardMoneyAmount;
            killEntityNameID = reference.killEntityNameID;
            cachedKillEntityCountStart = reference.cachedKillEntityCountStart;
            killEnityRequireWeaponType = reference.killEnityRequireWeaponType;
            killEntityRequiredWeaponTypeID = reference.killEntityRequiredWeaponTypeID;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Activating the quest also makes it the focused quest in `QuestsManager`. Deactivating it
        /// leaves the focus untouched.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;

            if (value) QuestsManager.SetFocusedQuest(this);
        }

        public void SetValue(int value) => this.value = value;

        internal void TryFinishIfActive(bool takeValues = true, bool giveReward = true)
        {
            if (IsActive) Finish(takeValues, giveReward);
        }

        /// <summary>
        /// The order is: deactivate, remove the target amount, grant the reward, then set
        /// `finished`. `IsComplete` stays true afterwards even though `active` is now false.
        /// </summary>
        internal void Finish(bool takeValues = true, bool giveReward = true)
        {
            SetActive(false);

            if (takeValues) TakeValues();
            if (giveReward) GiveReward();

            finished = true;
        }

        /// <summary>
        /// Only item and money quests consume anything, removing exactly `targetValue`. Kill and
        /// Other quests leave the player's state as it is.
        /// </summary>
        protected virtual void TakeValues()
        {
            switch (type)
            {
                case Type.Item:

                    PlayerInventory.Remove((int)itemNameID, targetValue);
                    break;
                case Type.Money:

                    MoneyManager.Balance -= targetValue;
                    break;
            }
        }

        protected virtual void GiveReward()
        {
            if (!hasReward) return;

            // Each reward entry is passed to `PlayerInventory.Add` with its amount. Money is added
            // only when `rewardMoneyAmount` is above zero.
            if (!rewardItemsDefinitions.IsNullOrEmpty())
            {
                foreach (var itemAmount in rewardItemsDefinitions)
                {
                    PlayerInventory.Add((int)itemAmount.item, itemAmount.amount);
                }
            }

            if (rewardMoneyAmount > 0) MoneyManager.Balance += rewardMoneyAmount;
        }

        /// <summary>
        /// Gives the caller an independent quest object built by the copy constructor, so its
        /// runtime state can change without touching this instance.
        /// </summary>
        internal DialogueQuest Duplicate() => new DialogueQuest(this);
        #endregion
        #region Interface
        public bool IsCurrentlyActive() => active;

        public bool IsCompleted() => IsComplete;

        public void Deactivate() => active = false;

        public string GetDescription() => Description;

        public Sprite GetIcon() => Icon;

        public string GetValueDisplay() => ValueDisplay;

        public Sprite GetAnnouncerIcon() => Announcer?.Icon;

        public Sprite GetRegionIcon() => Region?.Icon;

        /// <summary>
        /// For item and money quests this adds the target amount, so the live `Value` rises by that
        /// amount. An Other quest sets `value` straight to the target. A kill quest changes
        /// nothing.
        /// </summary>
        void IQuestDetails.AutoComplete()
        {
            switch (type)
            {
                case Type.Item:
                    PlayerInventory.Add((int)itemNameID, targetValue);
                    break;
                case Type.Money:
                    MoneyManager.Balance += targetValue;
                    break;
                case Type.Other:
                    value = targetValue;
                    break;
                case Type.KillEntity:

                    break;
            }
        }
        #endregion
        #region Save Data
        /// <summary>
        /// Holds only the runtime state: identifier, active, finished, value and the kill-count
        /// start. Configuration still comes from the quest definition.
        /// </summary>
        [Serializable]
        public class Data
        {
            private int identifier = -1;
            private bool active;
            private bool finished;
            private int value = -1;
            private int cachedKillEntityCountStart;

            public Data(DialogueQuest instance)
            {
                // With a null instance the defaults stay in place, including an identifier of -1.
                if (instance != null)
                {
                    identifier = instance.identifier;
                    active = instance.active;
                    finished = instance.finished;
                    value = instance.value;
                    cachedKillEntityCountStart = instance.cachedKillEntityCountStart;
                }
            }

            public void TryApply(DialogueQuest instance)
            {
                // The state is written only when the identifiers match, so a snapshot handed to
                // the wrong quest is ignored.
                if (instance != null && instance.identifier == this.identifier)
                {
                    instance.active = active;
                    instance.finished = finished;
                    instance.value = value;
                    instance.cachedKillEntityCountStart = cachedKillEntityCountStart;
                }
            }
        }

        internal Data GetSaveData() => new Data(this);

        /// <summary>
        /// A null snapshot leaves the quest unchanged.
        /// </summary>
        internal void TryApplySaveData(Data data) => data?.TryApply(this);
        #endregion
    }
}
