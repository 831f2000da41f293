/*
 * Runs a repeatable berry-fetch quest as a state machine on D, where each interaction shows the
 * line for the current state and sets the next one. Refusing leads back to 0, while accepting sets
 * quest and waits at 6 until the active quest is complete. Then it takes one item 15 and picks one
 * of six thank-you lines, three of which pay 10. The closing state parks D at -100, which no case
 * handles, and a timer started there and in Awake resets it to 0 so the quest can be offered
 * again.
 */
using UnityEngine;

public class DrunkGuy : QuestDialogue
{
    public static DrunkGuy instance { get; private set; }

    [SerializeField]
    private GameObject[] buttons;

    protected override void Awake()
    {
        base.Awake();
        instance = this;

        // Schedules a reset 10 to 20 seconds in; RespawnQuest only acts if D is -100 by then,
        // otherwise nothing happens.
        Invoke("RespawnQuest", CRandom.Range(10, 20));
    }

    public DContent talkD1 = new DContent("Hey mate, could you do something for me?", Speaker.BerryGuy);
    public DContent talkD2 = new DContent("It's highly unlikely, but ask anyway...", Speaker.Tree);
    public DContent talkD3 = new DContent("I'm starving! Could you grab some berries for me?", Speaker.BerryGuy);
    public DContent talkD4 = new DContent("Accept this quest?", Speaker.Tree);
    public DContent denyD1 = new DContent("Sorry, I'm way too busy.", Speaker.Tree);
    public DContent denyD2 = new DContent("Well I could die you know... Without food you die...", Speaker.BerryGuy);
    public DContent acceptD1 = new DContent("I guess I could.", Speaker.Tree);
    public DContent acceptD2 = new DContent("Cool, thanks man!", Speaker.BerryGuy);
    public DContent midquestD1 = new DContent("Where are those berries man? I'm starving here!", Speaker.BerryGuy);
    public DContent completeUniversalD1 = new DContent("Here, I got you your berries.", Speaker.Tree);

    public DContent completeNoMoney1 = new DContent("Awesome! Thanks for the free gift!", Speaker.BerryGuy);
    public DContent completeNoMoney2 = new DContent("Free berries! You're the best!", Speaker.BerryGuy);
    public DContent completeNoMoney3 = new DContent("Cool! Free berries!", Speaker.BerryGuy);

    public DContent completeMoney1 = new DContent("Thanks mate, here's a little reward for you.", Speaker.BerryGuy);
    public DContent completeMoney2 = new DContent("You deserve a little something for these.", Speaker.BerryGuy);
    public DContent completeMoney3 = new DContent("Keep them coming, and I'll keep the money flowing!", Speaker.BerryGuy);

    protected override void OnInteract()
    {
        base.OnInteract();
        switch (D)
        {
            case 0:
                ChangeDialogue(1, talkD1);
                break;
            case 1:
                ChangeDialogue(2, talkD2);
                break;
            case 2:
                ChangeDialogue(3, talkD3);
                break;
            case 3:
                // -99 has no case, so interacting while the Yes/No buttons are up does nothing;
                // OnQuest1Buttons sets the next state.
                ChangeDialogue(-99, talkD4, new DialogueDisplay.ButtonGroup(OnQuest1Buttons, "Yes", "No"));
                break;
            case -4:
                ChangeDialogue(-5, denyD2);
                break;
            case -5:
                // Closing with D at 0 makes the next interaction start the whole offer again.
                EnableBar(0, false);
                break;
            case 4:
                ChangeDialogue(5, acceptD2);
                break;
            case 5:
                // Closes the bar at 6 so the next interaction checks quest progress.
                EnableBar(6, false);
                break;
            case 6:
                if (ActiveQuest.IsComplete)
                {
                    quest = 0;
                    // The random state selects which thank-you case below runs on the next
                    // interaction.
                    ChangeDialogue(CRandom.Range(10, 16), completeUniversalD1);
                    ChangeItems(15, 1, Actions.Take);
                }
                else
                {
                    // Sends back to 5, which closes the bar again at 6, so the player can keep
                    // checking.
                    ChangeDialogue(5, midquestD1);
                }
                break;
            case 10:
                ChangeDialogue(-10, completeNoMoney1);
                break;
            case 11:
                ChangeDialogue(-10, completeNoMoney2);
                break;
            case 12:
                ChangeDialogue(-10, completeNoMoney3);
                break;
            case 13:
                ChangeDialogue(-10, completeMoney1);
                ChangeMoney(10);
                break;
            case 14:
                ChangeDialogue(-10, completeMoney2);
                ChangeMoney(10);
                break;
            case 15:
                ChangeDialogue(-10, completeMoney3);
                ChangeMoney(10);
                break;
            case -10:
                // -100 matches no case, so the NPC stays silent until RespawnQuest resets it.
                EnableBar(-100, false);
                Invoke("RespawnQuest", CRandom.Range(10, 20));
                break;
            default:
                break;
        }
    }


    private void RespawnQuest()
    {
        // Only a parked NPC is reset, so a conversation that has already moved on is not
        // interrupted.
        if (D == -100) D = 0;
    }

    private void OnQuest1Buttons(int pressedIndex)
    {
        // Index 0 is the first label, Yes.
        if (pressedIndex == 0)
        {
            quest = 1;
            ChangeDialogue(4, acceptD1);
        }
        else
        {
            ChangeDialogue(-4, denyD1);
        }
    }
}
