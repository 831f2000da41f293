/*
 * Drives a corn farmer NPC through a numeric dialogue state d: a four-button menu offers corn,
 * money or a quest, and each branch steps through lines until state -6 closes the bar and resets
 * to 0. Accepting the quest gives item 84. When the cigar quest finishes, OnCigarQuestCompleted
 * marks the player as avoiding, and a one-second AvoidCheck loop then pulls the player into the
 * completion talk once they come within 12. Every completion path ends by taking 50 money.
 * SaveDataCheck, run shortly after Awake and after accepting, syncs the quest value with cigar
 * delivery and restores the corn and the cigar item.
 */
using UnityEngine;

public class CornFarmer : QuestDialogue
{
    // Dialogue strings for First Talk
    public string firstTalkD1;
    public string firstTalkD2;
    public string askCornD1;
    public string askCornD2;
    public string askCornD3;
    public string askCornD4;
    public string askCornD5;
    public string askCornD6;
    public string askCornFailD1;
    public string askCornFailD2;
    public string askCornDone;
    public string askMoneyD1;
    public string askMoneyD2;
    public string askQuestD1;
    public string askQuestD2;
    public string askQuestD3;
    public string askQuestD4;
    public string askQuestD5;
    public string askQuestDenyD1;
    public string askQuestDenyD2;
    public string askQuestAcceptD1;
    public string askQuestAcceptD2;
    public string completeQuestProperD1;
    public string completeQuestProperD2;
    public string completeQuestProperD3Spent;
    public string completeQuestWrongD0;
    public string completeQuestWrongD1;
    public string completeQuestWrongD2;
    public string completeQuestWrongD3;
    public string completeQuestWrongD4;
    public string completeQuestWrongD5;
    public string completeQuestWrongD6;
    public string completeQuestWrongD7Spent;
    public string completeQuestWrongD8Spent;
    public string midquest;

    public string askQuestDone;

    public Collider2D[] cornColliders;
    private bool inAvoidRadius = false;

    public bool gaveCorn;

    public static CornFarmer Instance { get; private set; }

    /// <summary>
    /// Second proximity test, within 4, so the farmer can be talked to without the trigger.
    /// </summary>
    private bool AtFarmer { get { return ExtraFunctions.Overlap(transform.position, GameInfo.player.transform.position, 4); } }

    private bool IsCigarDelivered { get { return ArmyGuy1.Instance != null && ArmyGuy1.Instance.hasCigar; } }

    /// <summary>
    /// Unlike the base, this skips the inventory check and also accepts being near the farmer or
    /// caught by AvoidCheck.
    /// </summary>
    protected override bool IsInteractable { get { return GameInfo.playerAlive && (atPlayer || AtFarmer || inAvoidRadius || talking); } }

