/*
 * Runs a florist NPC who hands out four item-collection quests in random order, as a numbered
 * dialogue step machine. Steps 0 to 2 are an intro. GetRandomQuest then sends D to the first step
 * of an unfinished quest (5, 15, 25 or 35), or to 100 once all four flags are set. Each quest
 * block runs an ask, a Yes/No prompt whose handler sets Quest and the next step, accept lines,
 * then visits that check ActiveQuest, take the items, pay coins and set the flag. CompleteCheck
 * moves D to the closing loop at 100, and AchievementCheck reports the finished set after each
 * interaction.
 */
using System.Collections.Generic;
using UnityEngine;


public class PinkHat : QuestDialogue
{
    public static PinkHat instance { get; private set; }

    #region Dialogue
    /// <summary>
    /// Unity serializes these public strings, so the spoken text is set on the component rather
    /// than here.
    /// </summary>
    public string firstTalkD1 = "";
    public string firstTalkD2 = "";
    public string firstTalkD3 = "";

    public string askGoldenFlowersD1 = "";
    public string askGoldenFlowersD2 = "";

    public string acceptGoldenFlowersD1 = "";
    public string acceptGoldenFlowersD2 = "";

    public string denyGoldenFlowersD1 = "";
    public string denyGoldenFlowersD2 = "";

    public string midquestGoldenFlowersD1 = "";

    public string completeGoldenFlowersD1 = "";
    public string completeGoldenFlowersD2 = "";
    public string completeGoldenFlowersD3 = "";

    public string askFeathersD1 = "";
    public string askFeathersD2 = "";

    public string acceptFeathersD1 = "";
    public string acceptFeathersD2 = "";

    public string denyFeathersD1 = "";
    public string denyFeathersD2 = "";

    public string midquestFeathersD1 = "";
    public string midquestFeathersD2 = "";
    public string midquestFeathersD3 = "";

    public string completeFeathersD1 = "";
    public string completeFeathersD2 = "";

    public string askWaterFlowersD1 = "";
    public string askWaterFlowersD2 = "";

    public string acceptWaterFlowersD1 = "";
    public string acceptWaterFlowersD2 = "";

    public string denyWaterFlowersD1 = "";
    public string denyWaterFlowersD2 = "";

    public string midquestWaterFlowersD1 = "";

    public string completeWaterFlowersD1 = "";
    public string completeWaterFlowersD2 = "";
    public string completeWaterFlowersD3 = "";
    public string completeWaterFlowersD4 = "";

    public string askFrozenFlowersD1 = "";
    public string askFrozenFlowersD2 = "";

    public string acceptFrozenFlowersD1 = "";
    public string acceptFrozenFlowersD2 = "";
    public string acceptFrozenFlowersD3 = "";
    public string acceptFrozenFlowersD4 = "";
    public string acceptFrozenFlowersD5 = "";

    public string denyFrozenFlowersD1 = "";
    public string denyFrozenFlowersD2 = "";

    public string midquestFrozenFlowersD1 = "";

    public string completeFrozenFlowersD1 = "";
    public string completeFrozenFlowersD2 = "";

    public string doneEverythingD1 = "";
    #endregion

    /// <summary>
    /// Completion flags read by GetRandomQuest, CompleteCheck and AchievementCheck; each one is set
    /// only in its own quest's completion step.
    /// </summary>
    public bool quest1Complete;
    public bool quest2Complete;
    public bool quest3Complete;
    public bool quest4Complete;

    protected override void Awake()
    {
        base.Awake();
        instance = this;

        // Runs once 0.1 seconds after Awake, so flags already set on the component can raise the
        // achievement without any interaction.
        Invoke(nameof(AchievementCheck), 0.1f);
    }

