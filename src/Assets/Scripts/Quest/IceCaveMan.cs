/*
 * Runs a trade quest as a dialogue state machine over D. A chain of intro lines ends in Yes/No
 * buttons, and accepting sets ActiveQuestIndex to 1 and parks the conversation at 15. Each visit
 * at 15 checks whether the active quest is complete and the player holds at least 20 money. When
 * both hold, it takes item 111 and the money, gives item 137, and moves to a closing chain that
 * can restart the offer. LoadDataCheck restores the active quest when the index is at 15, and
 * Instance exposes the latest awakened copy.
 */
using UnityEngine;

public class IceCaveMan : QuestDialogue
{
    [Header("Quest 1")]
    public DContent talk0D1 = new DContent("Welcome to my cave.", Speaker.IceCaveMan);
    public DContent talk0D2 = new DContent("Uh, hi.", Speaker.Tree);
    public DContent talk0D3 = new DContent("You planning on heading through the snowy mountains?", Speaker.IceCaveMan);
    public DContent talk0D4 = new DContent("Maybe, why?", Speaker.Tree);
    public DContent talk0D5 = new DContent("Well, it's colder than a freezing icebox up there.", Speaker.IceCaveMan);
    public DContent talk0D6 = new DContent("You'll  freeze to death without a warm hat.", Speaker.IceCaveMan);
    public DContent talk0D7 = new DContent("Okay, how do I get one?", Speaker.Tree);
    public DContent talk0D8 = new DContent("Bring me an animal pelt and 20 bucks, I'll make one for you.", Speaker.IceCaveMan);
    public DContent talk0D9 = new DContent("Accept this offer?", Speaker.Tree);

    public DContent deny1D1 = new DContent("Sorry, I don't think I can handle that.", Speaker.Tree);
    public DContent deny1D2 = new DContent("Suit yourself. Come back if you change your mind.", Speaker.IceCaveMan);

    public DContent accept1D1 = new DContent("Okay, I'll be back soon.", Speaker.Tree);
    public DContent accept1D2 = new DContent("Sounds good, I'll be waiting.", Speaker.IceCaveMan);

    public DContent midquestNothing = new DContent("Go on, get the pelt and cash.", Speaker.IceCaveMan);
    public DContent midquestPelt = new DContent("You're still missing the pelt.", Speaker.IceCaveMan);
    public DContent midquestMoney = new DContent("Now you just need the 20 bucks.", Speaker.IceCaveMan);

    public DContent complete1D1 = new DContent("Alright, here's the pelt and cash.", Speaker.Tree);
    public DContent complete1D2 = new DContent("Great! Here's your hat: It will keep you nice and warm.", Speaker.IceCaveMan);

    public DContent doneD1 = new DContent("You have your hat, bugger off now...", Speaker.IceCaveMan);
    public DContent doneD2 = new DContent("But, maybe I want another one...", Speaker.Tree);
    public DContent doneD3 = new DContent("Aww fine!", Speaker.IceCaveMan);

    public static IceCaveMan Instance { get; private set; }

    /// <summary>
    /// Only index 15 counts as active; case 11 parks the conversation at 15, so that is where the
    /// index rests while the quest is open.
    /// </summary>
    private bool IsQuestActive => D == 15;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    /// <summary>
    /// Restores ActiveQuestIndex after base loading, because in this class only the Yes button
    /// otherwise sets it to 1.
    /// </summary>
    protected override void LoadDataCheck()
    {
        base.LoadDataCheck();

        if (IsQuestActive)
            ActiveQuestIndex = 1;
    }

    protected override void OnInteract()
    {
        base.OnInteract();
        switch (D)
        {
            //Quest 1
            //Start
            case 0:
                ChangeDialogue(1, talk0D1);
                break;
            case 1:
                ChangeDialogue(2, talk0D2);
                break;
            case 2:
                ChangeDialogue(3, talk0D3);
                break;
            case 3:
                ChangeDialogue(4, talk0D4);
                break;
            case 4:
                ChangeDialogue(5, talk0D5);
                break;
            case 5:
                ChangeDialogue(6, talk0D6);
                break;
            case 6:
                ChangeDialogue(7, talk0D7);
                break;
            case 7:
                ChangeDialogue(8, talk0D8);
                break;
            case 8:
                // -99 holds while the buttons are shown; OnQuest1Buttons then picks 10 or -10.
                ChangeDialogue(-99, talk0D9, new DialogueDisplay.ButtonGroup(OnQuest1Buttons, "Yes", "No"));
                break;
            //No
            case -10:
                ChangeDialogue(-11, deny1D2);
                break;
            case -11:
                // Declining sends the next talk back to the first line at 0.
                EnableBar(0, false);
                break;
            //Yes
            case 10:
                ChangeDialogue(11, accept1D2);
                break;
            //Waiting for pelt
            case 11:
                // Accepting ends here; each later talk resumes at 15 to check progress.
                EnableBar(15, false);
                break;
            case 15:
                //Has items
                if (ActiveQuest.IsComplete && Cash >= 20)
                {
                    // Only this branch moves past 15; the reward item is given one step later, at
                    // 16.
                    ActiveQuestIndex = 0;
                    ChangeDialogue(16, complete1D1);
                    ChangeItems(111, 1, Actions.Take);
                    ChangeMoney(-20);
                }
                //Does not have item
                else if (!ActiveQuest.IsComplete && Cash < 20)
                {
                    ChangeDialogue(11, midquestNothing);
                }
                else if (ActiveQuest.IsComplete && Cash < 20)
                {
                    ChangeDialogue(11, midquestMoney);
                }
                else if (!ActiveQuest.IsComplete && Cash >= 20)
                {
                    ChangeDialogue(11, midquestPelt);
                }
                break;
            case 16:
                ChangeDialogue(17, complete1D2);
                ChangeItems(137, 1, Actions.Give);
                break;
            case 17:
                // After the reward, the next talk starts the done chain at 20.
                EnableBar(20, false);
                break;
            //Done
            case 20:
                ChangeDialogue(21, doneD1);
                break;
            case 21:
                ChangeDialogue(22, doneD2);
                break;
            case 22:
                // Going back to 7 replays the offer and the Yes/No buttons, so the player can take
                // the quest again for another reward.
                ChangeDialogue(7, doneD3);
                break;
        }
    }

    /// <summary>
    /// 0 accepts and starts quest 1; any other index declines.
    /// </summary>
    private void OnQuest1Buttons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            ActiveQuestIndex = 1;
            ChangeDialogue(10, accept1D1);
        }
        else //pressedIndex == 1
            ChangeDialogue(-10, deny1D1);
    }
}
