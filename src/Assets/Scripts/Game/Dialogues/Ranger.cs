/*
 * Runs the Ranger's conversations as a numbered chain of cases: each interaction switches on D,
 * shows one line through ChangeDialogue and passes the label of the case that follows it. Positive
 * labels cover the introductory talk and the end of a paid bail. Negative labels cover the
 * caught-hobo exchange and its refusal branches. At case -15 a Yes/NO! button group hands control
 * to OnPayBailButtons, which checks Cash and picks the 20, -20 or -30 branch. Busy blocks
 * interaction through IsInteractable.
 */
using UnityEngine;

public class Ranger : Dialogue
{
    #region Fields
    /// <summary>
    /// Set in Awake, so with several Rangers in play only the last one to wake is kept here.
    /// </summary>
    public static Ranger instance;

    #region Variables
    #region Public Variables
    public SwitchScene outsideDoor;
    public SwitchScene insideDoor;

    /// <summary>
    /// Cleared in Awake and set by Busy; while true, IsInteractable reports false whatever the base
    /// class allows.
    /// </summary>
    public bool busy;
    #endregion
    #endregion

    #region Protected Variables
    protected override bool IsInteractable => base.IsInteractable && !busy;
    #endregion

    #region Dialogue Content
    public DContent talk0D1 = new DContent("Hello there! I'm the law around these parts.", Speaker.Ranger);
    public DContent talk0D2 = new DContent("Nice to meat you...", Speaker.Tree);
    public DContent talk0D3 = new DContent("Get it? Meat?", Speaker.Tree);
    public DContent talk0D4 = new DContent("No, keep yourself out of trouble now...", Speaker.Ranger);

    public DContent caughtHoboD1 = new DContent("I caught some little bugger trying to steal from the village.", Speaker.Ranger);
    public DContent caughtHoboD2 = new DContent("Uh, it looked like he was stealing from you...", Speaker.Tree);
    public DContent caughtHoboD3 = new DContent("You must need glasses! He was stealing from the village!", Speaker.Ranger);
    public DContent caughtHoboD4 = new DContent("Well, can you let him out? I think he learned his lesson.", Speaker.Tree);
    public DContent caughtHoboD5 = new DContent("His bail will cost 5 gold coins, are you willing to pay it?", Speaker.Ranger);
    public DContent caughtHoboD6 = new DContent("Bail hobo out?", Speaker.Tree);

    public DContent dontPayD1 = new DContent("Nah, he can stay in there for awhile...", Speaker.Tree);
    public DContent dontPayD2 = new DContent("My thought exactly!", Speaker.Ranger);

    public DContent payNoCashD1 = new DContent("Sure, oh, wait... I'm out of cash...", Speaker.Tree);
    public DContent payNoCashD2 = new DContent("Then he stays in jail.", Speaker.Ranger);
    public DContent payD1 = new DContent("Absolutely, here.", Speaker.Tree);
    public DContent payD2 = new DContent("Okay, he's free to go.", Speaker.Ranger);
    #endregion
    #endregion

    #region Methods
    #region Unity Functions
    protected override void Awake()
    {
        base.Awake();
        instance = this;

        busy = false;
    }
    #endregion

    #region Private Base Functions
    protected override void OnInteract()
    {
        base.OnInteract();

        // Each ChangeDialogue call pairs a line with the number of another case label below, so
        // the labels must stay in step with those numbers.
        switch (D)
        {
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
                // Closes the introductory talk by handing EnableBar 0, the label of the opening
                // case.
                EnableBar(0, false);
                break;
            #region Catch Hobo
            case -10:
                ChangeDialogue(-11, caughtHoboD1);
                break;
            case -11:
                ChangeDialogue(-12, caughtHoboD2);
                break;
            case -12:
                ChangeDialogue(-13, caughtHoboD3);
                break;
            case -13:
                ChangeDialogue(-14, caughtHoboD4);
                break;
            case -14:
                ChangeDialogue(-15, caughtHoboD5);
                break;
            case -15:
                // OnPayBailButtons treats index 0, the first label "Yes", as paying. No case
                // handles -16, so the chain goes on only through the button callback.
                DialogueDisplay.ButtonGroup yesNo = new DialogueDisplay.ButtonGroup(OnPayBailButtons, new string[] { "Yes", "NO!"});
                ChangeDialogue(-16, caughtHoboD6, yesNo);
                break;
            // Both refusal paths, -30 after declining and -20 after lacking cash, end at -31,
            // which hands EnableBar -10, the label that starts the caught-hobo chain.
            case -30:
                ChangeDialogue(-31, dontPayD2);
                break;
            case -31:
                EnableBar(-10, false);
                break;
            case -20:
                ChangeDialogue(-31, payNoCashD2);
                break;
            case 20:
                ChangeDialogue(21, payD2);
                break;
            case 21:
                // LeaveJail runs only after the closing line of case 20 has been shown, and
                // EnableBar then gets 0, the opening case's label.
                HoboController.instance.LeaveJail();
                EnableBar(0, false);
                break;
            #endregion
        }
    }
    #endregion

    /// <summary>
    /// Exactly 5 is enough: with Cash 7 or 5 the stat is flagged, the next case is 20 and money
    /// changes by -5; with Cash 4 it goes to -20; any index other than 0 goes to -30.
    /// </summary>
    private void OnPayBailButtons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            if (Cash >= 5)
            {
                StatsAndAchievements.getInstance.bailedTheHobo = true;
                ChangeDialogue(20, payD1);
                ChangeMoney(-5);
            }
            else
                ChangeDialogue(-20, payNoCashD1);
        }
        else
            ChangeDialogue(-30, dontPayD1);
    }
    #endregion

    #region Public Event Functions
    /// <summary>
    /// Takes an int converted with ToBool. EnableBar(-10, false) then runs in every case except
    /// when d is -10 and atPlayer is false.
    /// </summary>
    public void Busy(int b)
    {
        busy = b.ToBool();
        if (d != -10 || atPlayer)
            EnableBar(-10, false);
    }

    /// <summary>
    /// Parameterless forwards to the two SwitchScene doors assigned in the Inspector.
    /// </summary>
    public void OutsideDoor() => outsideDoor.OpenDoor();
    public void InsideDoor() => insideDoor.OpenDoor();
    #endregion
}
