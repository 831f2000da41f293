/*
 * Runs a three-stage frog quest: kill frogs, hand over frog legs, then hand over cooked frog legs,
 * each offered through a yes/no choice, with 30 money paid only at the very end. D is the
 * conversation step, positive on accepted paths and negative on refusals, while ActiveQuestIndex
 * names which of the three quests is tracked, or 0 for none. Frog kills reach the tracked quest
 * through the static OnKilledFrog and the FrogsKilledCount setter, which writes to the quest only
 * while quest 1 is active. After loading, LoadDataCheck rebuilds ActiveQuestIndex from D, because
 * in this class it is otherwise set only by button presses and completion checks.
 */
using UnityEngine;

public class AngryCowboy : QuestDialogue
{
    public static AngryCowboy Instance { get; private set; }
    /// <summary>
    /// While quest 1 is tracked, the setter forwards every new count to the quest and focuses it
    /// only when the count went up and the quest is now complete. The local count is stored
    /// whatever quest is active, and assigning the same value focuses nothing because value &gt;
    /// frogsKilledCount fails.
    /// </summary>
    public int FrogsKilledCount
	{
        get
		{
            return frogsKilledCount;
        }
        set
        {
            if (ActiveQuestIndex == 1)
            {
                ActiveQuest.SetValue(value);

                if (value > frogsKilledCount && ActiveQuest.IsComplete)
                {
                    FocusActiveQuest();
                }
            }

            frogsKilledCount = value;
        }
	}
    int frogsKilledCount = 0;

    /// <summary>
    /// Each line carries its own speaker, so ChangeDialogue here takes only the next step and the
    /// content; the 1, 2 and 3 in the names follow the three quest stages.
    /// </summary>
    public DContent
        talk1D1 = new DContent("Hey, you looking for work?", Speaker.AngryCowboy),
        talk1D2 = new DContent("What kind?", Speaker.Tree),
        talk1D3 = new DContent("Well, I hate frogs. They are so noisy, slimy, and well, loud. ", Speaker.AngryCowboy),
        talk1D4 = new DContent("They're so obnoxious in fact, that sometimes I can hear them from here at night!", Speaker.AngryCowboy),
        talk1D5 = new DContent("Anyway, If you go kill 10 for me, I’ll pay you 30 gold coins. That’s 3 bucks a frog.", Speaker.AngryCowboy),
        talk1D6 = new DContent("Yes, I know, we can all do math.", Speaker.Tree),
        talk1D7 = new DContent("Blah blah... You up for it or not?", Speaker.AngryCowboy),
        talk1D8 = new DContent("Accept this quest?", Speaker.Tree),
		deny1D1 = new DContent("Sorry I don’t murder creatures for pay.", Speaker.Tree),
        deny1D2 = new DContent("Well not yet. Come back tonight when nobody will see us making the deal...", Speaker.AngryCowboy),
        accept1D1 = new DContent("Kill frogs? Sounds easy enough.", Speaker.Tree),
        accept1D2 = new DContent("The sooner they die the better.", Speaker.AngryCowboy),
        midquest1D1 = new DContent("Well? Go kill em.", Speaker.AngryCowboy),
        complete1D1 = new DContent("Done, that wasn’t so hard.", Speaker.Tree),
        complete1D2 = new DContent("Okay, give me the frog legs as proof.", Speaker.AngryCowboy),
        complete1D3 = new DContent("Wait, that wasn’t part of the deal!", Speaker.Tree),
        complete1D4 = new DContent("Well it is now. That is, if you want to get paid.", Speaker.AngryCowboy),
        complete1D5 = new DContent("Now hurry and bring me the frog legs.", Speaker.AngryCowboy),
        complete1D6 = new DContent("Accept this quest?", Speaker.Tree),

        deny2D1 = new DContent("You scammer! I killed the frogs like you asked.", Speaker.Tree),
        deny2D2 = new DContent("Well I don’t believe it. Now scat...", Speaker.AngryCowboy),
        accept2D1 = new DContent("Fine. I guess that makes sense.", Speaker.Tree),
        accept2D2 = new DContent("Of course it does. You expected me to just take your word for it?", Speaker.AngryCowboy),
        accept2D3 = new DContent("Now bring me those legs.", Speaker.AngryCowboy),
        midquest2D1 = new DContent("Well? Go get those frog legs.", Speaker.AngryCowboy),
        complete2D1 = new DContent("Here you go 10 frog legs.", Speaker.Tree),
        complete2D2 = new DContent("Uhhh. These aren’t cooked...", Speaker.AngryCowboy),
        complete2D3 = new DContent("So? That wasn’t part of the deal!", Speaker.Tree),
        complete2D4 = new DContent("Well it is now. If you want to be paid that is.", Speaker.AngryCowboy),
        complete2D5 = new DContent("Now hurry and cook those frog legs.", Speaker.AngryCowboy),
        complete2D6 = new DContent("Accept this quest?", Speaker.Tree),

