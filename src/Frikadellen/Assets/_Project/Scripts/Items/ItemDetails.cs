/*
 * Serializable record for one inventory item: its name, numeric id, icon, prefab, description,
 * stack limit, types, numeric values, custom perk lines and links to other items. Tooltip text is
 * built from the name, the description and a perks string made of value lines followed by custom
 * perk lines, each styled through ItemSettingsManager. ItemDatabase uses the search, conflict,
 * value and type queries here to filter, sort and check its items. Three nested serializable
 * classes carry the lists: ValueItem pairs a float with a value type, LinkedItem points to another
 * item id with a count and an optional type condition, and CustomPerk holds a free-text perk line
 * colored by its value type.
 */
using UnityEngine;
using System.Collections.Generic;
using VelsaVel.Utilities;

namespace VelsaVel.EasyInventory
{
    [System.Serializable]
    public class ItemDetails
    {
        [Tooltip("The display name.")]
        [SerializeField] private string name;
        [Tooltip("The unique number for identification.")]
        [SerializeField] private int id;
        [SerializeField] private Sprite icon;
        [Tooltip("The prefab reference. (Usually used to instantiate and 'drop' items.)")]
        [SerializeField] private GameObject prefabReference;
        [TextArea]
        [Tooltip("The display description.")]
        [SerializeField] private string description;
        /// <summary>
        /// Read only when the item has the StackableRestricted type. Otherwise MaxStackable returns
        /// the default from ItemSettingsManager and ignores this field.
        /// </summary>
        [SerializeField] private int maxStackableOverride = 1;

        [Tooltip("Any custom perks that should be listed. NOTE: Item values will already be added unless otherwise specified.")]
        [SerializeField] private List<CustomPerk> customPerks = new List<CustomPerk>() { };
        [Tooltip("Any possible linked items. (Usually used with the Bakeable type to determine what items are turned into.)")]
        [SerializeField] private List<LinkedItem> linked = new List<LinkedItem>() { };
        [Tooltip("All types associated with this item.")]
        [SerializeField] private List<ItemType> types = new List<ItemType>() { };
        [Tooltip("All values associated with this item. (e.g. +10 Health / +5 Damage)\nNOTE: These values are only applied when equiped or consumed unless otherwise specified in the types.")]
        [SerializeField] private List<ValueItem> values = new List<ValueItem>() { };

        /// <summary>
        /// Static, so one flag covers every item. ItemDatabase reads and writes it through its
        /// ShowTooltipPreviews property.
        /// </summary>
        public static bool previewTooltipsInEditor = false;

        public GameObject PrefabReference { get => prefabReference; }
        public List<CustomPerk> CustomPerks { get => customPerks; }
        public List<ItemType> Types { get => types; }
        /// <summary>
        /// ToArray builds a new array on each call, so changing the result does not change the
        /// item's types.
        /// </summary>
        public ItemType[] TypesAsArray { get => types.ToArray(); }
        private bool IsStackableRestricted { get => IsType(ItemType.StackableRestricted); }
        public bool IsOfAnyConsumableType { get => types.AnyEqualsAny(ItemType.Consumable, ItemType.Drink, ItemType.Fruit, ItemType.Meat, ItemType.Pastry, ItemType.Gooey, ItemType.Vegetable, ItemType.Pill, ItemType.Medical); }
        public List<ValueItem> Values { get => values; }
        public int MaxStackable { get
            {
                if (IsType(ItemType.StackableRestricted))
                    return maxStackableOverride;
                return ItemSettingsManager.DefaultMaxStackable;
            }
        }
    
        public string InternalDisplayName { get => Name + " (" + id.ToString() + ")"; }

        public Sprite Icon { get => icon; }
        public int ID { get => id; }
        /// <summary>
        /// A direct cast, so an id with no matching ItemNameID member still produces an enum value
        /// holding that number.
        /// </summary>
        public ItemNameID NameID { get => (ItemNameID)ID; }
        public string Name { get => name; }
        /// <summary>
        /// A null or empty name becomes "NULL"; any other name is passed through
        /// RemoveSpecialCharacters. Sorting and IsConflicting use this value, so two names that
        /// differ only in characters that method strips count as the same name.
        /// </summary>
        public string SafeName { get
            {
                if (name != null && name != "")
                    return name.RemoveSpecialCharacters();
                else
                    return "NULL";
            }
        }       
        public string Description { get => description; }

        /// <summary>
        /// Shown value lines come first, then custom perks, and null entries are skipped. Each
        /// piece starts with "\n", so a non-empty result begins with a newline; with nothing to
        /// show, the result is an empty string.
        /// </summary>
        protected string PerksDisplay
        {
            get
            {
                var perks = "";

                foreach (var valueItem in values)
                    if(valueItem != null && valueItem.IsShownInPerks)
                        perks += valueItem.PerkDisplay;

                foreach (var customPerk in customPerks)
                    if (customPerk != null)
                        perks += customPerk.DisplayDetails;

                return perks;
            }
        }