    protected override void OnInteract()
    {
        base.OnInteract();

        // Most cases set the following step by assigning D right after showing their line.
        switch (D)
        {
            case 0: // Random Talk Case
                ChangeDialogue(firstTalkD1, Speaker.PinkHat);
                D = 1;
                break;

            case 1: // Random Talk Case
                ChangeDialogue(firstTalkD2, Speaker.Tree);
                D = 2;
                break;

            case 2: // Random Talk Case
                ChangeDialogue(firstTalkD3, Speaker.PinkHat);
                // Example: with quests 1 and 3 done, D becomes 15 or 35; with all four done, it
                // becomes 100.
                D = GetRandomQuest();
                break;

            case 5:
                ChangeDialogue(askGoldenFlowersD1, Speaker.PinkHat);
                D = 6;
                break;

            case 6:
                // Step -10 has no case and the switch has no default, so while the buttons are up,
                // an interaction only reruns AchievementCheck.
                ChangeDialogue(-10, askGoldenFlowersD2, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnQuest1Buttons, "Yes", "No"));
                break;

            case 7: // Accept GF
                ChangeDialogue(acceptGoldenFlowersD2, Speaker.PinkHat);
                D = 8;
                break;

            case 8: // Waiting for bar GF
                // Closes the bar and sets 9, so the next visit checks the quest instead of
                // repeating the accept lines.
                EnableBar(false);
                D = 9;
                break;

            case -7: // Deny GF
                ChangeDialogue(denyGoldenFlowersD2, Speaker.PinkHat);
                D = -8;
                break;

            case -8: // Deny Finished
                EnableBar(false);
                // A refusal returns to 0, so the next visit replays the intro and may draw a
                // different quest.
                D = 0;
                break;

            case 9: // Midquest
                // Reopens the bar that step 8 closed, before checking progress.
                EnableBar(true);
                // Only accepting the quest leads here, so ActiveQuest is the one set by
                // OnQuest1Buttons.
                if (ActiveQuest.IsComplete)
                {
                    // Clears the active quest; the flag set next keeps GetRandomQuest from
                    // offering this quest again.
                    Quest = 0;
                    quest1Complete = true;
                    ChangeDialogue(completeGoldenFlowersD1, Speaker.Tree);
                    ChangeItems(211, 4, Actions.Take); // Golden Flower TP
                    D = 10;
                }
                else
                {
                    ChangeDialogue(midquestGoldenFlowersD1, Speaker.PinkHat);
                    // Not complete: back to 8, which closes the bar and returns to 9 for the next
                    // check.
                    D = 8;
                }
                break;

            case 10: // Quest Complete
                ChangeDialogue(completeGoldenFlowersD2, Speaker.PinkHat);
                D = 11;
                break;

            case 11: // Quest Complete
                Dialogue.ChangeMoney(10);
                ChangeDialogue(completeGoldenFlowersD3, Speaker.PinkHat);
                D = 12;
                break;

            case 12: // Quest Complete
                EnableBar(false);
                D = 0;
                // Runs after D = 0 so that, when all four flags are set, it can replace 0 with
                // 100.
                CompleteCheck();
                break;

            case 15:
                ChangeDialogue(askFeathersD1, Speaker.PinkHat);
                D = 16;
                break;

            case 16:
                ChangeDialogue(-10, askFeathersD2, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnQuest2Buttons, "Yes", "No"));
                break;

            case 17: // Accept Fea
                ChangeDialogue(acceptFeathersD2, Speaker.PinkHat);
                D = 18;
                break;

            case 18: // Waiting for bar Fea
                EnableBar(false);
                D = 19;
                break;

            case -17: // Deny Fea
                ChangeDialogue(denyFeathersD2, Speaker.PinkHat);
                D = -18;
                break;

            case -18: // Deny Finished
                EnableBar(false);
                D = 0;
                break;

            case 19: // Midquest
                EnableBar(true);
                if (ActiveQuest.IsComplete)
                {
                    Quest = 0;
                    quest2Complete = true;
                    ChangeDialogue(completeFeathersD1, Speaker.Tree);
                    ChangeItems(212, 2, Actions.Take); // Feather TP
                    D = 22;
                }
                else
                {
                    ChangeDialogue(midquestFeathersD1, Speaker.PinkHat);
                    D = 18;
                }
                break;

            case 20: // Midquest 2
                ChangeDialogue(midquestFeathersD2, Speaker.Tree);
                D = 21;
                break;

