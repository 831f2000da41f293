/*
 * Stores one dialogue tree as an asset: its shop definitions, quests and dynamic elements. Quests
 * are handed out only as fresh copies, so runtime progress never changes the asset's own quests.
 * Four message properties check the data and list duplicate element IDs, duplicate quest IDs, and
 * element references to element or quest IDs that do not exist. Each message is red rich text, or
 * null when nothing is found. The matching `Has...` flags rebuild the full message on every read
 * and test it for content. `GetElement` finds an element by its ID.
 */
namespace VelsaVel.EasyDialogue
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    using VelsaVel.Utilities;

    [CreateAssetMenu(fileName = "dialogue-tree", menuName = "EasyDialogue/Tree", order = 1)]
    public class DialogueTree : ScriptableObject
    {
        #region Properties
        public static void ShowWindow()
        {
        }

        internal DialogueShopDefinition[] ShopDefinitions => shopDefinitions;

        internal DialogueQuest[] QuestsDuplicate
        {
            get
            {
                // Returns null when `quests` is null and an empty array when it has no entries.
                // Otherwise each slot holds a copy made by `Duplicate`.
                var result = quests != null ? new DialogueQuest[quests.Length] : null;

                if (!result.IsNullOrEmpty())
                {
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = quests[i].Duplicate();
                    }
                }

                return result;
            }
        }

        protected string DuplicateElementIDsMessage
        {
            get
            {
                // Every pair of distinct elements is compared. An ID is listed only once, because
                // a line is skipped when the message text already contains that ID. For example,
                // IDs 1, 1 and 2 produce the single line "Element ID '1'".
                int foundIDsCount = 0;
                string result = "The following ID(s) have multiple ELEMENTS sharing the same ID:";

                foreach (var a in elements)
                {
                    foreach (var b in elements)
                    {
                        if (a != b && (a.ID == b.ID))
                        {
                            if (!result.Contains(a.ID.ToString()))
                            {
                                result += "\nElement ID '" + a.ID.ToString() + "'";
                                foundIDsCount++;
                            }
                        }
                    }
                }

                if (foundIDsCount != 0) return result.AddRichTextColorTag(ColorBank.angryRed);

                return null;
            }
        }
        protected bool HasDuplicateElementIDs => !EStringE.IsNullOrEmpty(DuplicateElementIDsMessage);
        protected string NonExistentElementIDsMessage
        {
            get 
            {
                // Every existing element ID is gathered first. Then each ID that any element may
                // link to and that is missing adds one line. The same missing ID can therefore
                // appear once for each element that references it.
                int foundIDsCount = 0;
                string result = "The following ELEMENT ID(s) are references but do not exist:";
                List<int> foundIDs = new List<int>();
                foreach (var element in elements) foundIDs.Add(element.ID);

                foreach (var element in elements)
                {
                    foreach (var poosibleLinkedID in element.AllPossibleLinkedIDs)
                    {
                        if (!foundIDs.Contains(poosibleLinkedID))
                        {
                            result += "\nElement ID '" + element.ID.ToString() + "' references non-existent ID " + ("'" + poosibleLinkedID.ToString() + "'").AddRichBoldTag();
                            foundIDsCount++;
                        }
                    }
                }
                if (foundIDsCount != 0) return result.AddRichTextColorTag(ColorBank.angryRed);

                return null;
            }
        }
        protected bool HasNonExistentElementIDReference => !EStringE.IsNullOrEmpty(NonExistentElementIDsMessage);
        protected string DuplicateQuestIDsMessage
        {
            get
            {
                int foundIDsCount = 0;
                // Works the same way as the element duplicate check, but compares the entries of
                // `quests`.
                string result = "The following ID(s) have multiple QUESTS sharing the same ID:";

                foreach (var a in quests)
                {
                    foreach (var b in quests)
                    {
                        if (a != b && (a.ID == b.ID))
                        {
                            if (!result.Contains(a.ID.ToString()))
                            {
                                result += "\nQuest ID '" + a.ID.ToString() + "'";
                                foundIDsCount++;
                            }
                        }
                    }
                }

                if (foundIDsCount != 0) return result.AddRichTextColorTag(ColorBank.angryRed);

                return null;
            }
        }
        protected bool HasDuplicateQuestIDs => !EStringE.IsNullOrEmpty(DuplicateQuestIDsMessage);
        protected string NonExistentQuestIDsMessage
        {
            get
            {
                // The known IDs come from `quests`, while the references come from each element's
                // `AllPossibleQuestIDs`. Each missing quest reference adds its own line.
                int foundIDsCount = 0;
                string result = "The following QUEST ID(s) are references but do not exist:";
                List<int> foundIDs = new List<int>();
                foreach (var element in quests) foundIDs.Add(element.ID);

                foreach (var element in elements)
                {
                    foreach (var possibleLinkedID in element.AllPossibleQuestIDs)
                    {
                        if (!foundIDs.Contains(possibleLinkedID))
                        {
                            result += "\nElement ID '" + element.ID.ToString() + "' references non-existent Quest ID " + ("'" + possibleLinkedID.ToString() + "'").AddRichBoldTag();
                            foundIDsCount++;
                        }
                    }
                }
                if (foundIDsCount != 0) return result.AddRichTextColorTag(ColorBank.angryRed);

                return null;
            }
        }
        protected bool HasNonExistentQuestIDReference => !EStringE.IsNullOrEmpty(NonExistentQuestIDsMessage);
        #endregion
        #region Variables
        [Space(12f)]
        [SerializeField] protected DialogueShopDefinition[] shopDefinitions;
        [Space(12f)]
        [SerializeField] protected DialogueQuest[] quests;
        [Space(12f)]
        [SerializeField] protected DialogueDynamicElement[] elements;
        #endregion
        #region Methods
        /// <summary>
        /// Returns the first non-null element with a matching ID. It returns null when nothing
        /// matches or when `elements` is null or empty.
        /// </summary>
        internal DialogueDynamicElement GetElement(int identifier)
        {
            if (!elements.IsNullOrEmpty())
            {
                foreach (var element in elements)
                {
                    if (element != null && element.ID == identifier) return element;
                }
            }

            return null;
        }
        #endregion
    }
}