        /// <summary>
        /// Builds the same three parts as TooltipDisplay, but passes 0.5f to each style helper
        /// instead of 1f.
        /// </summary>
        protected string TooltipDisplayPreview
        {
            get
            {
                return ItemSettingsManager.AddNameHeaderRichStyle(Name, 0.5f) + ItemSettingsManager.AddDescriptionContentRichStyle(Description, 0.5f) + ItemSettingsManager.AddPerksContentRichStyle(PerksDisplay, 0.5f);
            }
        }

        public string TooltipDisplay
        {
            get
            {
                return ItemSettingsManager.AddNameHeaderRichStyle(Name, 1f) + ItemSettingsManager.AddDescriptionContentRichStyle(Description, 1f) + ItemSettingsManager.AddPerksContentRichStyle(PerksDisplay, 1f);
            }
        }

        public List<LinkedItem> Linked { get => linked; }

        /// <summary>
        /// Splits the legacy text on '\n'. Each line that is still non-empty after
        /// RemoveAllNewlineTags becomes a Custom perk and is removed from the ref string. For
        /// example, "A\nB" gives perks "A" and "B", and the string ends up as "\n".
        /// </summary>
        private List<CustomPerk> ParseValues(ref string legacyBonusString)
        {
            List<CustomPerk> validValues = new List<CustomPerk>();
            string[] multilinedStrings = legacyBonusString.Split('\n');
            foreach (string multilinedString in multilinedStrings)
            {
                string validString = multilinedString.RemoveAllNewlineTags();
                if (validString != null && validString != "")
                {
                    validValues.Add(new CustomPerk(validString, ItemValueType.Custom));
                    legacyBonusString = legacyBonusString.Replace(multilinedString, "");
                }
            }
            return validValues;
        }

        public EnumCodeValue GetEnumCodeValue()
        {
            return new EnumCodeValue(SafeName, id);
        }

        #region Functionality

        public bool ContainsSearchKey(string key)
        {
            // Name and description are matched without regard to case. The id is matched as a
            // decimal substring, so the key "12" matches id 312.
            key = key.ToLower();
            return name.ToLower().Contains(key) || id.ToString().Contains(key) || description.ToLower().Contains(key);
        }

        /// <summary>
        /// An overload that compares only the numeric id. ItemDatabase.GetItem relies on it to find
        /// an item by id.
        /// </summary>
        public bool Equals(int id)
        {
            return this.id.Equals(id);
        }

        /// <summary>
        /// Two items conflict when they share an id or the same SafeName. ItemDatabase calls this
        /// for every pair of different indices, so an item is never compared with itself.
        /// </summary>
        public bool IsConflicting(ItemDetails compare)
        {
            return id.Equals(compare.id) || SafeName.Equals(compare.SafeName);
        }
        #endregion

        #region ItemTypes Functions

        /// <summary>
        /// Keeps the types list free of duplicates.
        /// </summary>
        private void AddType(ItemType type)
        {
            if (!types.Contains(type))
                types.Add(type);
        }

