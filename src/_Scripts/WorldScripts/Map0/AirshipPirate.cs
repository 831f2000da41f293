/*
 * Runs a pirate's conversation on the airship as a step machine on D, where each interaction moves
 * the step on once and three buttons branch into a fight, a payment or a departure. Each time the
 * component is enabled it restarts at the first line and, one second later, switches off the
 * pirate's and the engine's MobCheck components; only the fight branch turns them back on. Steps
 * that show buttons leave D where it is and let the button callbacks pick the next step, and the
 * empty cases after them make further interactions do nothing while the choice is open. The fight
 * and payment branches pause on steps that only go on once Mclean or the player is in place,
 * closing the bar and checking again on each talk.
 */
using VelsaVel.EasyInventory;
using UnityEngine;

public class AirshipPirate : QuestDialogue
{
    /// <summary>
    /// Assigned in both Awake and OnEnable, so it holds whichever pirate was awakened or enabled
    /// last.
    /// </summary>
    public static AirshipPirate instance;
    public string firstTalkD1 = "";
    public string firstTalkD2 = "";
    public string firstTalkD3 = "";
    public string firstTalkD4 = "";
    public string firstTalkD5 = "";
    public string firstTalkD6 = "";
    public string firstTalkD7 = "";
    public string fightD1 = "";
    public string fightD2 = "";
    public string fightD3 = "";
    public string fightD4 = "";
    public string fightD5 = "";
    public string fightMidquest = "";
    public string fightComplete = "";
    public string leaveD1 = "";
    public string leaveD2 = "";
    public string leaveD3 = "";
    public string leaveD4 = "";
    public string leaveD5 = "";
    public string leaveD6 = "";
    public string leaveMidquest = "";
    public string payD1 = "";
    public string payD2 = "";
    public string payD3 = "";
    public string payD1NoMoney = "";
    public string payD2NoMoney = "";
    public string payD1Money = "";
    public string payD2Money = "";
    public string payD3Money = "";
    public string forgetItD1 = "";
    public string payMidquest = "";
    public string payComplete1 = "";
    public string payComplete2 = "";
    public GameObject plank;
    public PirateController pirateController;
    public PirateHealth pirateHealth;
    /// <summary>
    /// Switched off one second after each enable and switched back on only when the fight starts at
    /// step 14.
    /// </summary>
    public MobCheck pirateAttackable;
    public MobCheck engineAttackable;
    protected override void Awake()
	{
        base.Awake();
        instance = this;
    }
    /// <summary>
    /// Re-enabling the component, including after the leave branch disables it at step 25, restarts
    /// the talk from the first line. Invoke finds DisableAttackable by name, so renaming that
    /// method also means changing this string.
    /// </summary>
    private void OnEnable()
	{
        instance = this;
        Invoke("DisableAttackable", 1f);
        SetStart();
    }
    /// <summary>
    /// Shows the opening pirate line and sets D to 2, so the next interaction continues with
    /// Mclean's reply; the switch has no case 1.
    /// </summary>
    public void SetStart()
	{
        ChangeDialogue(firstTalkD1, Speaker.Pirate);
        D = 2;
    }
    void DisableAttackable()
    {
        pirateAttackable.enabled = false;
        engineAttackable.enabled = false; 
    }
    /// <summary>
    /// Each interaction shows at most one line and moves D on. The ChangeDialogue overloads with a
    /// leading number carry the next step themselves, which is why those cases assign no D.
    /// </summary>
    protected override void OnInteract()
	{
        base.OnInteract();
        switch (D)
        {
            case 0:
                break;
            case 2:
                ChangeDialogue(firstTalkD2, Speaker.Mclean);
                D = 3;
                break;
            case 3:
                ChangeDialogue(firstTalkD3, Speaker.Pirate);
                D = 4;
                break;
            case 4:
                ChangeDialogue(firstTalkD4, Speaker.Mclean);
                D = 5;
                break;
            case 5:
                ChangeDialogue(firstTalkD5, Speaker.Pirate);
                D = 6;
                break;
            case 6:
                ChangeDialogue(firstTalkD6, Speaker.Mclean);
                D = 7;
                break;
            case 7:
                // Opens the Fight/Pay/Leave choice and parks at step 8; the index passed to
                // OnFirstOptionButtons follows this label order.
                ChangeDialogue(8, firstTalkD7, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnFirstOptionButtons, "Fight!", "Pay", "Leave"));
                break;
            // Steps 8 and 9 ignore interaction while the choice is on screen.
            case 8:
            case 9:
                break;
            case 10:
                ChangeDialogue(fightD2, Speaker.Tree);
                D = 11;
                break;
            case 11:
                ChangeDialogue(fightD3, Speaker.Pirate);
                D = 12;
                break;
            case 12:
                ChangeDialogue(fightD4, Speaker.Pirate);
                D = 13;
                break;
            case 13:
                ChangeDialogue(fightD5, Speaker.Pirate);
                D = 14;
                break;
            case 14:
                // Starts the fight. The pirate is parented to the airship and keeps its world
                // position, then becomes attackable with its health bar and boss music on, the
                // plank appears, and two seconds later ChasePlayer makes it follow the player.
                transform.SetParent(Airship.instance.transform, true);
                pirateHealth.active = true;
                engineAttackable.enabled = true;
                pirateAttackable.enabled = true;
                Airship.instance.BossMusic(true);
                pirateHealth.OpenBar();
                pirateHealth.mad = true;
                Mclean.instance?.OnPirateFightStart();
                quest = 1;
                plank.SetActive(true);
                Invoke("ChasePlayer", 2f);
                EnableBar(false);
                D = 15;
                break;
            case 15:
            case 16:
                break;
            // Nothing happens here until Mclean.instance.atPlayer is true, and then the
            // fight-complete line plays. Step 18 closes the bar and drops back to 17, so each
            // later talk shows the line again.
            case 17:
                if (Mclean.instance.atPlayer)
				{
                    EnableBar(true);
                    ChangeDialogue(fightComplete, Speaker.Mclean);
                    D = 18;
                }
                break;
            case 18:
                EnableBar(false);
                D = 17;
                break;
            case 19:
                break;
            case 20:
                ChangeDialogue(leaveD2, Speaker.Mclean);
                D = 21;
                break;
            case 21:
                ChangeDialogue(leaveD3, Speaker.Tree);
                D = 22;
                break;
            case 22:
                ChangeDialogue(leaveD4, Speaker.Mclean);
                D = 23;
                break;
            case 23:
                ChangeDialogue(leaveD5, Speaker.Tree);
                D = 24;
                break;
            case 24:
                ChangeDialogue(leaveD6, Speaker.Mclean);
                D = 25;
                break;
            // The LeaveSky coroutine is started on the Airship object, so it runs with that object
            // rather than with this component, which is disabled a few lines below.
            case 25:
                Airship.instance.StartCoroutine(Airship.instance.LeaveSky());
                EnableBar(false);
                D = 26;
                Mclean.instance.d = -150;
                enabled = false;
                break;
            case 26:
            case 27:
            case 28:
            case 29:
                break;
            case 30:
                ChangeDialogue(payD2, Speaker.Mclean);
                D = 31;
                break;
            case 31:
                // Opens the pay-the-rest choice and parks at 32; OnPayOptionButtons then picks 33,
                // 40 or 7.
                ChangeDialogue(32, payD3, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnPayOptionButtons, "Pay the rest", "Forget it"));
                break;
            case 32:
                break;
            // Goes straight on to 35, so this path never stops at 34.
            case 33:
                ChangeDialogue(payD2Money, Speaker.Mclean);
                D = 35;
                break;
            case 34:
                break;
            case 35:
                // The pay branch adds 50 here and takes 200 at step 37. With exactly 150 at the
                // button check and no other change to the cash, 150 + 50 = 200, then 200 - 200 =
                // 0.
                Dialogue.ChangeMoney(50);
                ChangeDialogue(payD3Money, Speaker.Mclean);
                D = 36;
                break;
            case 36:
                EnableBar(false);
                D = 37;
                break;
            // If this object's atPlayer is set, the 200 is taken and the closing lines run.
            // Otherwise, if Mclean is at the player, a reminder plays and step 38 closes the bar
            // and returns to 37 so the next talk checks again.
            case 37:
                if (atPlayer)
                {
                    Dialogue.ChangeMoney(-200);
                    EnableBar(true);
                    ChangeDialogue(payComplete1, Speaker.Tree);
                    D = 50;
                }
                else if (Mclean.instance.atPlayer)
                {
                    EnableBar(true);
                    ChangeDialogue(payMidquest, Speaker.Mclean);
                    D = 38;
                }
                break;
            case 38:
                EnableBar(false);
                D = 37;
                break;
            case 39:
                break;
            // Without enough money, Mclean's reply leads back to step 7, which offers
            // Fight/Pay/Leave again.
            case 40:
                ChangeDialogue(payD2NoMoney, Speaker.Mclean);
                D = 7;
                break;
            case 41:
            case 42:
            case 43:
            case 44:
            case 45:
            case 46:
            case 47:
            case 48:
            case 49:
                break;
            case 50:
                ChangeDialogue(payComplete2, Speaker.Pirate);
                D = 51;
                break;
            // Closes the bar at step 52, which no case handles, so later interactions show
            // nothing.
            case 51:
                EnableBar(false);
                D = 52;
                break;
        }
    }
    private void ChasePlayer()
	{
        pirateController.followPlayer = true;
    }
    /// <summary>
    /// Sends the first choice to its branch start: 0 fights at 10, 1 pays at 30 and 2 leaves at 20,
    /// each after showing that branch's first line.
    /// </summary>
    void OnFirstOptionButtons(int pressedIndex)
    {
        switch (pressedIndex)
        {
            case 0:
                ChangeDialogue(10, fightD1, Speaker.Tree);
                break;
            case 1:
                ChangeDialogue(30, payD1, Speaker.Tree);
                break;
            case 2:
                ChangeDialogue(20, leaveD1, Speaker.Tree);
                break;
        }
    }
    /// <summary>
    /// Paying the rest goes ahead only with at least 150 cash and moves to step 33; 149 or less
    /// takes the no-money path at 40. Forget it returns to step 7 and the first choice.
    /// </summary>
    void OnPayOptionButtons(int pressedIndex)
    {
        switch (pressedIndex)
        {
            case 0:
                if (Dialogue.Cash >= 150)
                {
                    ChangeDialogue(33, payD1Money, Speaker.Tree);
                }
                else
                {
                    ChangeDialogue(40, payD1NoMoney, Speaker.Tree);
				}
                break;
            case 1:
                ChangeDialogue(7, forgetItD1, Speaker.Tree);
                break;
        }
    }
    /// <summary>
    /// Sets the active quest's value to 1, then one second later clears quest through
    /// CompleteQuest, which Invoke finds by name.
    /// </summary>
    public void EndQuest()
	{
        ActiveQuest.SetValue(1);
        Invoke("CompleteQuest", 1f);
    }
    void CompleteQuest()
	{
         quest = 0;
    }
}
