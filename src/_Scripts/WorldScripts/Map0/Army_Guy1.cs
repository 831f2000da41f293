/*
 * Runs a soldier's cigar conversation, which can only start while CornFarmer's quest 1 is active
 * and not complete and the inventory holds a Cigar or LitCigar. The player can hand over an
 * already lit cigar, promise to light it, give it back or call the soldier a scammer. Each ending
 * runs CompleteQuest, which records whether it was done properly, sets hasCigar and informs
 * CornFarmer through OnCigarQuestCompleted. The switch reads D while most cases assign d, and
 * ChangeDialogue overloads with a leading number carry the next step themselves.
 */
using UnityEngine;
using VelsaVel.EasyInventory;

public class ArmyGuy1 : QuestDialogue
{
    public static ArmyGuy1 Instance { get; private set; }
    /// <summary>
    /// True only while CornFarmer exists, has quest 1 as its active quest and that quest is not yet
    /// complete.
    /// </summary>
    private bool IsCigarQuestReady => CornFarmer.Instance != null && CornFarmer.Instance.ActiveQuestIndex == 1 && !CornFarmer.Instance.ActiveQuest.IsComplete;

    public string
        noQuestD1, noQuestD2, noQuestD3,
        questD1, questD2, questD3, questD4, questD5, questD6, questD7, questD8,
        lightCigarD1, lightCigarD2, lightCigarCompleteD1, lightCigarCompleteD2, lightCigarCompleteD3, lightCigarCompleteD4, lightCigarCompleteD5, lightCigarMidquest,
        giveCigarBackD1, giveCigarBackD2,

        scammerD1, scammerD2, scammerD3, scammerDenyD1, scammerDenyD2, scammerAcceptD1, scammerAcceptD2,
        doneForever;

