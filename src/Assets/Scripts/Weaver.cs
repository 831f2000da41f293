/*
 * Runs the Weaver's cloth trade as a numbered step machine. OnInteract switches on the step d, and
 * each case shows one line through ChangeDialogue and names the step that follows. Two Yes/No
 * button groups hand the choice to OnWantClothButtons and OnQuest1Buttons. Accepting the deal
 * needs at least 10 cash, which is taken up front. Completing it takes 10 plant fibers and gives
 * 10 cloth, after which later talks re-offer the deal through step 50.
 */
using UnityEngine;

public class Weaver : QuestDialogue
{
    /// <summary>
    /// Assigned before base.Awake, so the reference is already set while the base setup runs; the
    /// last Weaver to wake keeps it.
    /// </summary>
    public static Weaver Instance { get; private set; }

    protected override void Awake()
    {
        Instance = this;
        base.Awake();
    }

    protected override void OnInteract()
    {
        base.OnInteract();
        switch (d)
        {
            case 0:
                ChangeDialogue(1, talk1D1);
                break;
            case 1:
                // Step -99 has no case, so OnWantClothButtons picks the next step.
                ChangeDialogue(-99, talk1D2, new DialogueDisplay.ButtonGroup(OnWantClothButtons, new[] {"Yes", "No"}));
                break;
            case -2:
                ChangeDialogue(-3, noD2);
                break;
            case -3:
                // A refused first question resumes at 0, so the next talk starts the whole
                // exchange over.
                EnableBar(0, false);
                break;
            case 2:
                ChangeDialogue(3, yesD2);
                break;
            case 3:
                ChangeDialogue(4, yesD3);
                break;
            case 4:
                ChangeDialogue(5, yesD4);
                break;
            case 5:
                ChangeDialogue(6, yesD5);
                break;
            case 6:
                // Offers the deal; OnQuest1Buttons decides the branch.
                ChangeDialogue(-99, yesD6, new DialogueDisplay.ButtonGroup(OnQuest1Buttons, new[] {"Yes", "No"}));
                break;
            case -7:
                ChangeDialogue(-8, denyD2);
                break;
            case -8:
                // The decline path and the not-enough-money path both end here. A completed trade
                // also lands on -8. Resume step 50 makes later talks re-offer the deal instead of
                // replaying the full introduction.
                EnableBar(50, false);
                break;
            case -20:
                ChangeDialogue(-8, acceptNotEnoughMoneyD2);
                break;
            case 7:
                ChangeDialogue(8, acceptD2);
                break;
            case 8:
                EnableBar(9, false);
                break;
            case 9:
                // Incomplete visits go through 10 and 11 and back to 8, which re-arms this check
                // at 9.
                if (ActiveQuest.IsComplete)
                {
                    // EndQuest clears quest before the fibers are taken; the cloth is given one
                    // talk later, in case 12.
                    EndQuest();
                    ChangeDialogue(12, completeD1);
                    ChangeItems((int)InventoryItem.PlantFiber, 10, Actions.Take);
                }
                else
                {
                    ChangeDialogue(10, midquestD1);
                }
                break;
            case 10:
                ChangeDialogue(11, midquestD2);
                break;
            case 11:
                ChangeDialogue(8, midquestD3);
                break;
            case 12:
                ChangeDialogue(-8, completeD2);
                // After the trade the step is -8, so the next talk closes with EnableBar(50) and
                // the deal can be taken again.
                ChangeItems((int)InventoryItem.Cloth, 10,  Actions.Give);
                break;

            case 50:
                // Shows the re-offer line and returns to 6, whose next talk shows the deal buttons
                // again.
                ChangeDialogue(6, talk2D1);
                break;
        }
    }

    /// <summary>
    /// Resets quest to 0; called when the fibers are handed in.
    /// </summary>
    public void EndQuest()
    {
        quest = 0;
    }

    private void OnWantClothButtons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            ChangeDialogue(2, yesD1);
        }
        else
        {
            ChangeDialogue(-2, noD1);
        }
    }

    /// <summary>
    /// Index 0 is Yes. With Cash 10 the check passes, quest becomes 1 and cash drops to 0. With
    /// Cash 9 the player is turned away at -20 and nothing is charged.
    /// </summary>
    private void OnQuest1Buttons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            if (Dialogue.Cash >= 10)
            {
                quest = 1;
                ChangeDialogue(7, acceptD1);
                Dialogue.ChangeMoney(-10);
            }
            else
            {
                ChangeDialogue(-20, acceptNotEnoughMoneyD1);
            }
        }
        else
        {
            ChangeDialogue(-7, denyD1);
        }
    }

    /// <summary>
    /// Lines for the introduction and the first question (cases 0, 1, -2 and -3).
    /// </summary>
    public DContent talk1D1 = new DContent("Hey, I'm the cloth maker around these parts, looking for some?",
        Speaker.Weaver);
    public DContent talk1D2 = new DContent("Looking for cloth?", Speaker.Tree);
    public DContent noD1 = new DContent("No thanks, I'm good.", Speaker.Tree);
    public DContent noD2 = new DContent("Well, there are tons of uses for cloth, come back when you need some.",
        Speaker.Weaver);
    public DContent yesD1 = new DContent("Sure, how much does it cost?", Speaker.Tree);
    public DContent yesD2 =
        new DContent("Well, I sell cloth in bulk, you have to buy ten at a time.", Speaker.Weaver);
    public DContent yesD3 = new DContent("Okay, so how much will I have to pay for ten?", Speaker.Tree);
    public DContent yesD4 =
        new DContent("It's normally 5 Gold Coins per cloth, but I'm out of plant fibers.", Speaker.Weaver);
    public DContent yesD5 =
        new DContent("So, if you get me ten plant fibers, I'll sell you ten cloths for 10 Gold Coins.",
            Speaker.Weaver);
    public DContent yesD6 = new DContent("Accept this deal?", Speaker.Tree);
    public DContent acceptD1 = new DContent("Okay, sounds good to me.", Speaker.Tree);
    public DContent acceptD2 = new DContent("Alright, perfect.", Speaker.Weaver);
    public DContent acceptNotEnoughMoneyD1 = new DContent("I would do it, but I'm short of cash...", Speaker.Tree);
    public DContent acceptNotEnoughMoneyD2 =
        new DContent("That's too bad, come back when you have enough.", Speaker.Weaver);
    public DContent denyD1 = new DContent("Nah, that's okay.", Speaker.Tree);
    public DContent denyD2 = new DContent("Okay, suit yourself.", Speaker.Weaver);
    public DContent midquestD1 = new DContent("Do you have those fibers yet?", Speaker.Weaver);
    public DContent midquestD2 = new DContent("Nope, not yet.", Speaker.Tree);
    public DContent midquestD3 =
        new DContent("Well, the best place to get them is in the forests on the Island.", Speaker.Weaver);
    public DContent completeD1 = new DContent("Okay, here are the plant fibers.", Speaker.Tree);
    public DContent completeD2 = new DContent("Sweet! Here are the ten cloths you wanted.", Speaker.Weaver);

    public DContent talk2D1 = new DContent("If you still want cloth, I'm still offering the deal...",
        Speaker.Weaver);
}