    public bool playerAvoiding;
    public bool giveCigarSaved;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        Invoke("AvoidCheck", 1);
        Invoke("SaveDataCheck", 0.1f);
    }

    private void SaveDataCheck()
    {
        // The quest value is 1 once ArmyGuy1 has the cigar, else 0.
        if (ActiveQuest != null) ActiveQuest.SetValue(IsCigarDelivered ? 1 : 0);
        if (gaveCorn) EnableCorn();

        // giveCigarSaved makes this block run only once; with quest 1 active, ArmyGuy1 still at
        // state 0, no cigar delivered and none held, the player gets item 84 back.
        if (!giveCigarSaved)
        {
            if (quest == 1)
            {
                if (ArmyGuy1.Instance != null && ArmyGuy1.Instance.d == 0)
                {
                    if (IsCigarDelivered == false && InventoryContains(84) < 1)
                    {
                        ChangeItems(84, 1, Actions.Give);
                    }
                }
            }
            giveCigarSaved = true;
        }
    }

    protected override void OnInteract()
    {
        base.OnInteract();
        switch (d)
        {
            //Initial talk
            case 0:
                // This overload does not set d, so it is assigned afterwards.
                ChangeDialogue(firstTalkD1, Speaker.CornFarmer);
                d = 1;
                break;
            case 1:
                // State 2 has no case, so further interactions do nothing until a button is
                // pressed.
                ChangeDialogue(2, firstTalkD2, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnFirstOptionsButtons, new string[] {
                            "Some corn",
                            "Money",
                            "A quest",
                            "Leave"
                        }));
                break;
            // Quest fail - can't give more corn
            case 3:
                ChangeDialogue(askCornDone, Speaker.CornFarmer);
                d = -6;
                break;
            // First quest fail
            case -5:
                ChangeDialogue(askCornFailD2, Speaker.CornFarmer);
                d = -6;
                break;
            // End convo
            case -6:
                EnableBar(false);
                // Resetting to 0 makes the next talk start at the greeting; clearing inAvoidRadius
                // ends the forced interactability.
                d = 0;
                if (inAvoidRadius) inAvoidRadius = false;
                break;
            // Ask for similar corn
            case 5:
                ChangeDialogue(askCornD2, Speaker.CornFarmer);
                d = 6;
                break;
            case 6:
                ChangeDialogue(askCornD3, Speaker.Tree);
                d = 7;
                break;
            case 7:
                ChangeDialogue(askCornD4, Speaker.CornFarmer);
                d = 8;
                break;
            case 8:
                ChangeDialogue(askCornD5, Speaker.CornFarmer);
                d = 9;
                break;
            case 9:
                ChangeDialogue(askCornD6, Speaker.Tree);
                gaveCorn = true;
                // gaveCorn is set before enabling, and SaveDataCheck re-enables the corn from it
                // later.
                EnableCorn();
                d = -6;
                break;
            // Ask for money
            case 10:
                ChangeDialogue(askMoneyD2, Speaker.CornFarmer);
                d = -6;
                break;
            // Nothing more
            case 12:
                ChangeDialogue(askQuestDone, Speaker.CornFarmer);
                d = -6;
                break;
            // Quest 1
            case 15:
                ChangeDialogue(askQuestD2, Speaker.CornFarmer);
                d = 16;
                break;
            case 16:
                ChangeDialogue(askQuestD3, Speaker.Tree);
                d = 17;
                break;
            case 17:
                ChangeDialogue(askQuestD4, Speaker.CornFarmer);
                d = 18;
                break;
            case 18:
                // State 19 has no case; AcceptQuest1 or DeclineQuest1 move the dialogue on.
                ChangeDialogueYesNoButtons(19, askQuestD5, Speaker.Tree, AcceptQuest1, DeclineQuest1);
                break;
            // Declined quest 1
            case -20:
                ChangeDialogue(askQuestDenyD2, Speaker.CornFarmer);
                d = -6;
                break;
            // Accepted quest 1
            case 20:
                ChangeDialogue(askQuestAcceptD2, Speaker.CornFarmer);
                d = 21;
                break;
            case 21:
                EnableBar(false);
                // 22 is the return state: the next talk checks completion.
                d = 22;
                break;
            // Return to farmer for end of quest 1
            case 22:
                // Branch order: 50 or more cash goes to 30 first, then ArmyGuy1's proper flag
                // leads to 25, else the long -25 chain. For example, cash of 60 goes to 30 and
                // ends with 10.
                if (ActiveQuest.IsComplete)
                {
                    if (Cash >= 50)
                    {
                        ChangeDialogue(completeQuestProperD1, Speaker.Tree);
                        d = 30;
                    }
                    else if (ArmyGuy1.Instance.questDoneProper)
                    {
                        ChangeDialogue(completeQuestProperD1, Speaker.Tree);
                        d = 25;
                    }
                    else
                    {
                        ChangeDialogue(completeQuestWrongD1, Speaker.CornFarmer);
                        d = -25;
                    }

                    // quest is cleared here, as soon as the branch is chosen and before any money
                    // changes.
                    CompleteQuest();
                    break;
                }
                ChangeDialogue(midquest, Speaker.CornFarmer);
                // 21 closes the bar and returns to 22, so the player can keep coming back.
                d = 21;
                break;
            // Quest 1 complete - wrong
            case -25:
                ChangeDialogue(completeQuestWrongD2, Speaker.Tree);
                d = -26;
                break;
            case -26:
                ChangeDialogue(completeQuestWrongD3, Speaker.CornFarmer);
                d = -27;
                break;
            case -27:
                ChangeDialogue(completeQuestWrongD4, Speaker.CornFarmer);
                d = -28;
                break;
            case -28:
                ChangeDialogue(completeQuestWrongD5, Speaker.Tree);
                d = -29;
                break;
            case -29:
                ChangeDialogue(completeQuestWrongD6, Speaker.CornFarmer);
                d = -30;
                break;
            case -30:
                ChangeDialogue(completeQuestWrongD7Spent, Speaker.Tree);
                d = -31;
                break;
            case -31:
                // Both paths reaching here were chosen with cash under 50, so unless it rose
                // meanwhile the balance goes negative, for example 20 becomes -30.
                ChangeMoney(-50);
                ChangeDialogue(completeQuestWrongD8Spent, Speaker.CornFarmer);
                d = -6;
                break;
            // Quest 1 complete - correct
            case 25:
                ChangeDialogue(completeQuestWrongD1, Speaker.CornFarmer);
                d = 26;
                break;
            case 26:
                ChangeDialogue(completeQuestProperD3Spent, Speaker.Tree);
                // 26 joins the -27 chain, so it too ends at -31 and takes 50.
                d = -27;
                break;
            case 27:
                ChangeDialogue(completeQuestProperD3Spent, Speaker.Tree);
                d = -27;
                break;
            // Quest 1 proper complete
            case 30:
                // Taken only after the dialogue reached 30 with at least 50 cash.
                ChangeMoney(-50);
                ChangeDialogue(completeQuestProperD2, Speaker.CornFarmer);
                d = -6;
                break;
            default:
                break;
        }
    }

    public static void OnCigarQuestCompleted()
    {
        // Static entry for other code; does nothing if no farmer exists.
        if (Instance != null) Instance.OnCigarQuestCompletedInternal();
    }

    private void OnCigarQuestCompletedInternal()
    {
        if (quest == 1)
        {
            // Arms AvoidCheck, which acts once the cigar is delivered.
            playerAvoiding = true;
            if(ActiveQuest != null) ActiveQuest.SetValue(IsCigarDelivered ? 1 : 0);
            QuestsManager.SetFocusedQuest(ActiveQuest);
        }
    }

    private void AvoidCheck()
    {
        // Fires once, because playerAvoiding is cleared after it triggers.
        if (playerAvoiding && IsCigarDelivered)
        {
            // Within 12 units the farmer starts talking at state 22, and inAvoidRadius keeps him
            // interactable until -6.
            if (ExtraFunctions.Overlap(transform.position, GameInfo.player.transform.position, 12))
            {
                ChangeDialogue(completeQuestWrongD0, Speaker.CornFarmer);
                FocusActiveQuest();
                d = 22;
                inAvoidRadius = true;
                playerAvoiding = false;
            }
        }

        // Reschedules itself every second whether or not it triggered.
        Invoke("AvoidCheck", 1);
    }

    private void EnableCorn()
    {
        foreach (Collider2D c in cornColliders)
        {
            // Null entries are skipped; already enabled colliders are left alone.
            if (c != null && c.enabled == false) c.enabled = true;
        }
    }

    private void OnFirstOptionsButtons(int pressedIndex)
    {
        switch (pressedIndex)
        {
            // Free corn
            case 0:
                // Corn is given only once, and otherwise only while Chef's active quest index is
                // 4.
                if (gaveCorn) ChangeDialogue(3, askCornFailD1, Speaker.Tree);
                else if (Chef.instance != null && Chef.instance.ActiveQuestIndex == 4)
                {
                    ChangeDialogue(5, askCornD1, Speaker.Tree);
                }
                else ChangeDialogue(-5, askCornFailD1, Speaker.Tree);
                break;
            // Free cash
            case 1:
                ChangeDialogue(10, askMoneyD1, Speaker.Tree);
                break;
            // Quest
            case 2:
                {
                    ChangeDialogue(askQuestD1, Speaker.Tree);
                    // With the cigar already delivered, the talk goes to the nothing-more line at
                    // 12 instead of the quest chain at 15.
                    D = IsCigarDelivered ? 12 : 15;
                }
                break;
            case 3:
                EnableBar(0, false);
                break;
            default:
                break;
        }
    }

    private void AcceptQuest1()
    {
        // Set first so the SaveDataCheck below skips its restore and the player isn't given a
        // second item 84.
        giveCigarSaved = true;
        Quest = 1;
        ChangeItems(84, 1, Actions.Give);
        ChangeDialogue(20, askQuestAcceptD1, Speaker.Tree);
        // Runs the sync right after accepting.
        SaveDataCheck();
    }

    private void DeclineQuest1()
    {
        ChangeDialogue(-20, askQuestDenyD1, Speaker.Tree);
    }

    private void CompleteQuest()
    {
        // Only clears quest; the money and dialogue are handled by OnInteract.
        quest = 0;
    }

}
