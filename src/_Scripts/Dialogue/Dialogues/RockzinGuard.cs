/*
 * Runs the conversation with the village gate guard as a numbered state machine: each OnInteract
 * call switches on the current step d, shows one line through ChangeDialogue and passes the number
 * of the step that should follow. At step 12 a three-button choice hands control to
 * OnFirstOptionsButtons, which branches into the pay, fight or leave paths. While
 * Lumberjack.AreAllQuestsComplete is true, a separate counter d2 drives a short alternative
 * exchange instead. Update resizes the interaction trigger by that same flag, and Awake gathers
 * the attack-capable Rockzins that the fight path later strengthens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RockzinGuard : Dialogue
{
    #region DIALOGUES
    public DContent talk0D1 = new DContent("Hi there.", Speaker.Tree);
    public DContent talk0D2 = new DContent("What do you want?", Speaker.RokzinGuard);
    public DContent talk0D3 = new DContent("Well, it looks pretty cozy past those bars-", Speaker.Tree);
    public DContent talk0D4 = new DContent("You cannot pass!", Speaker.RokzinGuard);
    public DContent talk0D5 = new DContent("We don't let just anyone into our village!", Speaker.RokzinGuard);
    public DContent talk0D6 = new DContent("Well, surely there's some way I can get in...", Speaker.Tree);
    public DContent talk0D7 = new DContent("No, there is no way!", Speaker.RokzinGuard);
    public DContent talk0D8 = new DContent("Well, maybe one way.", Speaker.RokzinGuard);
    public DContent talk0D9 = new DContent("What?", Speaker.Tree);
    public DContent talk0D10 = new DContent("Ancient tradition allows any visitor to enter by paying a toll.", Speaker.RokzinGuard);
    public DContent talk0D11 = new DContent("How much toll?", Speaker.Tree);
    public DContent talk0D12 = new DContent("150 Gold Coins.", Speaker.RokzinGuard);
    public DContent talk0D13 = new DContent("I'll...", Speaker.Tree);

    //notEnough
    public DContent payNotEnoughD1 = new DContent("Um, ah, here.", Speaker.Tree);
    public DContent payNotEnoughD2 = new DContent("You don't have enough! Book it!", Speaker.RokzinGuard);

    public DContent payD1 = new DContent("Okay, that's a lot, but I can handle it. Here.", Speaker.Tree);
    public DContent payD2 = new DContent("Very good! You may pass.", Speaker.RokzinGuard);

    public DContent fightD1 = new DContent("Pffft! Ancient tradition!? Hahahahaha!", Speaker.Tree);
    public DContent fightD2 = new DContent("You mock us!?", Speaker.RokzinGuard);
    public DContent fightD3 = new DContent("You will die!", Speaker.RokzinGuard);

    public DContent leaveD1 = new DContent("You know what, forget it!", Speaker.Tree);
    public DContent leaveD2 = new DContent("You're charging way too much! I'm out of here!", Speaker.Tree);
    public DContent leaveD3 = new DContent("Okay, your choice.", Speaker.RokzinGuard);

    public DContent done = new DContent("Enjoy the village!", Speaker.RokzinGuard);

    //Failed Quest
    int d2 = 0;
    public DContent failedD1 = new DContent("Hey, why's the gate closed!?", Speaker.Tree);
    public DContent failedD2 = new DContent("Because you failed to defeat the Florps!", Speaker.RokzinGuard);
    public DContent failedD3 = new DContent("Book it, muckworm!", Speaker.RokzinGuard);
    #endregion


    #region Florp Quest
    /// <summary>
    /// Static handle set in Awake; if more than one guard exists, it holds whichever awoke last.
    /// </summary>
    public static RockzinGuard instance;
    /// <summary>
    /// Filled once in Awake and only read by UpgradeRokzins.
    /// </summary>
    private List<Rockzin> rokzins = new List<Rockzin>();
    public GameObject[] rokzinParents;
    #endregion

    BoxCollider2D dialogueZone;

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        dialogueZone = GetComponent<BoxCollider2D>();
        // Null parent slots and null children are skipped, and only Rockzins whose canAttack is
        // true at Awake time are kept.
        foreach (var rP in rokzinParents)
        {
            if (rP != null)
            {
                Rockzin[] r = rP.GetComponentsInChildren<Rockzin>();

                foreach (var rokzin in r)
                {
                    if (rokzin != null)
                    {
                        if (rokzin.canAttack)
                        {
                            rokzins.Add(rokzin);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scales each kept Rockzin's flee radius by five on every call, so a radius of (2, 3) becomes
    /// (10, 15). canAttack is checked again because it may have changed since Awake.
    /// </summary>
    void UpgradeRokzins()
    {
        foreach (var rokzin in rokzins)
        {
            if (rokzin != null)
            {
                if (rokzin.canAttack)
                {
                    rokzin.randomFleeRadius = new Vector2(rokzin.randomFleeRadius.x * 5, rokzin.randomFleeRadius.y * 5);
                }
            }
        }
    }

    protected override void OnInteract()
    {
        base.OnInteract();
        #region Failed Quest
        // This branch returns before the main switch, so none of the main steps run while the flag
        // is true.
        if (Lumberjack.AreAllQuestsComplete)
        {
            switch (d2)
            {
                case 0:
                    ChangeDialogue(1, failedD1);
                    d2 = 1;
                    break;
                case 1:
                    ChangeDialogue(2, failedD2);
                    d2 = 2;
                    break;
                case 2:
                    ChangeDialogue(3, failedD3);
                    d2 = 3;
                    break;
                // Setting d2 back to 2 makes later interactions alternate between repeating
                // failedD3 and calling EnableBar(0), instead of restarting the exchange.
                case 3:
                    EnableBar(0);
                    d2 = 2;
                    break;
            }
            return;
        }
        #endregion
        // Negative steps belong to the failure, not-enough and fight endings; 100 and 101 belong
        // to leaving. Steps 13 and 14 have no case, so nothing here advances the talk while the
        // buttons are shown.
        switch (d)
        {
            case 100:
                ChangeDialogue(101, leaveD2);
                break;
            case 101:
                // The leave path ends on -16, the same closing step that the not-enough path uses.
                ChangeDialogue(-16, leaveD3);
                break;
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
                ChangeDialogue(9, talk0D9);
                break;
            case 9:
                ChangeDialogue(10, talk0D10);
                break;
            case 10:
                ChangeDialogue(11, talk0D11);
                break;
            case 11:
                ChangeDialogue(12, talk0D12);
                break;
            case 12:
                ChangeDialogue(13, talk0D13, new DialogueDisplay.ButtonGroup(OnFirstOptionsButtons, "Pay", "Fight!", "Leave"));
                break;
            case -15:
                ChangeDialogue(-16, payNotEnoughD2);
                break;
            case -16:
                EnableBar(0);
                break;
            case 15:
                // The mood is set on the static Rockzin.playerState, so it reaches every Rockzin,
                // not just the ones in the list.
                Rockzin.playerState = State.Happy;
                ChangeDialogue(16, payD2);
                break;
            case 16:
                EnableBar(30);
                break;
            case 30:
                // Returns to 16, so later visits alternate between EnableBar(30) and the closing
                // line.
                ChangeDialogue(16, done);
                break;
            case -50:
                ChangeDialogue(-51, fightD2);
                break;
            case -51:
                ChangeDialogue(-52, fightD3);
                break;
            case -52:
                // The Rockzins are strengthened and turned angry together, on the same interaction
                // that closes the fight exchange.
                EnableBar(-100);
                UpgradeRokzins();
                Rockzin.playerState = State.Angry;
                break;
        }
    }
    void Update()
    {
        if (Lumberjack.AreAllQuestsComplete)
        {
            // The size is compared before it is assigned, so the collider is only written when the
            // flag has changed; the wider 8 by 2 zone is used while the flag is true.
            if (dialogueZone.size != new Vector2(8, 2))
            {
                dialogueZone.size = new Vector2(8, 2);
            }
        }
        else
        {
            if (dialogueZone.size != new Vector2(2, 2))
            {
                dialogueZone.size = new Vector2(2, 2);
            }
        }
    }
    /// <summary>
    /// The index follows the button order given at step 12: 0 is Pay, 1 is Fight!, 2 is Leave.
    /// </summary>
    private void OnFirstOptionsButtons(int pressedIndex)
    {
        switch (pressedIndex)
        {
            case 0:
                // The check is inclusive: with 150 the player can pay and is left with 0, while
                // 149 leads to the not-enough exchange at -15. With 200, ChangeMoney(-150) leaves
                // 50.
                if (Cash >= 150)
                {
                    ChangeDialogue(15, payD1);
                    ChangeMoney(-150);
                }
                else ChangeDialogue(-15, payNotEnoughD1);
                break;
            case 1:
                ChangeDialogue(-50, fightD1);
                break;
            case 2:
                ChangeDialogue(100, leaveD1);
                break;
        }
    }
}