        deny3D1 = new DContent("I’ve had it. I’m done.", Speaker.Tree),
        deny3D2 = new DContent("Fine, come back when you change your mind.", Speaker.AngryCowboy),
        deny3D3 = new DContent("Are you saying I’m going to change my mind?", Speaker.Tree),
        deny3D4 = new DContent("Well, what else are you going to do with frog legs? ", Speaker.AngryCowboy),
        accept3D1 = new DContent("This better be the last of your shenanigans.", Speaker.Tree),
        accept3D2 = new DContent("Yeah, yeah, just hurry up already.", Speaker.AngryCowboy),
        midquest3D1 = new DContent("Well? Hurry up.", Speaker.AngryCowboy),
        complete3D1 = new DContent("Here you go. 10 cooked frog legs.", Speaker.Tree),
        complete3D2 = new DContent("Awesome thanks! Here is your pay.", Speaker.AngryCowboy),


        doneD1 = new DContent("Thanks again for the frog legs!", Speaker.AngryCowboy);

    protected override void Awake()
	{
        base.Awake();
        Instance = this;
    }
    /// <summary>
    /// Counts a kill only once D has reached 10, the step set on accepting the first quest, so
    /// earlier steps and every negative refusal step ignore kills. Later steps, including 50, still
    /// count.
    /// </summary>
    public static void OnKilledFrog()
	{
        if (Instance != null && Instance.D >= 10)
		{
            Instance.FrogsKilledCount++;
		}
	}
    /// <summary>
    /// Maps saved steps back to the tracked quest: 10 to 12 are quest 1, 20 to 23 quest 2 and 30 to
    /// 32 quest 3. Steps outside these ranges leave the index untouched here.
    /// </summary>
    protected override void LoadDataCheck()
    {
        base.LoadDataCheck();

        if (D.EqualsAny(10, 11, 12))
        {
            ActiveQuestIndex = 1;
        }

        if (D.EqualsAny(20, 21, 22) || D == 23)
        {
            ActiveQuestIndex = 2;
        }

        if (D.EqualsAny(30, 31, 32))
        {
            ActiveQuestIndex = 3;
        }
    }
    /// <summary>
    /// Each branch handles one step, and the leading number given to ChangeDialogue or EnableBar is
    /// the step the next interaction runs. So the introduction reads 0 through 7, and then a yes/no
    /// parks at 8, where the buttons pick the next step.
    /// </summary>
    protected override void OnInteract()
    {
        base.OnInteract();

        // First dialogue options

        

        if (D == 0)
        {
            ChangeDialogue(1, talk1D1);
        }
        else if (D == 1)
        {
            ChangeDialogue(2, talk1D2);
        }
        else if (D == 2)
        {
            ChangeDialogue(3, talk1D3);
        }
        else if (D == 3)
        {
            ChangeDialogue(4, talk1D4);
        }
        else if (D == 4)
        {
            ChangeDialogue(5, talk1D5);
        }
        else if (D == 5)
        {
            ChangeDialogue(6, talk1D6);
        }
        else if (D == 6)
        {
            ChangeDialogue(7, talk1D7);
        }
        else if (D == 7)
        {
            // OnQuest1Buttons moves to 10 on yes or -10 on no. Step 8 has no branch, so talking
            // while the choice is open does nothing.
            ChangeDialogueYesNoButtons(8, talk1D8, OnQuest1Buttons);
        }
        else if (D == -10)
        {
            ChangeDialogue(-11, deny1D2);
        }
        else if (D == -11)
        {
            // Refusing quest 1 closes the bar at step 0, so the whole introduction from talk1D1
            // plays again next time.
            EnableBar(0, false);
        }
        else if (D == 10)
        {
            ChangeDialogue(11, accept1D2);
        }
        else if (D == 11)
        {
            EnableBar(12, false);
        }
        else if (D == 12)
        {
            // When quest 1 is complete, tracking is cleared and the completion lines start at 13.
            // Otherwise the reminder leads to 11, which closes the bar and returns to 12 for the
            // next check; quests 2 and 3 repeat this loop at 22/23 and 31/32.
            if (ActiveQuest.IsComplete)
            {
                ActiveQuestIndex = 0;
                ChangeDialogue(13, complete1D1);
            }
            else
            {
                ChangeDialogue(11, midquest1D1);
            }
        }
        else if (D == 13)
        {
            ChangeDialogue(14, complete1D2);
        }
        else if (D == 14)
        {
            ChangeDialogue(15, complete1D3);
        }
        else if (D == 15)
        {
            ChangeDialogue(16, complete1D4);
        }
        else if (D == 16)
        {
            ChangeDialogue(17, complete1D5);
        }
        else if (D == 17)
        {
            ChangeDialogueYesNoButtons(18, complete1D6, OnQuest2Buttons);
        }
        else if (D == -20)
        {
            ChangeDialogue(-21, deny2D2);
        }
        else if (D == -21)
        {
            // Refusing quest 2 resumes at 13, replaying the frog-legs demand from complete1D2 up
            // to the same yes/no at 17.
            EnableBar(13, false);
        }
        else if (D == 20)
        {
            ChangeDialogue(21, accept2D2);
        }
        else if (D == 21)
        {
            ChangeDialogue(22, accept2D3);
        }
        else if (D == 22)
        {
            EnableBar(23, false);
        }
        else if (D == 23)
        {
            if (ActiveQuest.IsComplete)
            {
                ActiveQuestIndex = 0;
                ChangeDialogue(24, complete2D1);
            }
            else
            {
                ChangeDialogue(22, midquest2D1);
            }
        }
        else if (D == 24)
        {
            ChangeDialogue(25, complete2D2);
        }
        else if (D == 25)
        {
            ChangeDialogue(26, complete2D3);
        }
        else if (D == 26)
        {
            ChangeDialogue(27, complete2D4);
        }
        else if (D == 27)
        {
            ChangeDialogue(28, complete2D5);
        }
        else if (D == 28)
        {
            ChangeDialogueYesNoButtons(29, complete2D6, OnQuest3Buttons);
        }
        else if (D == -30)
        {
            ChangeDialogue(-31, deny3D2);
        }
        else if (D == -31)
        {
            ChangeDialogue(-32, deny3D3);
        }
        else if (D == -32)
        {
            ChangeDialogue(-33, deny3D4);
        }
        else if (D == -33)
        {
            // Refusing quest 3 resumes at 27, the cook-the-legs line just before the yes/no at 28.
            EnableBar(27, false);
        }
        else if (D == 30)
        {
            ChangeDialogue(31, accept3D2);
        }
        else if (D == 31)
        {
            EnableBar(32, false);
        }
        else if (D == 32)
        {
            if (ActiveQuest.IsComplete)
            {
                ActiveQuestIndex = 0;
                ChangeDialogue(33, complete3D1);
                // Ten of item 228 are removed in the completion step itself, one interaction
                // before the 30 money is paid at step 33.
                ChangeItems(228, -10);
            }
            else
            {
                ChangeDialogue(31, midquest3D1);
            }
        }
        else if (D == 33)
        {
            ChangeDialogue(34, complete3D2);
            Dialogue.ChangeMoney(30);
        }
        else if (D == 34)
        {
            // Parks at 50, which shows doneD1 and sets 34 again, so every later talk is the
            // thank-you followed by a close.
            EnableBar(50, false);
        }
        else if (D == 50)
        {
            ChangeDialogue(34, doneD1);
        }
    }
    void OnQuest1Buttons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            ActiveQuestIndex = 1;
            // Self-assignment runs the setter now that ActiveQuestIndex is 1, pushing any kills
            // already counted into the quest's value; it cannot focus the quest because the value
            // did not rise.
            FrogsKilledCount = FrogsKilledCount;
            ChangeDialogue(10, accept1D1);
        }
        else
        {
            ChangeDialogue(-10, deny1D1);
        }
    }
    /// <summary>
    /// Quests 2 and 3 follow the same pattern: yes sets the quest index and enters 20 or 30, no
    /// enters the refusal path at -20 or -30.
    /// </summary>
    void OnQuest2Buttons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            ActiveQuestIndex = 2;
            ChangeDialogue(20, accept2D1);
        }
        else
        {
            ChangeDialogue(-20, deny2D1);
        }
    }
    void OnQuest3Buttons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            ActiveQuestIndex = 3;
            ChangeDialogue(30, accept3D1);
        }
        else
        {
            ChangeDialogue(-30, deny3D1);
        }
    }
}
