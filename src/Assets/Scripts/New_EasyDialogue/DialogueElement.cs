/*
 * Defines one serialized dialogue entry: its speaker, text, follow-up link, and the side effects
 * applied when it appears or disappears. When shown, OnElementShow applies inventory and money
 * changes, then starts a single quest or a random unfinished one, rewriting the next link to
 * match. It then finishes the listed quests and the active ones, all through the
 * DialogueTreeInstance passed in; when hidden, the entry may open a shop. The Access properties
 * expose the authored data and list every ID the entry can lead to, where buttons or random quests
 * replace the plain next ID, and the speaker is resolved through DialogueDatabase and cached per
 * entry.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using VelsaVel.Utilities;
using VelsaVel.EasyInventory;

namespace VelsaVel.EasyDialogue
{
    [System.Serializable]
    public class DialogueElement
    {
        /// <summary>
        /// Runtime cache for the Announcer lookup. It has no SerializeField, so Unity does not
        /// store it with the entry.
        /// </summary>
        protected DialogueAnnouncer cachedAnnouncer;


        #region Data

        [SerializeField, Tooltip("The unique ID of this element. Used to move through dialogue.")] protected int identifier;
        [SerializeField] protected Announcer announcer = VelsaVel.EasyDialogue.Announcer.NULL;
        [SerializeField] protected string text = "";
        /// <summary>
        /// The Random quest branch of OnShowChangeValuesCheck also overwrites this at runtime, so
        /// its value after a show depends on which quest was picked.
        /// </summary>
        [SerializeField, Tooltip("The next ID that this will progress to on interaction.\nDisabled if random quests specified as next ID is linked per quest ID.")] protected int nextIdentifier;
        [SerializeField, Tooltip("The behaviour of the linked ID. Should the linked dialogue show or should the dialogue close and on next interaction show?")]
        protected LinkedIdentifierBehaviour linkedIDBehaviour;
        public enum LinkedIdentifierBehaviour
        {
            DisplayLinked,
            CloseDialogue,
        }

        [Space(4)]
        [SerializeField, Tooltip("Is the time limited in this element? If yes, the element will progress after the specified time WITHOUT any player interaction.")]
        protected bool timeLimited;
        [SerializeField, Tooltip("The time in seconds that this element will be limited by.")]
        protected float timeLimitedAmount;
        [SerializeField, Tooltip("Should player input be ignored? (i.e. if old man running at player, player cannot skip dialogue as timed element shown.)")]
        protected bool playerInputIgnoredWhenTimeLimited;

        [Space(4)]
        [SerializeField, Tooltip("Does this dialogue change item(s) in the player inventory?")]
        protected bool changeItems;
        /// <summary>
        /// The sign selects the operation in OnShowChangeValuesCheck: a positive amount adds, and
        /// zero or a negative amount removes the negated amount.
        /// </summary>
        [SerializeField, Tooltip("The player items that will change. Use positive values to 'give' items and use negative values to 'take' items.")]
        protected DialogueDynamicElement.ItemAmount[] changeItemsDefinitions;

        [Space(4)]
        [SerializeField, Tooltip("Does this dialogue change the current player money value?")]
        protected bool changeMoney;
        [SerializeField, Tooltip("The amount that the player money will change. Use a positive value to 'give' money and use a negative value to 'take' money.")]
        protected int changeMoneyAmount;

        [Space(4)]
        [SerializeField, Tooltip("Does this dialogue open a shop? If so, the shop will open AFTER this dialogue is read for easier workflow." +
        "The dialogue bar will be hidden on interaction and once the shop it closed, the linked element will show.")]
        protected bool openShop;
        [SerializeField, Tooltip("The ID of the shop to open.")]
        protected int openShopID;

        [Space(4)]
        [SerializeField, Tooltip("Does this dialogue start quest(s)?")]
        protected bool startQuest;
        [SerializeField] protected QuestBehaviour questBehaviour;
        /// <summary>
        /// In Single mode only the first pointer's quest is used and its nextID is not consulted.
        /// In Random mode every pointer is a candidate, and the picked pointer's nextID becomes the
        /// entry's next link.
        /// </summary>
        [SerializeField] protected QuestPointer[] questPointers;
        public enum QuestBehaviour
        {
            Single,
            Random,
        }
        [Serializable]
        public struct QuestPointer
        {
            public int questIdentifier;
            public int nextID;
        }

        [Space(4)]
        [SerializeField, Tooltip("Does this dialogue finish quest(s)?")]
        protected bool finishQuest;
        [SerializeField] protected FinishQuestValue[] finishQuestIDs;
        [Serializable]
        public struct FinishQuestValue
        {
            public int questIdentifier;
            [Tooltip("Should the required values be taken? (e.g. Take twigs from player for twig quest.)\nAlways set to true except in very rare situtations like when 'proving' that the player has something.")]
            public bool takeQuestValues;
        }

        [Space(2)]
        [SerializeField, Tooltip("Does this dialogue finish the active quest(s)?")]
        protected bool finishActiveQuests;
        [SerializeField, Tooltip("Should the required values be taken? (e.g. Take twigs from player for twig quest.)\nAlways set to true except in very rare situtations like when 'proving' that the player has something.")]
        protected bool finishActiveQuestsTakeValues;

        [Space(4)]
        [SerializeField] protected bool hasButtons;
        [SerializeField] protected Button[] buttons;
        [Serializable]
        public class Button
        {
            [SerializeField, Tooltip("The TEXT that this button will display.")] protected string text = "";
            [SerializeField, Tooltip("The amount of random rotation that may be applied to this icon to prevent repetitive appearance.")] protected float iconRotationRange = 5;
            [SerializeField, Tooltip("The scale that this will be. Useful to male small icons big.")] protected float iconScale = 1.0f;
            [SerializeField, Tooltip("The ID of the dialogue element that this will navigate to on pressing.")] protected int linkedElementIdentifier = -1;

            public enum Type
            {
                Text,
                Icon,
            }
            [SerializeField] protected Type type;
            public Type StyleType
            {
                get
                {
                    return type;
                }
            }
            protected bool IsTypeText
            {
                get
                {
                    return type == Type.Text;
                }
            }
            protected bool IsTypeIcon
            {
                get
                {
                    return type == Type.Icon;
                }
            }

            [SerializeField] protected Sprite icon;

            public string Text
            {
                get
                {
                    return text;
                }
            }
            public Sprite Icon
            {
                get
                {
                    return icon;
                }
            }
            public float IconRotationRange
            {
                get
                {
                    return iconRotationRange;
                }
            }
            public float IconScale
            {
                get
                {
                    return iconScale;
                }
            }
            public int LinkedElementIdentifier
            {
                get
                {
                    return linkedElementIdentifier;
                }
            }
        }

        #endregion Data


        #region Access

        internal string ListElementName
        {
            get
            {
                // Example: ID 12, a started quest, a 50-character text and CloseDialogue give
                // "(12)-[Q]  - [Name] ", then the first 40 characters, "..." and " - [CLOSE]". The
                // announcer is printed from the enum value, not from the looked-up
                // DialogueAnnouncer.
                return "(" + ID + ")" + (startQuest ? "-[Q] " : "") + " - [" + announcer.ToString() + "] " + text.Substring(0, Mathf.Min(40, text.Length)) + (text.Length > 40 ? "..." : "") + " - " + ((LinkedIDBehaviour == LinkedIdentifierBehaviour.CloseDialogue) ? "[CLOSE]" : "[NEXT]");
            }
        }

        protected Sprite AnnouncerIcon
        {
            get
            {
                return Announcer == null ? null : Announcer.Icon;
            }
        }
        public DialogueAnnouncer Announcer
        {
            get
            {
                // Looks the speaker up again when nothing is cached, when the enum field now names
                // a different ID, or when the cached entry has no icon. A lookup that returns null
                // leaves the cache null, so the next read tries again.
                if (cachedAnnouncer == null || cachedAnnouncer.ID != (int)announcer || cachedAnnouncer.Icon == null)
                {
                    cachedAnnouncer = DialogueDatabase.GetAnnouncer(announcer);
                }

                return cachedAnnouncer;
            }
        }
        public int ID
        {
            get
            {
                return identifier;
            }
        }
        protected bool NextIDIsDisabled
        {
            get
            {
                // Buttons or random quest selection supply their own targets, so the single next
                // ID is then left out of the linked IDs.
                return (HasRandomQuests || hasButtons);
            }
        }
        public int NextID
        {
            get
            {
                return nextIdentifier;
            }
        }
        public List<int> AllPossibleLinkedIDs
        {
            get
            {
                // The order is next ID, then quest pointer targets, then button targets, and
                // duplicates are kept. A Single quest does not disable the next ID, and its
                // pointer's nextID is not listed.
                List<int> ids = new List<int>();
                if (!NextIDIsDisabled)
                {
                    ids.Add(nextIdentifier);
                }

                if (HasRandomQuests && !questPointers.IsNullOrEmpty())
                {
                    foreach (QuestPointer qp in questPointers)
                    {
                        ids.Add(qp.nextID);
                    }
                }

                if (hasButtons && !buttons.IsNullOrEmpty())
                {
                    foreach (Button b in buttons)
                    {
                        ids.Add(b.LinkedElementIdentifier);
                    }
                }

                return ids;
            }
        }

        public LinkedIdentifierBehaviour LinkedIDBehaviour
        {
            get
            {
                return linkedIDBehaviour;
            }
        }
        public string Text
        {
            get
            {
                return text;
            }
        }

        public bool IsTimeLimited
        {
            get
            {
                return timeLimited;
            }
        }
        public float TimeLimitedAmount
        {
            get
            {
                return timeLimitedAmount;
            }
        }
        public bool IsPlayerInputIgnoredWhenTimeLimited
        {
            get
            {
                return playerInputIgnoredWhenTimeLimited;
            }
        }

        protected bool HasSingleQuest
        {
            get
            {
                return startQuest && questBehaviour == QuestBehaviour.Single;
            }
        }
        protected bool HasRandomQuests
        {
            get
            {
                return startQuest && questBehaviour == QuestBehaviour.Random;
            }
        }
        
        internal int[] QuestIDs
        {
            get
            {
                // Returns null, not an empty array, when there are no pointers, and callers in
                // DialogueDynamicElement test for that. IDs are copied in pointer order whatever
                // questBehaviour or startQuest are set to.
                int[] ids = questPointers.IsNullOrEmpty() ? null : new int[questPointers.Length];
                if (ids != null)
                {
                    for (int i = 0; i < questPointers.Length; i++)
                    {
                        ids[i] = questPointers[i].questIdentifier;
                    }
                }
                return ids;
            }
        }
        protected int SingleQuestID
        {
            get
            {
                // Both accessors create a one-slot pointer array when none exists, so even reading
                // this property can change the serialized data.
                if (questPointers.IsNullOrEmpty())
                {
                    questPointers = new QuestPointer[1];
                }
                return questPointers[0].questIdentifier;
            }
            set
            {
                if (questPointers.IsNullOrEmpty())
                {
                    questPointers = new QuestPointer[1];
                }
                questPointers[0].questIdentifier = value;
            }
        }

        internal Button[] Buttons
        {
            get
            {
                return buttons;
            }
        }

        #endregion Access

        #region Methods

        internal virtual void OnElementShow(DialogueTreeInstance instance)
        {
            OnShowChangeValuesCheck(instance);
        }
        internal virtual void OnElementHide(DialogueTreeInstance instance)
        {
            // The shop opens only after the entry is hidden; GetShop must return a shop for
            // openShopID, as Show is called on its result directly.
            if (openShop)
            {
                instance.GetShop(openShopID).Show();
            }
        }


        // CHANGE_VALUES...

        protected void OnShowChangeValuesCheck(DialogueTreeInstance instance)
        {
            // ITEMS...
            if (changeItems && !changeItemsDefinitions.IsNullOrEmpty())
            {
                // Applied in array order. Example: an amount of 4 calls Add with 4, an amount of
                // -3 calls Remove with 3, and 0 falls through to Remove with 0.
                foreach (DialogueDynamicElement.ItemAmount itemAmount in changeItemsDefinitions)
                {
                    if (itemAmount.amount > 0)
                    {
                        PlayerInventory.Add((int)itemAmount.item, itemAmount.amount);
                    }
                    else
                    {
                        PlayerInventory.Remove((int)itemAmount.item, -itemAmount.amount);
                    }
                }
            }

            // MONEY...
            if (changeMoney)
            {
                // Signed: a changeMoneyAmount of -25 lowers the balance by 25, and no bound is
                // checked here.
                MoneyManager.Balance += changeMoneyAmount;
            }

            // QUESTS...
            if (startQuest && !questPointers.IsNullOrEmpty())
            {

                switch (questBehaviour)
                {
                    case QuestBehaviour.Single:

                        // Single mode activates only the first pointer's quest and leaves
                        // nextIdentifier untouched; a quest the instance cannot find is skipped.
                        DialogueQuest quest = instance.GetQuest(questPointers[0].questIdentifier);
                        quest?.SetActive(true);

                        break;
                    case QuestBehaviour.Random:

                        // Picks from every pointer's quest ID. When a quest comes back,
                        // nextIdentifier is set to the first pointer that names it before the
                        // quest is activated. Example: pointers (7 to 20) and (9 to 30) with quest
                        // 9 picked set the next ID to 30. If nothing comes back, the previous next
                        // ID stays.
                        DialogueQuest randomQuest = instance.TryGetRandomUnfinishedQuest(QuestIDs);
                        if (randomQuest != null)
                        {
                            foreach (QuestPointer qp in questPointers)
                            {
                                if (qp.questIdentifier == randomQuest.ID)
                                {
                                    nextIdentifier = qp.nextID;
                                    break;
                                }
                            }
                            randomQuest.SetActive(true);
                        }

                        break;
                }
            }

            if (finishQuest && !finishQuestIDs.IsNullOrEmpty())
            {
                // Each listed quest is finished with its own takeQuestValues choice, and missing
                // quests are skipped.
                foreach (FinishQuestValue identifier in finishQuestIDs)
                {
                    DialogueQuest quest = instance.GetQuest(identifier.questIdentifier);
                    quest?.TryFinishIfActive(identifier.takeQuestValues, true);
                }
            }

            // The null-conditional means a null instance gives null here, and the finish-active
            // step below is then skipped.
            List<DialogueQuest> activeQuests = instance?.GetActiveQuests();
            if (finishActiveQuests && !activeQuests.IsNullOrEmpty())
            {
                foreach (DialogueQuest quest in activeQuests)
                {
                    // Every active quest is finished with the same take-values choice.
                    quest?.TryFinishIfActive(finishActiveQuestsTakeValues, true);
                }
            }
        }

        #endregion Methods

    }
}