            case 21: // Midquest 2
                ChangeDialogue(midquestFeathersD3, Speaker.PinkHat);
                // Like the other midquest branches, this returns to 18, so the bar closes before
                // the next progress check.
                D = 18;
                break;

            case 22: // Quest Complete
                ChangeDialogue(completeFeathersD2, Speaker.PinkHat);
                // Feathers pay 20 in one step; the other quests pay 10, 30 plus 5, and 40.
                ChangeMoney(20);
                D = 23;
                break;

            case 23: // Quest Complete
                EnableBar(false);
                D = 0;
                CompleteCheck();
                break;

            case 25:
                ChangeDialogue(askWaterFlowersD1, Speaker.PinkHat);
                D = 26;
                break;

            case 26:
                ChangeDialogue(-10, askWaterFlowersD2, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnQuest3Buttons, "Yes", "No"));
                break;

            case 27: // Accept WF
                ChangeDialogue(acceptWaterFlowersD2, Speaker.PinkHat);
                D = 28;
                break;

            case 28: // Waiting for bar WF
                EnableBar(false);
                D = 29;
                break;

            case -27: // Deny WF
                ChangeDialogue(denyWaterFlowersD2, Speaker.PinkHat);
                D = -28;
                break;

            case -28: // Deny Finished
                EnableBar(false);
                D = 0;
                break;

            case 29: // Midquest
                EnableBar(true);
                if (ActiveQuest.IsComplete)
                {
                    Quest = 0;
                    quest3Complete = true;
                    ChangeDialogue(completeWaterFlowersD1, Speaker.Tree);
                    ChangeItems(210, 3, Actions.Take); // Water Flower TP
                    D = 30;
                }
                else
                {
                    ChangeDialogue(midquestWaterFlowersD1, Speaker.PinkHat);
                    D = 28;
                }
                break;

            case 30: // Quest Complete
                ChangeDialogue(completeWaterFlowersD2, Speaker.PinkHat);
                // This quest pays twice: 30 here and 5 more at step 32.
                Dialogue.ChangeMoney(30);
                D = 31;
                break;

            case 31: // Quest Complete
                ChangeDialogue(completeWaterFlowersD3, Speaker.Tree);
                D = 32;
                break;

            case 32: // Quest Complete
                Dialogue.ChangeMoney(5);
                ChangeDialogue(completeWaterFlowersD4, Speaker.PinkHat);
                D = 33;
                break;

            case 33: // Quest Complete
                EnableBar(false);
                D = 0;
                CompleteCheck();
                break;

            case 35:
                ChangeDialogue(askFrozenFlowersD1, Speaker.PinkHat);
                D = 36;
                break;

            case 36:
                ChangeDialogue(-10, askFrozenFlowersD2, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnQuest4Buttons, "Yes", "No"));
                break;

            case 37: // Accept FF
                // Unlike the other quests, accepting this one adds four more lines (steps 37 to
                // 40) before the bar closes at 41.
                ChangeDialogue(acceptFrozenFlowersD2, Speaker.Tree);
                D = 38;
                break;

            case 38: // Accept FF
                ChangeDialogue(acceptFrozenFlowersD3, Speaker.Tree);
                D = 39;
                break;

            case 39: // Accept FF
                ChangeDialogue(acceptFrozenFlowersD4, Speaker.Tree);
                D = 40;
                break;

            case 40: // Accept FF
                ChangeDialogue(acceptFrozenFlowersD5, Speaker.PinkHat);
                D = 41;
                break;

            case 41: // Waiting for bar FF
                EnableBar(false);
                D = 42;
                break;

            case -37: // Deny FF
                ChangeDialogue(denyFrozenFlowersD2, Speaker.PinkHat);
                D = -38;
                break;

            case -38: // Deny Finished
                EnableBar(false);
                D = 0;
                break;

            case 42: // Midquest
                EnableBar(true);
                if (ActiveQuest.IsComplete)
                {
                    Quest = 0;
                    quest4Complete = true;
                    ChangeDialogue(completeFrozenFlowersD1, Speaker.Tree);
                    ChangeItems(209, 3, Actions.Take); // Frozen Flower TP
                    // Follows the same completion pattern as the other quests: flag and items
                    // here, reward at 43, then closing and CompleteCheck at 44.
                    D = 43;
                }
                else
                {
                    ChangeDialogue(midquestFrozenFlowersD1, Speaker.PinkHat);
                    D = 41;
                }
                break;

            case 43: // Quest Complete
                ChangeDialogue(completeFrozenFlowersD2, Speaker.PinkHat);
                Dialogue.ChangeMoney(40);
                D = 44;
                break;

            case 44: // Quest Complete
                EnableBar(false);
                D = 0;
                CompleteCheck();
                break;

            case 100: // Random Talk Case
                ChangeDialogue(doneEverythingD1, Speaker.PinkHat);
                D = 101;
                break;
            case 101: // Random Talk Case
                // Returns to 100, so once everything is done, every visit repeats
                // doneEverythingD1.
                EnableBar(false);
                D = 100;
                break;
        }

        // Runs after every interaction, including steps with no case such as -10.
        AchievementCheck();
    }

    void AchievementCheck()
    {
        // Only sets the achievement flag; nothing here clears it when a quest flag is false.
        if (quest1Complete && quest2Complete && quest3Complete && quest4Complete)
        {
            StatsAndAchievements.getInstance.doneAllFloristQuests = true;
        }
    }

    /// <summary>
    /// Builds the list of starting steps for quests whose flag is still false and lets RandomItem
    /// choose one; returns 100 when the list is empty.
    /// </summary>
    int GetRandomQuest()
    {
        var quests = new List<int>();

        if(!quest1Complete)
        {
            quests.Add(5);
        }

        if (!quest2Complete)
        {
            quests.Add(15);
        }

        if (!quest3Complete)
        {
            quests.Add(25);
        }

        if (!quest4Complete)
        {
            quests.Add(35);
        }

        // RandomItem is only reached with a non-empty list.
        return quests.Count > 0 ? quests.RandomItem() : 100;
    }

    void OnQuest1Buttons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            // Accepting sets Quest to 1 and the step to 7, which continues the golden-flower
            // block; quests 2 to 4 follow the same numbering.
            SetQuestDialogue(1, 7, acceptGoldenFlowersD1, Speaker.Tree); // Quest accept
        }
        else
        {
            SetQuestDialogue(0, -7, denyGoldenFlowersD1, Speaker.Tree); // Quest deny
        }
    }

    void OnQuest2Buttons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            SetQuestDialogue(2, 17, acceptFeathersD1, Speaker.Tree); // Quest accept
        }
        else
        {
            SetQuestDialogue(0, -17, denyFeathersD1, Speaker.Tree); // Quest deny
        }
    }

    void OnQuest3Buttons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            SetQuestDialogue(3, 27, acceptWaterFlowersD1, Speaker.Tree); // Quest accept
        }
        else
        {
            SetQuestDialogue(0, -27, denyWaterFlowersD1, Speaker.Tree); // Quest deny
        }
    }

    void OnQuest4Buttons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            SetQuestDialogue(4, 37, acceptFrozenFlowersD1, Speaker.Tree); // Quest accept
        }
        else
        {
            SetQuestDialogue(0, -37, denyFrozenFlowersD1, Speaker.Tree); // Quest deny
        }
    }

    /// <summary>
    /// Sets Quest before showing the line. The deny handlers pass 0, so no quest stays active after
    /// a refusal.
    /// </summary>
    void SetQuestDialogue(int questIndex, int newD, string content, Speaker speaker = Speaker.Tree)
    {
        Quest = questIndex;
        ChangeDialogue(newD, content, speaker);
    }

    /// <summary>
    /// Only moves D to the closing loop; AchievementCheck is what reports the finished set.
    /// </summary>
    void CompleteCheck()
    {
        if (quest1Complete && quest2Complete && quest3Complete && quest4Complete)
        {
            D = 100;
        }
    }
}
