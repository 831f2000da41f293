/*
 * Runs a fetch quest as a dialogue state machine over D. Intro lines end in Yes/No buttons, and
 * accepting sets quest to 1 and parks the conversation at 50. At 50, a completed ActiveQuest moves
 * the index to 51, takes item 43 and reveals the redBird object. Step 51 pays 50 money, and later
 * talks cycle through the done lines. The bird's visibility follows D both when data loads and at
 * hand-over.
 */
using UnityEngine;

public class Indian : QuestDialogue
{
    /// <summary>
    /// Shown only once D reaches 51; see RedBirdActiveCheck.
    /// </summary>
    [SerializeField] private GameObject redBird = null;

    [Header("Quest 1")]
    public DContent talk1D1 = new DContent("Don't you just love birds?", Speaker.Indian);
    public DContent talk1D2 = new DContent("Um, yes?", Speaker.Tree);
    public DContent talk1D3 = new DContent("Sometimes I wish I had a pet bird...", Speaker.Indian);
    public DContent talk1D4 = new DContent("In fact, I'll pay you 50 gold coins to get one for me!", Speaker.Indian);
    public DContent talk1D5 = new DContent("You up for the challenge?", Speaker.Indian);
    public DContent talk1D6 = new DContent("Accept this quest?", Speaker.Tree);

    public DContent deny1D1 = new DContent("Sorry, I'm too busy.", Speaker.Tree);
    public DContent deny1D2 = new DContent("That's okay, don't feel bad...", Speaker.Indian);

    public DContent accept1D1 = new DContent("Sure, I can get you one.", Speaker.Tree);
    public DContent accept1D2 = new DContent("Awesome! I think I saw one by the sawmill earlier...", Speaker.Indian);

    public DContent midquest1D1 = new DContent("I don't want to see you unless you have my bird.", Speaker.Indian);

    public DContent complete1D1 = new DContent("I found your bird, here.", Speaker.Tree);
    public DContent complete1D2 = new DContent("Great job! Here are your 50 gold coins.", Speaker.Indian);

    public DContent doneD1 = new DContent("Awesome bird I have, eh??", Speaker.Indian);
    public DContent doneD2 = new DContent("Uh, yeah, I got him for you...", Speaker.Tree);
    public DContent doneD3 = new DContent("Quiet!", Speaker.Indian);

    /// <summary>
    /// True from the hand-over step at 51 onward, including the done chain at 60 to 63.
    /// </summary>
    private bool IsQuestComplete => D >= 51;
    public static Indian Instance { get; private set; }

    protected override void Awake()
    {
        Instance = this;

        base.Awake();
    }

    protected override void LoadDataCheck()
    {
        base.LoadDataCheck();

        // Syncs the bird's visibility with the restored index.
        RedBirdActiveCheck();
    }

    protected override void OnInteract()
    {
        base.OnInteract();
        switch (D)
        {
            //Quest 1
            //Start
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
                // -99 holds while the buttons are shown; OnQuest1Buttons then picks 6 or -6.
                ChangeDialogue(-99, talk1D6, new DialogueDisplay.ButtonGroup(OnQuest1Buttons, "Yes", "No"));
                break;
            //No
            case -6:
                ChangeDialogue(-7, deny1D2);
                break;
            case -7:
                EnableBar(0, false);
                break;
            //Yes
            case 6:
                ChangeDialogue(7, accept1D2);
                break;
            //Waiting for bird
            case 7:
                // After accepting, each later talk resumes at 50 to check for the bird.
                EnableBar(50, false);
                break;
            case 50:
                //Has bird
                if (ActiveQuest.IsComplete)
                {
                    // quest goes back to 0 here, reversing the Yes button's quest = 1.
                    quest = 0;
                    ChangeDialogue(51, complete1D1);
                    ChangeItems(43, 1, Actions.Take);
                    // Runs after ChangeDialogue has moved D to 51, so IsQuestComplete is true and
                    // the bird is shown.
                    RedBirdActiveCheck();
                }
                //Does not have bird
                else
                {
                    // Without the bird, the index returns to 7, which parks at 50 again.
                    ChangeDialogue(7, midquest1D1);
                }
                break;
            case 51:
                ChangeDialogue(52, complete1D2);
                // The reward goes straight into MoneyManager.Balance.
                MoneyManager.Balance += 50;
                break;
            case 52:
                EnableBar(60, false);
                break;
            //Done
            case 60:
                ChangeDialogue(61, doneD1);
                break;
            case 61:
                ChangeDialogue(62, doneD2);
                break;
            case 62:
                ChangeDialogue(63, doneD3);
                break;
            case 63:
                // The done lines repeat from 60 on every later talk.
                EnableBar(60, false);
                break;
        }
    }

    private void RedBirdActiveCheck() =>
        redBird.SetActiveSafe(IsQuestComplete);

    /// <summary>
    /// 0 accepts; any other index declines.
    /// </summary>
    private void OnQuest1Buttons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            quest = 1;
            ChangeDialogue(6, accept1D1);
        }
        else //pressedIndex == 1
            ChangeDialogue(-6, deny1D1);
    }
}
