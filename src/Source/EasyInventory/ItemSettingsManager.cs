using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VelsaVel.EasyAudio;
using VelsaVel.Utilities;
using StringExtensions = VelsaVel.Utilities.StringExtensions;

namespace VelsaVel.EasyInventory
{
    [CreateAssetMenu(fileName = AssetName, menuName = "EasyInventory/Internal/ItemSettingsManager", order = 3)]
    public class ItemSettingsManager : ScriptableObject
    {
        private static ItemSettingsManager instance;
        internal static ItemSettingsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<ItemSettingsManager>(AssetName);

                    if (instance == null)
                    {
                        Debug.LogError($"The {AssetName}.asset is missing from a resources folder!");
                    }
                }

                return instance;
            }
        }
        internal static string InstancePath => EditorInfo.GetAssetPathToFolder(Instance);

        #region General Settings

        [SerializeField] internal GeneralSettings generalSettings = new GeneralSettings();

        [Serializable]
        internal class GeneralSettings
        {
            #region Execution

            internal void PlayDefaultEquipAudio() => defaultEquipAudioDefinition.Play();
            internal void PlayDiscardAudio() => discardAudioDefinition.Play();
            internal void PlayErrorAudio() => errorAudioDefinition.Play();

            #endregion

            #region Settings

            [Tooltip("The default number of maximum items per slot which have the 'Stackable' item type.")]
            [SerializeField] internal int defaultMaxStackableCount = 32;

            [Tooltip("The base item prfab to be used for instantiating items that do no thave a custom prefab set.")]
            [SerializeField] internal GameObject baseInstantiatedItemPrefab;

            #endregion

            #region Custom Audio

            [Space(10)]
            [SerializeField] protected AudioDefinition defaultEquipAudioDefinition = new AudioDefinition();

            [Space(5)]
            [SerializeField] protected AudioDefinition discardAudioDefinition = new AudioDefinition();

            [Space(5)]
            [SerializeField] protected AudioDefinition errorAudioDefinition = new AudioDefinition();

            #endregion
        }

        public static int DefaultMaxStackable => Instance.generalSettings.defaultMaxStackableCount;
        internal static GameObject BaseInstantiatedItemPrefab => Instance.generalSettings.baseInstantiatedItemPrefab;

        #endregion

        #region Tooltip Settings

        [SerializeField] internal TooltipSettings tooltipSettings = new TooltipSettings();

        [Serializable]
        internal class TooltipSettings
        {
            #region Settings

            [SerializeField]
            internal float width = 300f;

            [SerializeField] internal Color backgroundColor = new Color(0.7075472f, 0.3762763f, 0.2302866f, 1);

            [SerializeField] internal int nameHeaderSize = 55;
            [SerializeField] internal Color nameHeaderColour = Color.white;
            [SerializeField] internal int newlinesAfterNameHeader = 1;

            [Space(6)]
            [SerializeField] internal int descriptionContentSize = 30;
            [SerializeField] internal Color descriptionContentColour = Color.white;
            [SerializeField] internal int newlinesAfterDescriptionContent = 1;

            [Space(6)]
            [Tooltip("Should the perks content display inherit the same size as the description content?")]
            [SerializeField] internal bool perksContentSizeInheritsDescription = true;
            [SerializeField] internal int perksContentSize = 30;
            [SerializeField] internal int newlinesAfterPerksContent;
            internal int PerksContentSize => perksContentSizeInheritsDescription ? descriptionContentSize : perksContentSize;

            [SerializeField] internal ItemNameID exampleTooltipItem = ItemNameID.Pumpkin;

            #endregion

            #region Execution

            internal void BackgroundHack()
            {
            }
            internal string ExampleTooltip => ItemDatabase.GetItem((int)exampleTooltipItem).TooltipDisplay;

            #endregion
        }

        public static string AddNameHeaderRichStyle(string value, float sizeMultiplier = 1) => StringExtensions.AddNewlines(StringExtensions
                .AddRichTextColorTag(StringExtensions.AddRichTextSizeTag(value, (int)(Instance.tooltipSettings.nameHeaderSize * sizeMultiplier)), Instance.tooltipSettings.nameHeaderColour), Instance.tooltipSettings.newlinesAfterNameHeader);
        public static string AddDescriptionContentRichStyle(string value, float sizeMultiplier = 1) => StringExtensions.AddNewlines(StringExtensions
            .AddRichTextColorTag(StringExtensions.AddRichTextSizeTag(value, (int)(Instance.tooltipSettings.descriptionContentSize * sizeMultiplier)), Instance.tooltipSettings.descriptionContentColour), Instance.tooltipSettings.newlinesAfterDescriptionContent);
        public static string AddPerksContentRichStyle(string value, float sizeMultiplier = 1) => StringExtensions.AddNewlines(StringExtensions
            .AddRichTextSizeTag(value, (int)(Instance.tooltipSettings.PerksContentSize * sizeMultiplier)), Instance.tooltipSettings.newlinesAfterPerksContent);

        #endregion

        #region Custom Enum Details

        #region CustomEnumDetails

        [Serializable]
        internal class CustomEnumDetails
        {
            #region Serialize Fields

            [Header("Settings")]
            [SerializeField] internal bool generatedInNamespace = true;
            [SerializeField] internal string generatedName = "MyEnumType";

            [Space(6)]
            [Tooltip("Whether or not these enums will be defined via code.")]
            [SerializeField] internal bool autoDefined;
            [Space(2)]
            [SerializeField] internal EnumCodeValue[] definedValues;

            #endregion

            #region Properties

            internal string NamespaceValue => generatedInNamespace ? Namespace : null;

            internal string FileNamePreview => $"{NamespaceValue}{(NamespaceValue != null ? "." : "")}{generatedName}";

            internal bool AreAnyEnumValuesConflicting
            {
                get
                {
                    if (autoDefined)
                    {
                        return AutoDefinedEnumsConflictingValues.Count > 0;
                    }

                    if (definedValues != null && definedValues.Length > 0)
                    {
                        for (int compareIndex = 0; compareIndex < definedValues.Length; compareIndex++)
                        {
                            for (int i = 0; i < definedValues.Length; i++)
                            {
                                if (!compareIndex.Equals(i) && definedValues[compareIndex].IsConflicting(definedValues[i]))
                                {
                                    return true;
                                }
                            }
                        }
                    }

                    return false;
                }
            }

            #endregion

            #region Execution

            internal void TryResolveConflicts()
            {
                if (autoDefined)
                {
                    ItemDatabase.UpdateCachedConflictingItemIDs();
                    return;
                }

                if (definedValues != null && definedValues.Length > 0)
                {
                    for (int compareIndex = 0; compareIndex < definedValues.Length; compareIndex++)
                    {
                        for (int i = 0; i < definedValues.Length; i++)
                        {
                            if (!compareIndex.Equals(i) && definedValues[compareIndex].IsConflicting(definedValues[i]))
                            {
                                if (definedValues[i].Number == definedValues[compareIndex].Number)
                                {
                                    definedValues[i].Number += 1;
                                }

                                if (definedValues[i].Name == definedValues[compareIndex].Name)
                                {
                                    definedValues[i].Name += "Duplicate";
                                }
                                return;
                            }
                        }
                    }
                }
            }

            internal void GenerateEnumCode()
            {
                if (autoDefined)
                {
                    GenerateAutoDefinedEnums(this);
                    return;
                }

                GenerateGenericEnums(this);
            }

            #endregion

            #region Constructors

            internal CustomEnumDetails(string generatedName)
            {
                this.generatedName = generatedName;
                autoDefined = false;
            }
            internal CustomEnumDetails(string generatedName, bool autoDefined)
            {
                this.generatedName = generatedName;
                this.autoDefined = autoDefined;
            }

            #endregion
        }

        #endregion

        #region InternalExecution

        private static void GenerateGenericEnums(CustomEnumDetails enumDetails) => CodeGenerator.GenerateEnumClass(enumDetails.NamespaceValue, enumDetails.generatedName, InstancePath, enumDetails.definedValues);
        private static void GenerateAutoDefinedEnums(CustomEnumDetails enumDetails)
        {
            List<ItemDetails> sortedAllItems = ItemDatabase.AllItems.OrderBy(i => i.ID).ToList();

            EnumCodeValue[] itemNamesEnumValues = new EnumCodeValue[sortedAllItems.Count];
            for (int i = 0; i < itemNamesEnumValues.Length; i++)
            {
                itemNamesEnumValues[i] = sortedAllItems[i].GetEnumCodeValue();
            }

            CodeGenerator.GenerateEnumClass(enumDetails.NamespaceValue, enumDetails.generatedName, InstancePath, itemNamesEnumValues);
        }

        #endregion

        #endregion

        #region Item Type Enum

        [SerializeField] internal CustomEnumDetails itemTypeCustomEnum = new CustomEnumDetails("ItemType");

        #endregion

        #region Item Type Audio Definitions

        [SerializeField] internal ItemTypeAudioDefinitions itemTypeAudioDefinitions = new ItemTypeAudioDefinitions();

        [Serializable]
        internal class ItemTypeAudioDefinitions
        {
            [Serializable]
            internal class Definition
            {
                #region Inspector Fields

                [HideInInspector] internal enum ActionType { OnUse = 1, OnProcess = 2, OnExtinguish = 3 }

                [Space(4)]
                [SerializeField] internal ActionType[] actionTypes = new ActionType[] { ActionType.OnUse };

                [SerializeField] internal int priority = 0;

                [Tooltip("If this plays, should any other audio with the same type(s) specified be allowed to play afterwards?")]
                [SerializeField] internal bool othersCanPlayAfterwards = true;

                [Tooltip("Can this audio be looped when playing?")]
                [SerializeField] internal bool loopAllowed = true;

                [Space(2)]
                [Tooltip("Only add required types are a precursor to the types defined below. i.e. twigs must be 'bakable' or 'millable' otherwise they will play the wrong sound.")]
                [SerializeField] internal ItemType[] requiredTypes = new ItemType[0];

                [Space(2)]
                [SerializeField] internal ItemType[] types = new ItemType[0];

                [SerializeField] internal AudioDefinition audioDefinition = new AudioDefinition();

                #endregion

                #region DevLabel

                protected string DisplayName
                {
                    get
                    {
                        string result = "[" + priority + "] ";
                        result += "(";
                        for (int i = 0; i < actionTypes.Length; i++)
                        {
                            if (i != 0)
                                result += " | ";
                            result += actionTypes[i].ToString();
                        }
                        result += ")";
                        result += " | *REQUIRED* (";
                        for (int i = 0; i < requiredTypes.Length; i++)
                        {
                            if (i != 0)
                                result += " | ";
                            result += requiredTypes[i].ToString();
                        }
                        result += ")";
                        result += " | (";
                        for (int i = 0; i < types.Length; i++)
                        {
                            if (i != 0)
                                result += " | ";
                            result += types[i].ToString();
                        }
                        result += ")";
                        return result;
                    }
                }

                #endregion

                #region Execution

                internal bool TryPlay(ActionType action, Vector3 position, string tag)
                {
                    if (actionTypes.AnyEquals(action))
                    {
                        if (tag == null || tag == "")
                        {
                            audioDefinition.Play();
                        }
                        else
                        {
                            if (loopAllowed)
                            {
                                audioDefinition.PlayLoop(tag, position);
                            }
                            else
                            {
                                audioDefinition.Play(position);
                            }
                        }

                        return true;
                    }

                    return false;
                }

                internal bool IsAnyType(List<ItemType> types)
                {
                    if (!requiredTypes.IsNullOrEmpty())
                    {
                        foreach (var t in requiredTypes)
                        {
                            if (!types.AnyEquals(t))
                            {
                                return false;
                            }
                        }
                    }

                    return this.types.AnyEqualsAny(types);
                }

                #endregion
            }

            internal void TryPlay(Definition.ActionType action, List<ItemType> types) => TryPlay(null, Vector3.zero, action, types);
            internal void TryPlay(string tag, Vector3 position, Definition.ActionType action, List<ItemType> types)
            {
                foreach (var def in definitions.OrderBy(element => element.priority))
                {
                    if (def != null && def.IsAnyType(types) && def.TryPlay(action, position, tag))
                    {
                        if (!def.othersCanPlayAfterwards)
                        {
                            break;
                        }
                    }
                }
            }

            [SerializeField] internal Definition[] definitions = new Definition[0];
        }

        public static UnityEngine.Color GetColor(ItemValueType type) => Instance.itemValueTypeColors.GetColor(type);
        public static void PlayEquipAudio() => Instance.generalSettings.PlayDefaultEquipAudio();
        public static void PlayDiscardAudio() => Instance.generalSettings.PlayDiscardAudio();
        public static void PlayErrorAudio() => Instance.generalSettings.PlayErrorAudio();

        public static void TryPlayUseItemAudio(ItemDetails itemDetails) => Instance.itemTypeAudioDefinitions.TryPlay(ItemTypeAudioDefinitions.Definition.ActionType.OnUse, itemDetails?.Types);
        public static void TryPlayProcessItemAudio(ItemDetails itemDetails, string tag, Vector3 position) => Instance.itemTypeAudioDefinitions.TryPlay(tag, position, ItemTypeAudioDefinitions.Definition.ActionType.OnProcess, itemDetails?.Types);
        public static void TryPlayExtinguishItemAudio(ItemDetails itemDetails, string tag, Vector3 position) => Instance.itemTypeAudioDefinitions.TryPlay(tag, position, ItemTypeAudioDefinitions.Definition.ActionType.OnExtinguish, itemDetails?.Types);

        #endregion

        #region Item Value Type Color

        #region Enum

        [SerializeField] internal CustomEnumDetails itemValueTypeCustomEnum = new CustomEnumDetails("ItemValueType");

        #endregion

        #region ItemTickBoxColors

        [SerializeField] internal ItemValueTypeColorDetails itemValueTypeColors = new ItemValueTypeColorDetails();
        [Serializable]
        internal class ItemValueTypeColorDetails
        {
            [SerializeField] internal ItemValueTypeColor[] colorValues = new ItemValueTypeColor[0];

            public Color GetColor(ItemValueType type)
            {
                foreach (var tb in colorValues)
                {
                    if (tb != null && tb.IsType(type))
                    {
                        return tb.color;
                    }
                }

                return Color.white;
            }
        }
        [Serializable]
        internal class ItemValueTypeColor
        {
            #region Serialized Fields

            [SerializeField] public ItemValueType[] types;
            [SerializeField] public Color color = UnityEngine.Color.white;

            #endregion

            #region Properties

            protected string DisplayName
            {
                get
                {
                    string result = "(";
                    for (int i = 0; i < types.Length; i++)
                    {
                        if (i != 0)
                            result += " | ";
                        result += types[i].ToString();
                    }
                    result += ")";
                    return result;
                }
            }

            #endregion

            #region Execution

            public bool IsType(ItemValueType type)
            {
                foreach (var t in types)
                {
                    if (t.Equals(type))
                    {
                        return true;
                    }
                }

                return false;
            }

            #endregion
        }

        #endregion

        #endregion

        #region Item Name Enums

        [SerializeField] internal CustomEnumDetails itemNameCustomEnum = new CustomEnumDetails("ItemNameID", true);
        internal static List<int> AutoDefinedEnumsConflictingValues => ItemDatabase.ConflictingItemIDs;

        #endregion

        #region Execution

        public static void ShowWindow()
        {
#if UNITY_EDITOR
            VelsaVel.Utilities.EasyEditor.GetEditorWindowFromScriptableObject(Instance, Instance.name);
#endif
        }

        #endregion
        internal const string Namespace = "VelsaVel.EasyInventory", AssetName = "item-settings-manager";
    }
}
