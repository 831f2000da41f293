/*
 * Runs this fisher's conversation as numbered cases keyed on D: first a hat quest, then a
 * sticky-goo quest that swaps in a repaired mast, and after that trips between the island and the
 * mainland. OnInteract plays the case for the current D and passes the next one. Button callbacks
 * choose the branches and start the quests. After every interaction, HatActiveCheck and
 * AchievementCheck sync the second fisher's hat animation and the sailing achievements, and
 * LoadDataCheck repeats both after loading. The direction and boat flags are set here and exposed
 * publicly, and GoToMainLand and NoMidsail move D into the sailing cases.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

public class Fisher1 : QuestDialogue
{
    public static Fisher1 Instance { get; private set; }

    /// <summary>
    /// Animator whose HasHat bool is set once the hat is handed in.
    /// </summary>
    public Animator fisher2;
    /// <summary>
    /// Disabled, and repairedMast enabled, when case 30 completes the goo quest.
    /// </summary>
    public GameObject brokenMast;
    public GameObject repairedMast;

    /// <summary>
    /// Direction of the next trip. Every setter here turns one of toIsland and toMainland on and
    /// the other off.
    /// </summary>
    public bool toIsland;
    public bool toMainland;
    /// <summary>
    /// FormerlySerializedAs keeps values saved under the old name boatEnabled. Set true in case 120
    /// and in GoToMainLand.
    /// </summary>
    [FormerlySerializedAs("boatEnabled")]
    public bool boatAllowed;
    
    /// <summary>
    /// Also true when this fisher is within 4 of the player by CMath.Overlap, even if the base says
    /// false. Setting it false while D is 151 (mid-sail) calls NoMidsail first, which parks D at
    /// 150.
    /// </summary>
    public override bool AtPlayer 
    {
        get => base.AtPlayer || CMath.Overlap(transform.position, Player.Position, 4);
        set
        {
            if (!value && D == 151)
                NoMidsail();
            base.AtPlayer = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        
        // One check at a CRandom.Range time between 300 and 420 seconds after Awake. If D is then
        // 110, the next trip is switched to the mainland.
        Invoke(nameof(BoatGoBack), CRandom.Range(300, 420));
    }
    
    protected override void LoadDataCheck()
    {
        base.LoadDataCheck();
        HatActiveCheck();
        AchievementCheck();
    }

    /// <summary>
    /// Acts only when D is 110, the case that opens the mainland prompt. It then flips the
    /// direction flags and cancels any pending BoatGoBack calls.
    /// </summary>
    private void BoatGoBack()
	{
        if (D == 110)
        {
            toIsland = false;
            toMainland = true;
            CancelInvoke(nameof(BoatGoBack));
        }  
    }

    #region Quest dialogue

    //First talk to him
    public DContent talk1D1 = new("Hello there buddy. You looking for a ride to the island?", Speaker.Fisher1);
    public DContent talk1D2 = new("Looking for a ride?", Speaker.Tree);

    public DContent deny1D1 = new("No, I have other things to do right now.", Speaker.Tree);
    public DContent deny1D2 = new("Alright then we'll be seeing you.", Speaker.Fisher1);

    public DContent accept1D1 = new("Absolutely, will you take me?", Speaker.Tree);
    public DContent accept1D2 = new("Certainly, but first I need you to get something for me.", Speaker.Fisher1);
    public DContent accept1D3 = new("You see, my friend lost his hat, can you get him a new one?", Speaker.Fisher1);
    public DContent accept1D4 = new("But not just any hat, he needs an antique fishers hat.", Speaker.Fisher1);
    public DContent accept1D5 = new("Accept this quest?", Speaker.Tree);

    public DContent deny2D1 = new("Sorry, I'm on a tight schedule.", Speaker.Tree);
    public DContent deny2D2 = new("Oh, well say goodbye to your isalnd trip then...", Speaker.Fisher1);

    public DContent accept2D1 = new("You bet, I'll be right back.", Speaker.Tree);
    public DContent accept2D2 = new("Fantastic!", Speaker.Fisher1);

    public DContent midquest2D1 = new("Where's that hat?", Speaker.Fisher1);
    public DContent midquest2D2 = new("Not sure...", Speaker.Tree);
    public DContent midquest2D3 = new("Well, try looking in the jungle, I heard there was one around there.", Speaker.Fisher1);

    public DContent complete2D1 = new("Okay, here's the antique hat.", Speaker.Tree);
    public DContent complete2D2 = new("Aha! Fabulous! Thank you so much!", Speaker.Fisher1);
    public DContent complete2D3 = new("Will you take me to the island now?", Speaker.Tree);
    public DContent complete2D4 = new("Well, not quite. You see, our sail got torn the other night.", Speaker.Fisher1);
    public DContent complete2D5 = new("If you bring me some sticky goo, I can patch it up.", Speaker.Fisher1);
    public DContent complete2D6 = new("Then we can take you to the island.", Speaker.Fisher1);
    public DContent complete2D7 = new("Accept this quest?", Speaker.Tree);

    public DContent deny3D1 = new("I can't sorry.", Speaker.Tree);
    public DContent deny3D2 = new("Come back when you can.", Speaker.Fisher1);

    public DContent accept3D1 = new("Fine, I'll be back as soon as I can.", Speaker.Tree);
    public DContent accept3D2 = new("Great! See you soon!", Speaker.Fisher1);

    public DContent midquest3D1 = new("Do you have the goo?", Speaker.Fisher1);
    public DContent midquest3D2 = new("No, it's hard to find...", Speaker.Tree);
    public DContent midquest3D3 = new("Check in old, dark tree stumps, they love to grow in there...", Speaker.Fisher1);

    public DContent complete3D1 = new("Here is the goo.", Speaker.Tree);
    public DContent complete3D2 = new("Perfect! Now we can make trips to the island!", Speaker.Fisher1);

    public DContent goIslandD1 = new("Are you ready to go to the island?", Speaker.Fisher1);
    public DContent goIslandD2 = new("Ready to go?", Speaker.Tree);

    public DContent goMainlandD1 = new("Ready to head back to Formagetus?", Speaker.Fisher1);
    public DContent goMainlandD2 = new("Ready to go?", Speaker.Tree);

    public DContent ready = new("Yup, let's go!", Speaker.Tree);
    public DContent notReady = new("Nope, not yet.", Speaker.Tree);
    public DContent midSail = new("Woohoo! I love sailing!", Speaker.Fisher1);
    #endregion

    /// <summary>
    /// Each case passes the case to run next. Prompts with buttons pass -99, which has no case, so
    /// interacting again does nothing here until a button callback sets the next case. The checks
    /// after the switch run on every interaction, whether a case matched or not.
    /// </summary>
    protected override void OnInteract()
    {
        base.OnInteract();
        switch (D)
        {
            case 0:
                ChangeDialogue(1, talk1D1);
                break;

            case 1:
                ChangeDialogue(-99, talk1D2, new DialogueDisplay.ButtonGroup(OnAskForRideButtons, "Yes", "No"));
                break;

            case -2:
                ChangeDialogue(-3, deny1D2);
                break;

            case -3:
                // Declining either the ride (-2) or the hat quest (-6) ends here and restarts from
                // case 0.
                EnableBar(0, false);
                break;

            case 2:
                ChangeDialogue(3, accept1D2);
                break;

            case 3:
                ChangeDialogue(4, accept1D3);
                break;

            case 4:
                ChangeDialogue(5, accept1D4);
                break;

            case 5:
                ChangeDialogue(-99, accept1D5, new DialogueDisplay.ButtonGroup(OnQuest1Buttons, "Yes", "No"));
                break;

            case -6:
                ChangeDialogue(-3, deny2D2);
                break;

            case 6:
                ChangeDialogue(7, accept2D2);
                break;

            case 7:
                // Parks at 10, so the next visit checks the hat quest.
                EnableBar(10, false);
                break;

            case 10:
                // When complete: clear the quest, show the hat on the second fisher, take 1
                // Fishers_Hat and continue at 13. Otherwise three reminder lines lead to 7, which
                // parks back at 10.
                if (ActiveQuest.IsComplete)
                {
                    EndQuest();
                    fisher2.SetBool("HasHat", true);
                    ChangeDialogue(13, complete2D1);
                    ChangeItems((int)ItemID.Fishers_Hat, 1, Actions.Take);
                    break;
                }
                ChangeDialogue(11, midquest2D1);
                break;

            case 11:
                ChangeDialogue(12, midquest2D2);
                break;

            case 12:
                ChangeDialogue(7, midquest2D3);
                break;

            case 13:
                ChangeDialogue(14, complete2D2);
                break;

            case 14:
                ChangeDialogue(15, complete2D3);
                break;

            case 15:
                ChangeDialogue(16, complete2D4);
                break;

            case 16:
                ChangeDialogue(17, complete2D5);
                break;

            case 17:
                ChangeDialogue(18, complete2D6);
                break;

            case 18:
                ChangeDialogue(-99, complete2D7, new DialogueDisplay.ButtonGroup(OnQuest2Buttons, "Yes", "No"));
                break;

            case -20:
                ChangeDialogue(-21, deny3D2);
                break;

            case -21:
                // Declining the goo quest returns to 14, so the island question replays before the
                // offer comes again.
                EnableBar(14, false);
                break;

            case 20:
                ChangeDialogue(21, accept3D2);
                break;

            case 21:
                EnableBar(30, false);
                break;

            case 30:
                // Completion swaps the mast objects, takes 6 Sticky_Goo and continues at 33.
                // Otherwise reminders lead to 21, which parks back at 30.
                if (ActiveQuest.IsComplete)
                {
                    EndQuest();
                    repairedMast.SetActive(true);
                    brokenMast.SetActive(false);
                    ChangeDialogue(33, complete3D1);
                    ChangeItems((int)ItemID.Sticky_Goo, 6, Actions.Take);
                    break;
                }
                ChangeDialogue(31, midquest3D1);
                break;

            case 31:
                ChangeDialogue(32, midquest3D2);
                break;

            case 32:
                ChangeDialogue(21, midquest3D3);
                break;

            case 33:
                ChangeDialogue(34, complete3D2);
                break;

            case 34:
                // Parks at 100, the island-trip prompt used from here on.
                EnableBar(100, false);
                break;

            case 100:
                ChangeDialogue(101, goIslandD1);
                break;

            case 101:
                ChangeDialogue(-99, goIslandD2, new DialogueDisplay.ButtonGroup(OnToIslandButtons, "Yes", "No"));
                break;

            case 110:
                ChangeDialogue(111, goMainlandD1);
                break;

            case 111:
                ChangeDialogue(-99, goMainlandD2, new DialogueDisplay.ButtonGroup(OnToMainlandButtons, "Yes", "No"));
                break;

            case 120:
                // Both trip buttons lead here. The boat is allowed and D parks at 150 for the
                // sailing cases.
                boatAllowed = true;
                EnableBar(150, false);
                break;

            case 109:
                // Saying no to the mainland trip parks back at 110.
                EnableBar(110, false);
                break;

            case 150:
                // Cases 150 and 151 alternate while sailing, and AchievementCheck treats either
                // one as sailing.
                ChangeDialogue(151, midSail, true);
                break;

            case 151:
                EnableBar(150, false);
                break;
        }
        
        HatActiveCheck();
        AchievementCheck();
    }

    /// <summary>
    /// Any D of 13 or more lies past the hat hand-in (case 10 moves to 13), so the HasHat bool is
    /// forced on. The negative decline cases stay below 13 and change nothing. Because
    /// LoadDataCheck calls this too, a loaded D shows the hat even when case 10 has not run.
    /// </summary>
    private void HatActiveCheck()
    {
        if (D >= 13 && !fisher2.GetBool("HasHat"))
            fisher2.SetBool("HasHat", true);
    }

    /// <summary>
    /// In case 150 or 151, sets wentSailing. It also sets sailedAtNight when Sun.IsNightTime is
    /// true and the player is within 20 of this fisher. Neither flag is ever cleared here.
    /// </summary>
    private void AchievementCheck()
    {
        if (D is 150 or 151)
        {
            StatsAndAchievements.getInstance.wentSailing = true;
            if (Sun.IsNightTime && CMath.Overlap(transform.position, Player.getInstance.transform.position, 20))
                StatsAndAchievements.getInstance.sailedAtNight = true;
        }
    }
    
    #region Buttons
    /// <summary>
    /// Answers case 1: Yes continues at 2 with the hat request, No goes to -2.
    /// </summary>
    void OnAskForRideButtons(int pressedIndex)
    {
        switch (pressedIndex)
        {
            case 0:
                ChangeDialogue(2, accept1D1);
                break;
            case 1:
                ChangeDialogue(-2, deny1D1);
                break;
        }
    }

    /// <summary>
    /// Yes starts quest 1 (the hat) and continues at 6; No goes to -6.
    /// </summary>
    void OnQuest1Buttons(int pressedButton)
    {
        switch (pressedButton)
        {
            case 0:
                StartQuest(1);
                ChangeDialogue(6, accept2D1);
                break;

            case 1:
                ChangeDialogue(-6, deny2D1);
                break;
        }
    }

    /// <summary>
    /// Yes starts quest 2 (the goo) and continues at 20; No goes to -20.
    /// </summary>
    void OnQuest2Buttons(int pressedButtons)
    {
        switch (pressedButtons)
        {
            case 0:
                StartQuest(2);
                ChangeDialogue(20, accept3D1);
                break;

            case 1:
                ChangeDialogue(-20, deny3D1);
                break;
        }
    }

    /// <summary>
    /// Yes sets the island direction and goes to 120. No returns to 34, which parks back at 100.
    /// </summary>
    void OnToIslandButtons(int pressedIndex)
    {
        switch (pressedIndex)
        {
            case 0:
                toIsland = true;
                toMainland = false;
                ChangeDialogue(120, ready);
                break;
            case 1:
                ChangeDialogue(34, notReady);
                break;
        }
    }

    /// <summary>
    /// Mirror of OnToIslandButtons for the return trip. No goes to 109, which parks back at 110.
    /// </summary>
    void OnToMainlandButtons(int pressedIndex)
    {
        switch (pressedIndex)
        {
            case 0:
                toMainland = true;
                toIsland = false;
                ChangeDialogue(120, ready);
                break;
            case 1:
                ChangeDialogue(109, notReady);
                break;
        }
    }
    #endregion

    public void StartQuest(int q)
    {
        quest = q;
    }

    /// <summary>
    /// Clears quest to 0 after a hand-in.
    /// </summary>
    public void EndQuest()
    {
        quest = 0;
    }

    /// <summary>
    /// Parks D at 150. The AtPlayer setter calls this when it turns false mid-sail.
    /// </summary>
    public void NoMidsail()
    {
        EnableBar(150, false);
    }

    /// <summary>
    /// Starts a mainland-bound trip without any dialogue calls: it allows the boat, sets the
    /// direction and writes 150 into d.
    /// </summary>
    public void GoToMainLand()
    {
        boatAllowed = true;
        toMainland = true;
        toIsland = false;
        d = 150;
    }
}
