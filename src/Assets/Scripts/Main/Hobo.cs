/*
 * Drives a hireable NPC's conversation as a state machine over the dialogue index d, with button
 * callbacks for the Yes/No and Forage/Steal choices. Hiring costs 10 money. Choosing a job starts
 * the controller's forage or steal routine, marks the NPC Busy so it can't be interacted with, and
 * rolls the outcome case in advance as the resume index. The next interaction plays that outcome's
 * line, hands out its item or money, and then returns to the opening. Stealing also reads and
 * writes Smoker.Instance for a quest-linked outcome.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class Hobo : Dialogue
{
    private HoboController controller;        
    public static Hobo Instance { get; private set; }
    /// <summary>
    /// Busy reads and writes the controller's allowed flag directly, so setting it to true also
    /// makes IsInteractable false.
    /// </summary>
    public bool Busy 
    {
        get => controller.allowed;
        set => controller.allowed = value; 
    }
    //***Hire Specific*** 
    protected override bool IsInteractable => 
        base.IsInteractable && !Busy;

    [Header("DIALOGUE")]
    public DContent talk0D1 = new DContent("Hi there. I'm looking for work, got any for me?", Speaker.Hobo);    
    public DContent talk0D2 = new DContent("Yeah, I don't thi-", Speaker.Tree);
    public DContent talk0D3 = new DContent("I only charge 10 gold coins per job...", Speaker.Hobo);
    public DContent talk0D4 = new DContent("Hire hobo?", Speaker.Tree);

    public DContent dontHireD1 = new DContent("Yeah, no, I'm good.", Speaker.Tree);
    public DContent dontHireD2 = new DContent("Aw... Well, I'll be here if you change your mind.", Speaker.Hobo);

    public DContent hireNoCashD1 = new DContent("I would, but I don't even have 10 bucks...", Speaker.Tree);
    public DContent hireNoCashD2 = new DContent("Wow! Guess you're just a bum like me...", Speaker.Hobo);

    public DContent hireD1 = new DContent("I guess I could spare some cash.", Speaker.Tree);
    public DContent hireD2 = new DContent("Awesome! What's my job boss?", Speaker.Hobo);
    public DContent hireD3 = new DContent("I need you to...", Speaker.Tree);

    public DContent forageD1 = new DContent("Go forage for something useful.", Speaker.Tree);
    public DContent forageD2 = new DContent("Okay, I'll be right back.", Speaker.Hobo);
    public DContent forageComplete1 = new DContent("I found this awesome carrot for you!", Speaker.Hobo);
    public DContent forageComplete2 = new DContent("I discovered an awesome pile of 15 gold coins for you!", Speaker.Hobo);
    public DContent forageComplete3 = new DContent("I found a green ticket thingy for you!", Speaker.Hobo);
    public DContent forageComplete4 = new DContent("I found some healing leaves for you!", Speaker.Hobo);
    public DContent forageComplete5 = new DContent("I found a bunch of grapes for you!", Speaker.Hobo);
    public DContent forageComplete6 = new DContent("I got this little bottle of stuff for you!", Speaker.Hobo);
    public DContent forageComplete7 = new DContent("I found some delicious bacon for you!", Speaker.Hobo);
    public DContent forageComplete8 = new DContent("I found this awesome hunk of honey for you!", Speaker.Hobo);
    public DContent forageComplete9 = new DContent("I found some kind of jam for you!", Speaker.Hobo);
    public DContent forageComplete10 = new DContent("I found a couple awesome twiggies for you!", Speaker.Hobo);

    public DContent stealD1 = new DContent("Steal something awesome for me.", Speaker.Tree);
    public DContent stealD2 = new DContent("Really? Okay! I'm good at that!", Speaker.Hobo);
    public DContent caughtD1 = new DContent("So, I got caught. Again...", Speaker.Hobo);
    public DContent stealComplete1 = new DContent("I stole 20 gold coins for you!", Speaker.Hobo);
    public DContent stealComplete2 = new DContent("I stole this tasty cheese sandwich for you!", Speaker.Hobo);
    public DContent stealComplete3 = new DContent("I stole this awesome burger for you!", Speaker.Hobo);
    public DContent stealComplete4 = new DContent("I stole this chunk of ham for you!", Speaker.Hobo);
    public DContent stealComplete5 = new DContent("Someone spotted me! I barely escaped with my life!", Speaker.Hobo);
    public DContent stealComplete6Special = new DContent("I found this random fruit thingy " +
                                                          "on that dude outside Elfranko's for you!", Speaker.Hobo);

    protected override void Awake()
    {
        // Instance holds the most recently awakened Hobo and is set before base.Awake runs.
        Instance = this;
        base.Awake();
        controller = GetComponent<HoboController>();
    }

    protected override void OnInteract()
    {
        base.OnInteract();
        // d is the next dialogue index: each case shows one line and names the index the following
        // interaction should use. Negative indices are the decline, no-cash and caught branches.
        switch (d)
        {
            //***Hire Specific*** 
            //Request Work  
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
                // -99 is passed while the Yes/No buttons are up; OnHireButtons then sets the real
                // next index.
                ChangeDialogue(-99, talk0D4, new DialogueDisplay.ButtonGroup(OnHireButtons, "Yes", "No"));
                break;
            
            //No
            case -2:
                ChangeDialogue(-3, dontHireD2);
                break;
            case -3:
                // The decline and no-cash branches both end here and send the next talk back to
                // the opening at 0.
                EnableBar(0, false);
                break;

            //No Cash
            case -4:
                ChangeDialogue(-3, hireNoCashD2);
                break;

            //Yes
            case 4:
                ChangeDialogue(5, hireD2);
                break;
            case 5:
                ChangeDialogue(-99, hireD3, new DialogueDisplay.ButtonGroup(OnForageOrStealButtons, "Forage", "Steal"));
                break;

            //Forage   
            case 6:
                ChangeDialogue(7, forageD2);
                break;
            case 7:
                // The outcome case is rolled now and stored as the resume index, so its reward is
                // handed out on the next interaction once the NPC is interactable again.
                EnableBar(GetRandomForageDialogueIndex(), false);
                controller.StartForaging();
                Busy = true;
                break;
            // Cases 10 to 19 are the forage outcomes; each shows its line, gives its reward and
            // then closes toward the opening via -3.
            case 10:
                ChangeDialogue(-3, forageComplete1);
                ChangeItems(32, 1);
                break;
            case 11:
                ChangeDialogue(-3, forageComplete2);
                ChangeMoney(15);
                break;
            case 12:
                ChangeDialogue(-3, forageComplete3);
                ChangeItems(243, 1);
                break;
            case 13:
                ChangeDialogue(-3, forageComplete4);
                ChangeItems(123, 1);
                break;
            case 14:
                ChangeDialogue(-3, forageComplete5);
                ChangeItems(184, 1);
                break;
            case 15:
                ChangeDialogue(-3, forageComplete6);
                ChangeItems(223, 1);
                break;
            case 16:
                ChangeDialogue(-3, forageComplete7);
                ChangeItems(189, 1);
                break;
            case 17:
                ChangeDialogue(-3, forageComplete8);
                ChangeItems(44, 1);
                break;
            case 18:
                ChangeDialogue(-3, forageComplete9);
                ChangeItems(198, 1);
                break;
            case 19:
                ChangeDialogue(-3, forageComplete10);
                // The only forage outcome that gives two of an item.
                ChangeItems(234, 2);
                break;

            //Steal  
            case 8:
                ChangeDialogue(9, stealD2);
                break;
            case 9:
                // GetRandomStealDialogueIndex returns a steal outcome case from 20 upward or the
                // caught branch at -20, and that value is stored as the resume index.
                EnableBar(GetRandomStealDialogueIndex(), false);
                controller.StartStealing();
                Busy = true;
                break;
            case 20:
                ChangeDialogue(-3, stealComplete1);
                ChangeMoney(20);
                break;
            case 21:
                ChangeDialogue(-3, stealComplete2);
                ChangeItems(30, 1);
                break;
            case 22:
                ChangeDialogue(-3, stealComplete3);
                ChangeItems(29, 1);
                break;
            case 23:
                ChangeDialogue(-3, stealComplete4);
                ChangeItems(188, 1);
                break;
            // This outcome gives nothing.
            case 24:
                ChangeDialogue(-3, stealComplete5);
                break;
            case 25:
                // Reached only when Smoker's active quest index is 1; it also marks Smoker's
                // ingredient as found, guarded against a missing Smoker.
                ChangeDialogue(-3, stealComplete6Special);
                if (Smoker.Instance != null)
                    Smoker.Instance.HasFoundIngredient = true;
                ChangeItems(213, 1);
                break;

            //Caught!
            case -20:
                ChangeDialogue(-21, caughtD1);
                break;
            case -21:
                // After being caught, the next talk resumes at -20 and repeats the caught line
                // rather than returning to 0.
                EnableBar(-20, false);
                break;
        }
    }

    /// <summary>
    /// Called with the pressed button's index: 0 is Yes, and any other value takes the decline
    /// path.
    /// </summary>
    private void OnHireButtons(int presssedIndex)
    {
        if (presssedIndex == 0)
        {
            // Hiring needs at least 10 money; with 9 the player gets the no-cash line and the -4
            // branch instead. The 10 is deducted only on success.
            if (Cash >= 10)
            {
                ChangeDialogue(4, hireD1);
                ChangeMoney(-10);
            }
            else
                ChangeDialogue(-4, hireNoCashD1);                
        }
        else // presssedIndex == 1
            ChangeDialogue(-2, dontHireD1);       
    }

    /// <summary>
    /// Index 0 starts the forage chain at 6 and index 1 the steal chain at 8; any other index
    /// changes nothing, leaving the dialogue at -99.
    /// </summary>
    private void OnForageOrStealButtons(int pressedIndex)
    {
        switch (pressedIndex)
        {
            case 0:
                ChangeDialogue(6, forageD1);
                break;
            case 1:
                ChangeDialogue(8, stealD1);
                break;
        }
    }

    /// <summary>
    /// The forage outcomes sit at cases 10 to 19 in OnInteract.
    /// </summary>
    private int GetRandomForageDialogueIndex() =>
        CRandom.Range(10, 20);

    /// <summary>
    /// The Smoker quest check comes first, so while that quest index is 1, every steal job yields
    /// case 25 and never the random roll or capture.
    /// </summary>
    private int GetRandomStealDialogueIndex()
    {
        // Special interaction
        if (Smoker.Instance != null && Smoker.Instance.ActiveQuestIndex == 1)
            return 25;

        // 75% Success
        if (ExtraFunctions.RandomValue(3, 4))
            return CRandom.Range(20, 25);

        // 25% Failure
        return -20;
    }
}
