
/*
 * Drives the Viking's branching conversation as a step machine. Each interaction runs OnInteract,
 * which switches on the current step d and calls ChangeDialogue with one line and the step number
 * the next talk resumes from. Two Yes/No offers hand control to Quest1Buttons and Quest2Buttons,
 * which set quest and choose the accept or decline branch. After an offer is accepted, later talks
 * park at a step that checks ActiveQuest.IsComplete. The first quest finishes by taking three
 * honey and the second by taking 100 money, and the end of the second gives the player the dog
 * through the Dog singleton.
 */
using UnityEngine;

public class Viking : QuestDialogue
{
    /// <summary>
    /// Set in Awake so other scripts can reach this character; if several exist, the one that wakes
    /// last keeps the reference.
    /// </summary>
    public static Viking instance { get; private set; }

    protected override void Awake()
    {
        // The base setup runs before the static reference is published.
        base.Awake();
        instance = this;
    }

    /// <summary>
    /// Each call advances one step. Steps with no matching case, such as -99 and 22 set while a
    /// button group is showing, fall through with only the base interaction, so progress then comes
    /// from the button handlers.
    /// </summary>
    protected override void OnInteract()
    {
        base.OnInteract();
        switch (d)
        {
            case 0:
                ChangeDialogue(1, talk1D1);
                break;
            case 1:
                ChangeDialogue(2, talk1D2);
                break;
            case 2:
                ChangeDialogue(3, talk1D3);
                break;
            case 3:
                ChangeDialogue(4, talk1D4);
                break;
            case 4:
                ChangeDialogue(5, talk1D5);
                break;
            case 5:
                ChangeDialogue(6, talk1D6);
                break;
            case 6:
                ChangeDialogue(7, talk1D7);
                break;
            case 7:
                ChangeDialogue(8, talk1D8);
                break;
            case 8:
                ChangeDialogue(9, talk1D9);
                break;
            case 9:
                ChangeDialogue(10, talk1D10);
                break;
            case 10:
                // End of the opening story: -99 has no case, so Quest1Buttons picks the next step,
                // where index 0 is Yes and any other index is No.
                ChangeDialogue(-99, talk1D11, new DialogueDisplay.ButtonGroup(Quest1Buttons, new[] {"Yes", "No"}));
                break;

            // Decline branch of the first offer, entered from Quest1Buttons.
            case -11:
                ChangeDialogue(-12, denyQuest1D2);
                break;
            case -12:
                // Resumes at -1, so the next talk starts the shorter re-offer at case -1 instead
                // of repeating the opening story.
                EnableBar(-1, false);
                break;

            // Re-offer path: three lines ending in the same Yes/No buttons as case 10.
            case -1:
                ChangeDialogue(-2, talk0D1);
                break;
            case -2:
                ChangeDialogue(-3, talk0D2);
                break;
            case -3:
                ChangeDialogue(-99, talk0D3, new DialogueDisplay.ButtonGroup(Quest1Buttons, new[] {"Yes", "No"}));
                break;

            // Accept branch of the first offer; quest is already 1 when this runs.
            case 11:
                ChangeDialogue(12, acceptQuest1D2);
                break;
            case 12:
                // Resume step 13 makes the next talk check the quest state.
                EnableBar(13, false);
                break;
            case 13:
                // If the quest is not complete, the mid-quest line sets step 12, the talk after
                // that calls EnableBar(13) again, and the check repeats on a later visit. Three
                // honey are taken only on the completed branch.
                if (ActiveQuest.IsComplete)
                {
                    quest = 0;
                    ChangeDialogue(14, completeQuest1D1);
                    ChangeItems((int) InventoryItem.Honey, 3, Actions.Take);
                }
                else
                {
                    ChangeDialogue(12, midquestQuest1D1);
                }
                break;
            case 14:
                ChangeDialogue(15, completeQuest1D2);
                break;
            case 15:
                ChangeDialogue(16, completeQuest1D3);
                break;
            case 16:
                ChangeDialogue(17, completeQuest1D4);
                break;
            case 17:
                ChangeDialogue(18, completeQuest1D5);
                break;
            case 18:
                ChangeDialogue(19, completeQuest1D6);
                break;
            case 19:
                ChangeDialogue(20, completeQuest1D7);
                break;
            case 20:
                ChangeDialogue(21, completeQuest1D8);
                break;
            case 21:
                // The last line of the twist opens the second offer; step 22 has no case, so
                // Quest2Buttons picks the next step.
                ChangeDialogue(22, completeQuest1D9, new DialogueDisplay.ButtonGroup(Quest2Buttons, new[] {"Yes", "No"}));
                break;

            // Decline branch of the second offer; EnableBar(-27) sends later talks to the re-offer
            // at -27.
            case -25:
                ChangeDialogue(-26, denyQuest2D2);
                break;
            case -26:
                EnableBar(-27, false);
                break;

            // Re-offer of the second deal, ending in the same buttons and holding step 22 as case
            // 21 does.
            case -27:
                ChangeDialogue(-28, talk2D1);
                break;
            case -28:
                ChangeDialogue(22, talk2D2, new DialogueDisplay.ButtonGroup(Quest2Buttons, new[] {"Yes", "No"}));
                break;

            case 25:
                ChangeDialogue(26, acceptQuest2D2);
                break;
            case 26:
                EnableBar(27, false);
                break;
            case 27:
                // On completion the fee is taken by passing -100 to Dialogue.ChangeMoney;
                // incomplete visits return to 26, which re-arms the check at 27.
                if (ActiveQuest.IsComplete)
                {
                    quest = 0;
                    ChangeDialogue(28, completeQuest2D1);
                    Dialogue.ChangeMoney(-100);
                }
                else
                {
                    ChangeDialogue(26, midquestQuest2D1);
                }
                break;
            case 28:
                ChangeDialogue(29, completeQuest2D2);
                break;
            case 29:
                ChangeDialogue(30, completeQuest2D3);
                break;
            case 30:
                ChangeDialogue(31, completeQuest2D4);
                break;
            case 31:
                // The dog is handed over only if a Dog instance exists; the bar opens either way.
                // Because case 34 loops back to 31, these fields are set again (health 20, hunger
                // 15) on every pass through the closing small talk.
                if (Dog.instance != null)
                {
                    Dog.instance.playerOwns = true;
                    Dog.instance.followPlayer = true;
                    Dog.instance.health = 20;
                    Dog.instance.hunger = 15;
                }
                EnableBar(32, false);
                break;
            // Post-quest small talk runs 32, 33, 34 and then goes back to 31.
            case 32:
                ChangeDialogue(33, talk3D1);
                break;
            case 33:
                ChangeDialogue(34, talk3D2);
                break;
            case 34:
                ChangeDialogue(31, talk3D3);
                break;
        }
    }