    /// <summary>
    /// Set only by CompleteQuest; hasCigar stays true after any ending, which is what routes step 0
    /// to doneForever.
    /// </summary>
    public bool questDoneProper, questDoneWrong, hasCigar;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }
    protected override void OnInteract()
    {
        base.OnInteract();

        switch (D)
        {
            case 0:
                // The cigar quest is tried first, the small talk runs only while hasCigar is
                // false, and after any ending step 0 gives doneForever. Every one of these leads
                // to step 3, which closes the bar and resets to 0.
                if (!hasCigar && IsCigarQuestReady && InventoryContainsAny(ItemNameID.Cigar, ItemNameID.LitCigar))
                {
                    ChangeDialogue(5, questD1, Speaker.ArmyGuy1);
                }
                else if (!hasCigar)
                {
                    ChangeDialogue(1, noQuestD1, Speaker.ArmyGuy1);
                }
                else
                {
                    ChangeDialogue(3, doneForever, Speaker.ArmyGuy1);
                }
                break;

            case 1:
                ChangeDialogue(noQuestD2, Speaker.Tree);
                d = 2;
                break;

            case 2:
                ChangeDialogue(noQuestD3, Speaker.ArmyGuy1);
                d = 3;
                break;

            case 3:
                EnableBar(false);
                d = 0;
                break;

            case 5:
                ChangeDialogue(questD2, Speaker.Tree);
                d = 6;
                break;

            case 6:
                ChangeDialogue(questD3, Speaker.ArmyGuy1);
                d = 7;
                break;

            // Holding a LitCigar skips the lighting errand: item 85 is moved, the quest ends as
            // done right and the talk jumps to 20, where 100 money is paid. Otherwise item 84 is
            // moved and the talk goes on to the three-way choice.
            case 7:
                if (InventoryContains(ItemNameID.LitCigar))
                {
                    ChangeDialogue(20, questD4, Speaker.Tree);
                    ChangeItems(85, 1, Actions.Take);
                    CompleteQuest(true);
                }
                else
                {
                    ChangeDialogue(8, questD4, Speaker.Tree);
                    ChangeItems(84, 1, Actions.Take);
                }
                break;

            case 8:
                ChangeDialogue(questD5, Speaker.ArmyGuy1);
                d = 9;
                break;

            case 9:
                ChangeDialogue(questD6, Speaker.Tree);
                d = 10;
                break;

            case 10:
                ChangeDialogue(questD7, Speaker.ArmyGuy1);
                d = 11;
                break;

            case 11:
                ChangeDialogue(12, questD8, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnFirstOptionsButton, "I'll light it!", "Give it back!", "Scammer!"));
                break;

            // Item 84 is moved again here, this time with Actions.Give instead of step 7's
            // Actions.Take.
            case 15:
                ChangeDialogue(lightCigarD2, Speaker.ArmyGuy1);
                ChangeItems(84, 1, Actions.Give);
                d = 17;
                break;

            case 17:
                EnableBar(false);
                d = 18;
                break;

            // When ActiveQuest reports complete, its value is set to 1, item 85 is moved and the
            // quest ends as done right. Otherwise the reminder plays and step 17 closes the bar
            // and returns to 18.
            case 18:
                if (ActiveQuest.IsComplete)
                {
                    ActiveQuest.SetValue(1);
                    ChangeDialogue(19, lightCigarCompleteD1, Speaker.Tree);
                    ChangeItems(85, 1, Actions.Take);
                    CompleteQuest(true);
                }
                else
                {
                    ChangeDialogue(lightCigarMidquest, Speaker.ArmyGuy1);
                    d = 17;
                }
                break;

            case 19:
                ChangeDialogue(20, lightCigarCompleteD2, Speaker.ArmyGuy1);
                break;

            // Both proper endings pass through step 20, so the 100 money is paid once on either
            // the lit-cigar shortcut or the lighting errand.
            case 20:
                ChangeDialogue(21, lightCigarCompleteD3, Speaker.ArmyGuy1);
                Dialogue.ChangeMoney(100);
                break;

            case 21:
                ChangeDialogue(22, lightCigarCompleteD4, Speaker.Tree);
                break;

            case 22:
                ChangeDialogue(3, lightCigarCompleteD5, Speaker.ArmyGuy1);
                break;

            case 25:
                ChangeDialogue(giveCigarBackD2, Speaker.ArmyGuy1);
                CompleteQuest(false);
                d = 3;
                break;

            case 30:
                ChangeDialogue(scammerD2, Speaker.ArmyGuy1);
                d = 31;
                break;

            case 31:
                ChangeDialogueYesNoButtons(32, scammerD3, Speaker.Tree, AcceptScammerDeal, DenyScammerDeal);
                break;

            case 35:
                ChangeDialogue(scammerDenyD2, Speaker.ArmyGuy1);
                CompleteQuest(false);
                d = 3; 
                break;

            case 40:
                ChangeDialogue(scammerAcceptD2, Speaker.ArmyGuy1);
                CompleteQuest(false);
                d = 3;
                break;
        }
    }
    void CompleteQuest(bool doneRight)
    {
        questDoneProper = doneRight;
        questDoneWrong = !doneRight;
        hasCigar = true;
        quest = 0;

        CornFarmer.OnCigarQuestCompleted();
    }
    /// <summary>
    /// Button indexes follow the labels: 0 sets Quest to 1 and starts the lighting errand at 15, 1
    /// gives the cigar back at 25, and 2 starts the scammer talk at 30.
    /// </summary>
    void OnFirstOptionsButton(int pressedIndex)
    {
        switch (pressedIndex)
        {
            case 0:
                Quest = 1;
                ChangeDialogue(15, lightCigarD1, Speaker.Tree);
                break;
            case 1:
                ChangeDialogue(25, giveCigarBackD1, Speaker.Tree);
                break;
            case 2:
                ChangeDialogue(30, scammerD1, Speaker.Tree);
                break;
        }
    }
    /// <summary>
    /// Taking the scammer deal pays 20 at once. Both answers lead to step 40 or 35, which end the
    /// quest with CompleteQuest(false) and close through step 3.
    /// </summary>
    void AcceptScammerDeal()
    {
        ChangeDialogue(40, scammerAcceptD1, Speaker.Tree);
        Dialogue.ChangeMoney(20);
    }
    void DenyScammerDeal()
    {
        ChangeDialogue(35, scammerDenyD1, Speaker.Tree);
    }
}
