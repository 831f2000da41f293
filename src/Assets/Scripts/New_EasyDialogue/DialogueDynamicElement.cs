/*
 * Chooses which of up to three serialized DialogueElement entries a dialogue slot presents, based
 * on quest, inventory and money checks. It also applies the costs when the completion entry is
 * shown. When isDynamic is off, every query and callback goes straight to element. When it is on,
 * GetCurrentElement tests quests, then items, then money, and falls back to incompleteElement on
 * the first unmet requirement; otherwise it returns completeElement. OnElementShow resolves the
 * current entry, takes the required quest values, items and money through ChangeValuesCheckOnShow,
 * and then forwards the show callback, while the ID and list properties let a dialogue tree index
 * and check the slot's links.
 */
using System.Collections.Generic;

using UnityEngine;
using VelsaVel.Utilities;
using VelsaVel.EasyInventory;

namespace VelsaVel.EasyDialogue
{
    [System.Serializable]
    public class DialogueDynamicElement
    {

        #region Data

        /// <summary>
        /// When false, only element is used and every requirement field below is ignored by the
        /// lookups.
        /// </summary>
        [Tooltip("Is this element dependant on external values? (e.g. quests, money, items, etc.)")]
        [SerializeField] protected bool isDynamic;

        [Space(4)]
        [SerializeField] protected int[] requiredQuestIDs = new int[1];
        [Tooltip("Should the quest be ended upon the completion dialogue showing? (e.g. removed from the quest bar.)\nThis is always set to true with no current known exceptions.")]
        [SerializeField] protected bool requiredQuestsEndOnCompletion = true;
        [Tooltip("Should the required values be taken upon completion of this dialogue? (e.g. Take twigs from player for twig quest.)\nAlways set to true except in very rare situtations like when 'proving' that the player has something.")]
        [SerializeField] protected bool takeQuestValues = true;
        [Space(4)]
        [SerializeField] protected bool requiresQuestCompletion;

        [Space(4)]
        [SerializeField] protected bool requiresItems;
        /// <summary>
        /// Pairs an inventory item with a count. DialogueElement reuses it, and there the sign of
        /// amount selects give or take.
        /// </summary>
        [System.Serializable]
        public struct ItemAmount
        {
            public ItemNameID item;
            public int amount;
        }
        [SerializeField] protected ItemAmount[] requiredItems;
        [Tooltip("Should the required items be taken upon completion of this dialogue?\nAlways set to true except in very rare situtations like when 'proving' that the player has something.")]
        [SerializeField] protected bool takeItems = true;

        [Space(4)]
        [SerializeField] protected bool requiresMoney;
        [SerializeField] protected int requiredMoneyAmount;
        [Tooltip("Should the required money be taken upon completion of this dialogue?\nAlways set to true except in very rare situtations like when 'proving' that the player has something.")]
        [SerializeField] protected bool takeMoney = true;


        [Space(8)]
        [SerializeField] protected DialogueElement incompleteElement;
        [Space(4)]
        [SerializeField] protected DialogueElement completeElement;
        [Space(4)]
        [SerializeField] protected DialogueElement element;

        #endregion Data

        #region Access

        /// <summary>
        /// Dynamic slots are labelled by their incomplete entry, and the label is "NULL" when that
        /// entry is missing or its Announcer lookup returns null.
        /// </summary>
        internal string ListElementName
        {
            get
            {
                DialogueElement _element = isDynamic ? incompleteElement : element;
                return _element != null && _element.Announcer != null ? _element.ListElementName : "NULL";
            }
        }
        /// <summary>
        /// A dynamic slot reports the completion entry's ID, not the incomplete one's; a static
        /// slot with no element reports -999.
        /// </summary>
        internal int ID
        {
            get
            {
                if (isDynamic)
                {
                    return completeElement.ID;
                }
                else
                {
                    return element != null ? element.ID : -999;
                }
            }
        }

        #endregion Access

        #region Builder

        /// <summary>
        /// Each Show* property is true only when isDynamic is set and the matching requirement flag
        /// is on; this one needs any of the three.
        /// </summary>
        protected bool ShowDynamicProperties
        {
            get
            {
                return isDynamic && (requiresQuestCompletion || requiresItems || requiresMoney);
            }
        }

        protected bool ShowQuestProperties
        {
            get
            {
                return isDynamic && requiresQuestCompletion;
            }
        }

        protected bool ShowItemsProperties
        {
            get
            {
                return isDynamic && requiresItems;
            }
        }

        protected bool ShowMoneyProperties
        {
            get
            {
                return isDynamic && requiresMoney;
            }
        }

        #endregion Builder

