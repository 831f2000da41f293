/*
 * Runs a shop owner's conversation: a greeting, a choice between shopping and asking for work, and
 * four fetch quests that each pay coins when their items are handed over. OnInteract switches on
 * D, and the button handlers OnFirstButtons and Quest1 to Quest4 choose the branch. StartQuest
 * stores the accepted quest number in quest, and EndQuest marks it in questsComplete, clears quest
 * and rechecks the achievement. GetRandomQuest maps the unfinished quests to their opening cases.
 * Once all four are done, the quest option is replaced by the plain shop dialogue.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class HawaiianShop : BasicQuestShop
{
	#region Variables
    public static HawaiianShop Instance { get; private set; }

    /// <summary>
    /// Each DContent pairs a line with its speaker, so the cases call ChangeDialogue without
    /// passing a Speaker.
    /// </summary>
    public DContent talk0D1 = new DContent("Hello there, what can I do for you?", Speaker.HawaiianShopOwner);
    public DContent talk0D2 = new DContent("I'd like to...", Speaker.Tree);
    public DContent askShopD1 = new DContent("Are you selling anything?", Speaker.Tree);
    public DContent askShopD2 = new DContent("Yes I am, feel free to have a look.", Speaker.HawaiianShopOwner);
    public DContent closeShopD1 = new DContent("Come back soon!", Speaker.HawaiianShopOwner);
    public DContent askQuestD1 = new DContent("Do you need help with anything?", Speaker.Tree);
    public DContent askQuestD2 = new DContent("As a matter of fact, yes, I do.", Speaker.HawaiianShopOwner);
    public DContent askQuestCompleteD1 = new DContent("Need help with anything?", Speaker.Tree);
    public DContent askQuestCompleteD2 = new DContent("No, you already helped me with evrything.", Speaker.HawaiianShopOwner);

    public DContent quest1D1 = new DContent("Could you find two pink butterflies for me?", Speaker.HawaiianShopOwner);
    public DContent quest1D2 = new DContent("I'll pay you 20 gold coins...", Speaker.HawaiianShopOwner);
    public DContent quest1D3 = new DContent("Accept this quest?", Speaker.Tree);
    public DContent deny1D1 = new DContent("Sorry, I'm too busy.", Speaker.Tree);
    public DContent deny1D2 = new DContent("Oh well, come back later if you change your mind.", Speaker.HawaiianShopOwner);
    public DContent accept1D1 = new DContent("Sounds easy enough, I'll be right back.", Speaker.Tree);
    public DContent accept1D2 = new DContent("Great! See you soon!", Speaker.HawaiianShopOwner);
    public DContent midquest1D1 = new DContent("Try looking in villages for the butterflies, they love it there!", Speaker.HawaiianShopOwner);
    public DContent complete1D1 = new DContent("Here are your butterflies.", Speaker.Tree);
    public DContent complete1D2 = new DContent("Awesome! Thanks for helping! Here's your pay.", Speaker.HawaiianShopOwner);

    public DContent quest2D1 = new DContent("I'm looking for some rare flowers.", Speaker.HawaiianShopOwner);
    public DContent quest2D2 = new DContent("I'll pay you 30 gold coins to find me some.", Speaker.HawaiianShopOwner);
    public DContent quest2D3 = new DContent("Accept this quest?", Speaker.Tree);
    public DContent deny2D1 = new DContent("I'm in a rush, sorry.", Speaker.Tree);
    public DContent deny2D2 = new DContent("Aww... Maybe later?", Speaker.HawaiianShopOwner);
    public DContent accept2D1 = new DContent("Sure, be right back.", Speaker.Tree);
    public DContent accept2D2 = new DContent("Great! I can't wait!", Speaker.HawaiianShopOwner);
    public DContent midquest2D1 = new DContent("The flowers love it in dark, damp places, like the caves.", Speaker.HawaiianShopOwner);
    public DContent complete2D1 = new DContent("I found them, here you go.", Speaker.Tree);
    public DContent complete2D2 = new DContent("Thanks! These are perfect! Here's your pay.", Speaker.HawaiianShopOwner);
    
    public DContent quest3D1 = new DContent("I need some healing apples from the swamp.", Speaker.HawaiianShopOwner);
    public DContent quest3D2 = new DContent("If you can get me some, I'll pay you 25 gold coins.", Speaker.HawaiianShopOwner);
    public DContent quest3D3 = new DContent("Accept this quest?", Speaker.Tree);
    public DContent deny3D1 = new DContent("Sorry, I don't have time.", Speaker.Tree);
    public DContent deny3D2 = new DContent("When you change your mind, I'll still be here.", Speaker.HawaiianShopOwner);
    public DContent accept3D1 = new DContent("Sure, I'll be back soon.", Speaker.Tree);
    public DContent accept3D2 = new DContent("Cool, see you soon.", Speaker.HawaiianShopOwner);
    public DContent midquest3D1 = new DContent("Remember, healing apples grow in the swamp.", Speaker.HawaiianShopOwner);
    public DContent complete3D1 = new DContent("Here are your apples.", Speaker.Tree);
    public DContent complete3D2 = new DContent("Thanks! Here is your pay.", Speaker.HawaiianShopOwner);

    public DContent quest4D1 = new DContent("I've been wanting a starfish for a long time now.", Speaker.HawaiianShopOwner);
    public DContent quest4D2 = new DContent("If you can get one for me, I'll pay you 60 gold coins.", Speaker.HawaiianShopOwner);
    public DContent quest4D3 = new DContent("Accept this quest?", Speaker.Tree);
    public DContent deny4D1 = new DContent("Sorry, I am way too busy right now.", Speaker.Tree);
    public DContent deny4D2 = new DContent("Okay, come back when you have less to do.", Speaker.HawaiianShopOwner);
    public DContent accept4D1 = new DContent("Sure, why not.", Speaker.Tree);
    public DContent accept4D2 = new DContent("Great! Let me know when you're found it.", Speaker.HawaiianShopOwner);
    public DContent midquest4D1 = new DContent("If you're having a hard time finding the starfish, try looking near the ocean.", Speaker.HawaiianShopOwner);
    public DContent complete4D1 = new DContent("Okay, here's your starfish.", Speaker.Tree);
    public DContent complete4D2 = new DContent("This is fantastic! Thank you so much! Here's your pay.", Speaker.HawaiianShopOwner);

    /// <summary>
    /// One flag per quest, at index quest number minus 1. EndQuest sets the flags, and
    /// GetRandomQuest and AreAllQuestsCompleted read them.
    /// </summary>
    public bool[] questsComplete = new bool[4];

    private bool AreAllQuestsCompleted => questsComplete.AllTrue();
    #endregion
    protected override void Awake()
    {
    	base.Awake();
        Instance = this;
    }
    protected override void OnInteract()
    {
    	base.OnInteract();

        // Runs on every interaction, not only when a quest ends.
        AchievementCheck();
        // The number passed to ChangeDialogue matches the case label that follows, for example 15,
        // then 16, then 17 for quest 1.
        switch (D)
		{
            case 0:
                ChangeDialogue(1, talk0D1);
                break;

            case 1:
                // While quests remain, shows the two-button prompt; otherwise it goes straight
                // toward the shop through case 6.
                if (!AreAllQuestsCompleted)
                {
                    ChangeDialogue(1, talk0D2, new DialogueDisplay.ButtonGroup(OnFirstButtons, "Buy stuff", "Get a quest"));
                }
                //all quests are completed
                else
                {
                    ChangeDialogue(6, openDialogue, owner);
                }
                break;

            case 5:
                ChangeDialogue(6, askShopD2);
                break;
            case 6:
                // Opens the shop; OnHideShop later brings the talk to case 7.
                OpenShop(-99);
                break;
            case 7:
                // Every path ends here, where the bar is closed.
                EnableBar(0, false);
                break;

            case 10:
                // The next step is a random unfinished quest's opening case, 15, 30, 45 or 60, or
                // 75 when none remain.
                ChangeDialogue(GetRandomQuest(), askQuestD2);
                break;

            //quest 1
            case 15:
                ChangeDialogue(16, quest1D1);
                break;
            case 16:
                ChangeDialogue(17, quest1D2);
                break;
            case 17:
                // Passes 17 again with the prompt. Quest1 then continues at 18 for Yes or at -18
                // for No.
                ChangeDialogue(17, quest1D3, new DialogueDisplay.ButtonGroup(Quest1, "Yes", "No"));
                break;

            case 18:
                ChangeDialogue(19, accept1D2);
                break;

            // The negative labels are the refusal paths. Each is the negated acceptance step of
            // its quest, and each returns to 7.
            case -18:
                ChangeDialogue(7, deny1D2);
                break;
            case 19:
                // After accepting, the bar closes with 20 passed, so the next visit checks whether
                // the quest is complete.
                EnableBar(20, false);
                break;
            case 20:
                // When the quest is done, EndQuest marks quest 1 and 2 of item 116 are taken, then
                // case 21 pays 20 coins. When it is not done, the hint shows and case 19 closes
                // the bar again, which leads back here.
                if (ActiveQuest.IsComplete)
                {
                    EndQuest();
                    ChangeDialogue(21, complete1D1);
                    ChangeItems(116,  2, Actions.Take);
                }
                else
                {
                    ChangeDialogue(19, midquest1D1);
                }
                break;
            case 21:
                ChangeDialogue(7, complete1D2);
                Dialogue.ChangeMoney(20);
                break;

            //quest 2
            case 30:
                ChangeDialogue(31, quest2D1);
                break;
            case 31:
                ChangeDialogue(32, quest2D2);
                break;
            case 32:
                ChangeDialogue(32, quest2D3, new DialogueDisplay.ButtonGroup(Quest2, "Yes", "No"));
                break;
            case -33:
                ChangeDialogue(7, deny2D2);
                break;
            case 33:
                ChangeDialogue(34, accept2D2);
                break;
            case 34:
                EnableBar(35, false);
                break;
            // Same turn-in pattern as case 20: 3 of item 117 are taken, then case 36 pays 30
            // coins.
            case 35:
                if (ActiveQuest.IsComplete)
                {
                    EndQuest();
                    ChangeDialogue(36, complete2D1);
                    ChangeItems(117,  3, Actions.Take);
                }
                else
                {
                    ChangeDialogue(34, midquest2D1);
                }
                break;
            case 36:
                ChangeDialogue(7, complete2D2);
                Dialogue.ChangeMoney(30);
                break;

            //quest 3
            case 45:
                ChangeDialogue(46, quest3D1);
                break;
            case 46:
                ChangeDialogue(47, quest3D2);
                break;
            case 47:
                ChangeDialogue(47, quest3D3, new DialogueDisplay.ButtonGroup(Quest3, "Yes", "No"));
                break;
            case -48:
                ChangeDialogue(7, deny3D2);
                break;
            case 48:
                ChangeDialogue(49, accept3D2);
                break;
            case 49:
                EnableBar(50, false);
                break;
            // Same turn-in pattern: 3 of item 118 are taken, then case 51 pays 25 coins.
            case 50:
                if (ActiveQuest.IsComplete)
                {
                    EndQuest();
                    ChangeDialogue(51, complete3D1);
                    ChangeItems(118,  3, Actions.Take);
                }
                else
                {
                    ChangeDialogue(49, midquest3D1);
                }
                break;
            case 51:
                ChangeDialogue(7, complete3D2);
                Dialogue.ChangeMoney(25);
                break;

            //quest 4
            case 60:
                ChangeDialogue(61, quest4D1);
                break;
            case 61:
                ChangeDialogue(62, quest4D2);
                break;
            case 62:
                ChangeDialogue(62, quest4D3, new DialogueDisplay.ButtonGroup(Quest4, "Yes", "No"));
                break;
            case -63:
                ChangeDialogue(7, deny4D2);
                break;
            case 63:
                ChangeDialogue(64, accept4D2);
                break;
            case 64:
                EnableBar(65, false);
                break;
            // Same turn-in pattern: 1 of item 119 is taken, then case 66 pays 60 coins.
            case 65:
                if (ActiveQuest.IsComplete)
                {
                    EndQuest();
                    ChangeDialogue(66, complete4D1);
                    ChangeItems(119, 1, Actions.Take);
                }
                else
                {
                    ChangeDialogue(64, midquest4D1);
                }
                break;
            case 66:
                ChangeDialogue(7, complete4D2);
                Dialogue.ChangeMoney(60);
                break;

            // Reached from OnFirstButtons once all quests are done; ends at 7.
            case 75:
                ChangeDialogue(7, askQuestCompleteD2);
                break;
        }
    }
    /// <summary>
    /// Stores the accepted quest number, 1 to 4, which EndQuest uses to choose the flag.
    /// </summary>
    private void StartQuest(int q)
    {
        quest = q;
    }
    private void EndQuest()
    {
        // quest must be 1 to 4 here; quest 3, for example, sets questsComplete[2]. quest is then
        // reset to 0.
        questsComplete[quest - 1] = true;
        quest = 0;
        AchievementCheck();
    }
    /// <summary>
    /// Sets the achievement flag once all four flags are true; this method only ever sets it and
    /// never clears it.
    /// </summary>
    protected void AchievementCheck()
    {
        if (AreAllQuestsCompleted)
        {
            StatsAndAchievements.getInstance.doneAllCoconutQuests = true;
        }
    }
    /// <summary>
    /// Button 0 asks to shop (case 5). Any other button asks for a quest, going to 10, or to 75
    /// when every quest is done.
    /// </summary>
    private void OnFirstButtons(int buttonIndex)
    {
        if (buttonIndex == 0)
        {
            this.ChangeDialogue(5, askShopD1);
        }
        else
        {
            if (!AreAllQuestsCompleted)
            {
                this.ChangeDialogue(10, askQuestD1);
            }
            else
            {
                this.ChangeDialogue(75, askQuestCompleteD1);
            }
        }
    }
    /// <summary>
    /// Yes starts quest 1 and continues at 18, and any other index refuses at -18. Quest2 to Quest4
    /// follow the same pattern with their own labels.
    /// </summary>
    private void Quest1(int buttonIndex)
    {
        if (buttonIndex == 0)
        {
            StartQuest(1);
            this.ChangeDialogue(18, accept1D1);
        }
        else
        {
            this.ChangeDialogue(-18, deny1D1);
        }
    }
    private void Quest2(int buttonIndex)
    {
        if (buttonIndex == 0)
        {
            StartQuest(2);
            this.ChangeDialogue(33, accept2D1);
        }
        else
        {
            this.ChangeDialogue(-33, deny2D1);
        }
    }
    private void Quest3(int buttonIndex)
    {
        if (buttonIndex == 0)
        {
            StartQuest(3);
            this.ChangeDialogue(48, accept3D1);
        }
        else
        {
            this.ChangeDialogue(-48, deny3D1);
        }
    }
    private void Quest4(int buttonIndex)
    {
        if (buttonIndex == 0)
        {
            StartQuest(4);
            this.ChangeDialogue(63, accept4D1);
        }
        else
        {
            this.ChangeDialogue(-63, deny4D1);
        }
    }

    /// <summary>
    /// Closing the shop shows the farewell line and ends at case 7.
    /// </summary>
    protected override void OnHideShop()
    {
        this.ChangeDialogue(7, closeShopD1);
    }

    /// <summary>
    /// Unfinished flag i maps to (i + 1) * 15, so 15, 30, 45 and 60 match the quest openings. With
    /// quests 1 and 3 done, for example, the candidates are 30 and 60.
    /// </summary>
    private int GetRandomQuest()
    {
        List<int> possibleQuests = new List<int>();
        for (int i = 0; i < questsComplete.Length; i++)
        {
            if (!questsComplete[i])
            {
                possibleQuests.Add((i + 1) * 15);
            }
        }

        if (possibleQuests.Count > 0)
        {
            return possibleQuests.RandomItem();
        }
        else
        {
            // With no quests left, sets the achievement and returns 75, the case that answers that
            // nothing is needed.
            StatsAndAchievements.getInstance.doneAllCoconutQuests = true;
            return 75;
        }
    }
}