    /// <summary>
    /// Button callback for the first offer, where index 0 is the first label, Yes. Setting quest to
    /// 1 before the accept lines means the quest is active by the time case 13 checks it.
    /// </summary>
    private void Quest1Buttons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            quest = 1;
            ChangeDialogue(11, acceptQuest1D1);
        }
        else
        {
            ChangeDialogue(-11, denyQuest1D1);
        }
    }

    /// <summary>
    /// Same shape for the second offer: it sets quest to 2 and branches to 25 or -25.
    /// </summary>
    private void Quest2Buttons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            quest = 2;
            ChangeDialogue(25, acceptQuest2D1);
        }
        else
        {
            ChangeDialogue(-25, denyQuest2D1);
        }
    }

    /// <summary>
    /// Lines for the first-offer re-offer path, cases -1 to -3.
    /// </summary>
    public DContent talk0D1 = new DContent("Are you still doing that deal?", Speaker.Tree);
    public DContent talk0D2 = new DContent("Yeah, bring me the honey, and you can have the doggie.", Speaker.Viking);
    public DContent talk0D3 = new DContent("Accept this quest?", Speaker.Tree);

    /// <summary>
    /// Opening story shown by cases 0 to 10.
    /// </summary>
    public DContent talk1D1 = new DContent("Hey, is that your doggie?", Speaker.Tree);
    public DContent talk1D2 = new DContent("Yeah, he's mine...", Speaker.Viking);
    public DContent talk1D3 = new DContent("He looks a little underfed...", Speaker.Tree);
    public DContent talk1D4 =
        new DContent("That's because he is underfed-", Speaker.Viking);
    public DContent talk1D5 =
        new DContent("Every time I buy him food, I can't help it, I eat it all myself...", Speaker.Viking);
    public DContent talk1D6 =
        new DContent("If you eat your doggies' food, you're not fit to own him.", Speaker.Tree);
    public DContent talk1D7 =
        new DContent("Well, it's a condition, it's called obsessive compulsive... Nevermind.", Speaker.Viking);
    public DContent talk1D8 =
        new DContent("If you care about food so much, I'll give you some for your doggie.", Speaker.Tree);
    public DContent talk1D9 =
        new DContent("Okay! I was planning on eating him anyway, so that sounds fair.", Speaker.Viking);
    public DContent talk1D10 =
        new DContent("Bring me 3 hunks of honey, and the doggie's yours.", Speaker.Viking);
    public DContent talk1D11 = new DContent("Accept this quest?", Speaker.Tree);
    public DContent acceptQuest1D1 =
        new DContent("Alright, I’ll be back with that honey directly.", Speaker.Tree);
    public DContent acceptQuest1D2 = new DContent("Quickly though, I'm starving!", Speaker.Viking);
    public DContent denyQuest1D1 =
        new DContent("I can't, I've got work to do.", Speaker.Tree);
    public DContent denyQuest1D2 =
        new DContent("Okay, but I can't guarantee how long my deal will last...", Speaker.Viking);
    public DContent midquestQuest1D1 =
        new DContent("Where’s that honey? There should be some in the Forest...", Speaker.Viking);
    public DContent completeQuest1D1 = new DContent("Here’s the honey.", Speaker.Tree);
    public DContent completeQuest1D2 =
        new DContent("Alright, now for the cash...", Speaker.Viking);
    public DContent completeQuest1D3 = new DContent("What cash!?", Speaker.Tree);
    public DContent completeQuest1D4 =
        new DContent("The 100 Gold Coins, remember?", Speaker.Viking);
    public DContent completeQuest1D5 =
        new DContent("The honey was just for me to eat, I was starving!", Speaker.Viking);
    public DContent completeQuest1D6 =
        new DContent("And I can't think when I’m hungry…", Speaker.Viking);
    public DContent completeQuest1D7 = new DContent("But-", Speaker.Tree);
    public DContent completeQuest1D8 =
        new DContent("Now, now, just get me the money, and we can both go our separate ways.", Speaker.Viking);
    public DContent completeQuest1D9 = new DContent("Accept this deal?", Speaker.Tree);

    /// <summary>
    /// Lines for the second deal, its decline and re-offer, and its completion.
    /// </summary>
    public DContent acceptQuest2D1 =
        new DContent("Fine, I guess I’ll get you the money.", Speaker.Tree);
    public DContent acceptQuest2D2 =
        new DContent("Good! I’m glad we could work something out...", Speaker.Viking);
    public DContent denyQuest2D1 =
        new DContent("No! We had a deal!", Speaker.Tree);
    public DContent denyQuest2D2 =
        new DContent("Fine, but I’m keeping the doggie.", Speaker.Viking);
    public DContent talk2D1 =
        new DContent("I’m still willing to trade the doggie for 100 Gold Coins.", Speaker.Viking);
    public DContent talk2D2 = new DContent("Accept this deal?", Speaker.Tree);
    public DContent midquestQuest2D1 =
        new DContent("Take all the time you need, I’m not going anywhere…", Speaker.Viking);
    public DContent completeQuest2D1 =
        new DContent("Here’s the 100 Gold Coins.", Speaker.Tree);
    public DContent completeQuest2D2 =
        new DContent("If you do any more scamming, you’re toast…", Speaker.Tree);
    public DContent completeQuest2D3 = new DContent("Scamming? No, no…", Speaker.Viking);
    public DContent completeQuest2D4 = new DContent("The doggie’s all yours.", Speaker.Viking);

    /// <summary>
    /// Closing small talk looped by cases 32 to 34.
    /// </summary>
    public DContent talk3D1 = new DContent("Hey, how’s the doggie?", Speaker.Viking);
    public DContent talk3D2 = new DContent("Good, why?", Speaker.Tree);
    public DContent talk3D3 =
        new DContent("Just making sure you’re treating him right…", Speaker.Viking);
}