        /// <summary>
        /// Concatenates the linked IDs of both dynamic entries, incomplete first and then complete,
        /// without removing duplicates. Missing entries add nothing, so the result is never null
        /// but may be empty.
        /// </summary>
        internal List<int> AllPossibleLinkedIDs
        {
            get
            {
                List<int> ids = new List<int>();
                if (isDynamic)
                {
                    incompleteElement?.AllPossibleLinkedIDs?.ForEach(i => ids.Add(i));
                    completeElement?.AllPossibleLinkedIDs?.ForEach(i => ids.Add(i));
                }
                else
                {
                    element?.AllPossibleLinkedIDs?.ForEach(i => ids.Add(i));
                }

                return ids;
            }
        }
        /// <summary>
        /// Gathers the quest IDs named by the entries' quest pointers, in the same order as
        /// AllPossibleLinkedIDs. DialogueElement.QuestIDs returns null rather than an empty array
        /// when there are no pointers, hence the null checks.
        /// </summary>
        internal List<int> AllPossibleQuestIDs
        {
            get
            {
                List<int> ids = new List<int>();
                if (isDynamic)
                {
                    if (incompleteElement?.QuestIDs != null)
                    {
                        foreach (int id in incompleteElement.QuestIDs)
                        {
                            ids.Add(id);
                        }
                    }

                    if (completeElement?.QuestIDs != null)
                    {
                        foreach (int id in completeElement.QuestIDs)
                        {
                            ids.Add(id);
                        }
                    }
                }
                else
                {
                    if (!element.QuestIDs.IsNullOrEmpty())
                    {
                        foreach (int id in element.QuestIDs)
                        {
                            ids.Add(id);
                        }
                    }
                }

                return ids;
            }
        }

        // METHODS
        internal DialogueElement GetCurrentElement(DialogueTreeInstance instance)
        {
            // Requirement groups run in the order quests, items, money, and the first unmet check
            // returns incompleteElement at once. Only a slot that passes every enabled group
            // reaches completeElement, so a dynamic slot with no requirement flags always yields
            // completeElement.
            if (isDynamic)
            {
                // QUESTS...
                if (requiresQuestCompletion)
                {
                    foreach (int id in requiredQuestIDs)
                    {
                        DialogueQuest quest = instance.GetQuest(id);

                        if (!quest.IsComplete)
                        {
                            return incompleteElement;
                        }
                    }
                }

                if (requiresItems)
                {
                    foreach (ItemAmount itemAmount in requiredItems)
                    {
                        // Example: a requirement of 5 with 3 in the inventory gives 3 < 5, so the
                        // incomplete entry is chosen; holding exactly 5 passes.
                        if (PlayerInventory.ContainsCount((int)itemAmount.item) < itemAmount.amount)
                        {
                            return incompleteElement;
                        }
                    }
                }

                // MONEY...
                if (requiresMoney)
                {

                    // The comparison is strict, so a balance equal to requiredMoneyAmount passes.
                    if (MoneyManager.Balance < requiredMoneyAmount)
                    {
                        return incompleteElement;
                    }
                }

                return completeElement;
            }
            else
            {
                return element;
            }
        }
        internal DialogueElement TryGetElement(int identifier, DialogueTreeInstance instance)
        {

            // Compares against whichever entry is current now. In a dynamic slot, a request for
            // the completion entry's ID therefore yields null while requirements are unmet, unless
            // the incomplete entry shares that ID.
            DialogueElement element = GetCurrentElement(instance);
            if (element.ID != identifier)
            {
                return null;
            }

            return element;
        }
        internal virtual void OnElementShow(DialogueTreeInstance instance)
        {
            // The current entry is captured before ChangeValuesCheckOnShow takes items and money.
            // Taking them may make the requirements fail, so resolving the entry afterwards could
            // switch to incompleteElement and the completion entry would miss its show callback.
            DialogueElement current = GetCurrentElement(instance);
            ChangeValuesCheckOnShow(instance);
            current?.OnElementShow(instance);
        }
        internal virtual void OnElementHide(DialogueTreeInstance instance)
        {
            // Resolves the entry afresh at hide time rather than reusing the one chosen in
            // OnElementShow.
            GetCurrentElement(instance)?.OnElementHide(instance);
        }

        protected void ChangeValuesCheckOnShow(DialogueTreeInstance instance)
        {
            if (isDynamic)
            {
                // Costs are taken only when the completion entry is the one being shown. The
                // comparison is by reference, since DialogueElement defines no equality operator.
                if (GetCurrentElement(instance) == completeElement)
                {
                    // QUEST...
                    if (requiresQuestCompletion && requiredQuestsEndOnCompletion)
                    {
                        foreach (int id in requiredQuestIDs)
                        {
                            DialogueQuest quest = instance.GetQuest(id);
                            // Quests the instance cannot find are skipped; takeQuestValues is
                            // passed on to decide whether the quest's own required values are
                            // taken.
                            quest?.TryFinishIfActive(takeQuestValues, true);
                        }
                    }

                    if (requiresItems && takeItems)
                    {
                        if (!requiredItems.IsNullOrEmpty())
                        {
                            foreach (ItemAmount itemAmount in requiredItems)
                            {
                                // Removes exactly the counts that GetCurrentElement just verified.
                                PlayerInventory.Remove((int)itemAmount.item, itemAmount.amount);
                            }
                        }
                    }

                    if (requiresMoney && takeMoney)
                    {
                        // Example: with a balance of 100 and 30 required, the check passed and the
                        // balance becomes 70.
                        MoneyManager.Balance -= requiredMoneyAmount;
                    }
                }
            }
        }
    }
}