        public bool IsType(ItemType type)
        {
            foreach (var t in types)
            {
                if (t.Equals(type))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true at the first shared type. It returns false if either list is empty.
        /// </summary>
        public bool IsAnyType(params ItemType[] types)
        {
            foreach (var thisType in this.types)
                foreach (var t in types)
                    if (thisType.Equals(t))
                        return true;
            return false;
        }

        /// <summary>
        /// Returns true only if every requested type is present, so calling it with no arguments
        /// returns true.
        /// </summary>
        public bool IsAllType(params ItemType[] types)
        {
            foreach (var t in types)
                if (!this.types.Contains(t))
                    return false;
            return true;
        }
        #endregion

        #region Values & Links Functions

        /// <summary>
        /// If several entries share a type, the first one wins. A missing type gives 0, so when
        /// ItemDatabase sorts by value type, items without that value are ranked as zero.
        /// </summary>
        public float GetValue(ItemValueType type)
        {
            foreach (var valueItem in values)
            {
                if (valueItem.Equals(type))
                    return valueItem.Value;
            }
            return 0f;
        }

        /// <summary>
        /// Assigns the target's list references instead of copying them, so both items share the
        /// same lists afterwards. maxStackableOverride is not copied and keeps its current value.
        /// </summary>
        public void Update(ItemDetails targetDetails)
        {
            name = targetDetails.name;
            id = targetDetails.id;
            icon = targetDetails.icon;
            prefabReference = targetDetails.prefabReference;
            description = targetDetails.description;
            customPerks = targetDetails.customPerks;
            types = targetDetails.types;
            values = targetDetails.values;
            linked = targetDetails.linked;
        }

        /// <summary>
        /// Skips null links and returns true as soon as any link points at itemID.
        /// </summary>
        public bool IsLinked(int itemID)
        {
            foreach (var linkedItem in linked)
            {
                if (linkedItem != null && linkedItem.ID.Equals(itemID))
                    return true;
            }
            return false;
        }
        #endregion

        [System.Serializable]
        public class ValueItem
        {
            private const float labelWidth = 42f;

            [SerializeField] private float value;
            [SerializeField] private ItemValueType type;
            [Tooltip("Whether or not this value should be added to the perks. (+10 Health)")]
            [SerializeField] private bool shownInPerks = true;

            /// <summary>
            /// Rounds to two decimals, with midpoints rounded away from zero; for example, -0.125
            /// becomes -0.13 and 3.14159 becomes 3.14.
            /// </summary>
            private float RoundedValue { get => (float)System.Math.Round(value, 2, System.MidpointRounding.AwayFromZero); }
            public bool IsShownInPerks { get => shownInPerks; }
            public string PerkDisplay
            {
                get
                {
                    if (shownInPerks)
                    {
                        // Only positive values get a "+"; negative values already carry their
                        // minus sign and zero gets no sign. For example, 10 with type Health
                        // starts as "+10 Health". The text is then passed through
                        // AddSpacesBetweenCapitals and wrapped in a color tag from
                        // ItemSettingsManager.GetColor(type).
                        string prefix = value > 0 ? "+" : "";
                        return "\n" + (prefix + RoundedValue.ToString() + " " + type.ToString()).AddSpacesBetweenCapitals(false).AddRichTextColorTag(ItemSettingsManager.GetColor(type));
                    }
                    return "";
                }
            }
            public float Value { get => value; }
            public ItemValueType Type { get => type; }


            public ValueItem(float value, ItemValueType type, bool shownInPerks = true)
            {
                this.value = value;
                this.type = type;
                this.shownInPerks = shownInPerks;
            }

            #region Functionality Functions

            /// <summary>
            /// Compares only the value type and ignores the amount.
            /// </summary>
            public bool Equals(ItemValueType type)
            {
                return this.type.Equals(type);
            }

            #endregion
        }

        [System.Serializable]
        public class LinkedItem
        {
            private const float labelWidth = 20f;

            [Tooltip("The linked item id.")]
            [SerializeField] protected int id = 0;
            [Tooltip("The value of the linked item. (Usually used with the Bakeable type to determine how many items it will turn into.)")]
            [SerializeField] protected int value = 1;
            [Tooltip("Is this link dependant on an item type? Usually used to specify custom behaviour (e.g. Flimsy Bow can be milled and also can break into twigs.)")]
            [SerializeField] protected bool hasDependantItemType = false;
            [Tooltip("The item type that this link is dependant on.")]
            [SerializeField] protected ItemType dependantItemType;

            /// <summary>
            /// Looks up the id in every database on each read. It shows "*No Item Found*" when the
            /// id is missing and adds the dependant type in brackets when one is set.
            /// </summary>
            protected string DisplayName
            {
                get
                {
                    ItemDetails queriedItem = ItemDatabase.GetItem(id);
                    return (queriedItem != null ? queriedItem.Name : "*No Item Found*") + (hasDependantItemType ? ("[" + dependantItemType.ToString() + "]") : "");
                }
            }

            public int ID { get => id; }
            protected ItemNameID ItemNameID
            {
                get { return (ItemNameID)id; }
                set { id = (int)value; }
            }
            public int Value { get => value; }
            public bool HasDependantItemType { get => hasDependantItemType; }
            public ItemType DependantItemType { get => dependantItemType; }

            /// <summary>
            /// Sets the count to 1, the same as the field's default.
            /// </summary>
            public LinkedItem()
            {
                value = 1;
            }

            public LinkedItem(int id, int value = 1)
            {
                this.id = id;
                this.value = value;
            }

            #region Functionality Functions

            /// <summary>
            /// With no dependant type, every type is accepted; otherwise only an exact match is.
            /// </summary>
            public bool IsDependantTypeSupported(ItemType type)
            {
                return !hasDependantItemType || dependantItemType == type;
            }

            /// <summary>
            /// Applies the same rule to a set of types. When a dependant type is set and no types
            /// are passed, it returns false.
            /// </summary>
            public bool IsAnyDependantTypeSupported(params ItemType[] types)
            {
                if (!hasDependantItemType)
                    return true;
                foreach (var type in types)
                    if (type == dependantItemType)
                        return true;
                return false;
            }

            #endregion
        }

        [System.Serializable]
        public class CustomPerk
        {
            [SerializeField] private string displayDetails;
            [SerializeField] private ItemValueType valueType;

            /// <summary>
            /// A null or empty text gives an empty string; otherwise the result is a newline
            /// followed by the text in the color for valueType.
            /// </summary>
            public string DisplayDetails { get { return (displayDetails != null && displayDetails != "" ? "\n" + displayDetails.AddRichTextColorTag(ItemSettingsManager.GetColor(valueType)) : ""); } }

            /// <summary>
            /// valueType is left at its enum default, and that value decides the color used in
            /// DisplayDetails.
            /// </summary>
            public CustomPerk(string displayDetails)
            {
                this.displayDetails = displayDetails;
            }

            /// <summary>
            /// ParseValues uses this constructor with ItemValueType.Custom for each legacy line it
            /// converts.
            /// </summary>
            public CustomPerk(string displayDetails, ItemValueType valueType)
            {
                this.displayDetails = displayDetails;
                this.valueType = valueType;
            }
        }
    }
}
