/*
 * Drives five quests and a glue shop from one NPC by switching on D and moving it to the next
 * state on each interaction. Each quest has its own block of case labels (0, 50, 100, 150, 200)
 * with an intro ending in Yes/No buttons, whose Accept/Deny callbacks set Quest and jump to the
 * accept or deny branch. An accepted quest loops on ActiveQuest.IsComplete until done; then
 * CompleteQuest marks its flag and randomQuest picks the next unfinished block. Once all five
 * flags are set, MakeGlue, repeating every second from Awake, counts up and after 120 ticks moves
 * the all-done state 250 to the shop branch at 300.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class ConstructionWorker2 : BasicQuestShop
{
    /// <summary>
    /// Assigned in Awake; holds the instance that woke last.
    /// </summary>
    public static ConstructionWorker2 instance { get; private set; }
    /// <summary>
    /// Set only through CompleteQuest; randomQuest and MakeGlue both read all five, and only when
    /// every one is true does randomQuest return 250 and the glue timer start.
    /// </summary>
    public bool quest1Complete = false, quest2Complete = false, quest3Complete = false, quest4Complete = false, quest5Complete = false;

    // quest 1: 1
    public string firstTalkD1;
    public string firstTalkD2;
    public string firstTalkD3;
    public string firstTalkD4;
    public string firstTalkD5;
    public string firstTalkD6;
    
    // quest 1: 2
    public string firstAcceptD1;
    public string firstAcceptD2;
    public string firstDenyD1;
    public string firstDenyD2;

    // quest 1: 3
    public string firstMidquestD1;

    // quest 1: 4
    public string firstCompleteD1;
    public string firstCompleteD2;
    public string firstCompleteD3;

    // quest 2: 50
    public string secondTalkD1;
    public string secondTalkD2;
    public string secondTalkD3;

    // quest 2: 55
    public string secondAcceptD1;
    public string secondAcceptD2;
    public string secondDenyD1;
    public string secondDenyD2;
    public string secondDenyD3;

    // quest 2: 60
    public string secondMidquestD1;

    // quest 2: 61
    public string secondCompleteD1;
    public string secondCompleteD2;
    public string secondCompleteD3;
    
    // quest 3: 100
    public string thirdTalkD1;
    public string thirdTalkD2;
    public string thirdTalkD3;
    
    // quest 3: 105
    public string thirdAcceptD1;
    public string thirdAcceptD2;
    public string thirdDenyD1;
    public string thirdDenyD2;
    public string thirdDenyD3;
    public string thirdDenyD4;

    // quest 3: 110
    public string thirdMidquestD1;

    // quest 3: 111
    public string thirdCompleteD1;
    public string thirdCompleteD2;
    public string thirdCompleteD3;

    // quest 4: 150
    public string fourthTalkD1;
    public string fourthTalkD2;
    public string fourthTalkD3;

    // quest 4: 155
    public string fourthAcceptD1;
    public string fourthAcceptD2;
    public string fourthAcceptD3;
    public string fourthAcceptD4;
    public string fourthDenyD1;
    public string fourthDenyD2;
    public string fourthDenyD3;

    // quest 4: 160
    public string fourthMidquestD1;
    public string fourthMidquestD2;

    // quest 4: 162
    public string fourthCompleteD1;
    public string fourthCompleteD2;

    // quest 5: 200
    public string fifthTalkD1;
    public string fifthTalkD2;
    public string fifthTalkD3;

    // quest 5: 205
    public string fifthAcceptD1;
    public string fifthAcceptD2;
    public string fifthAcceptD3;
    public string fifthDenyD1;
    public string fifthDenyD2;

    // quest 5: 210
    public string fifthMidquestD1;
    public string fifthMidquestD2;

    // quest 5: 212
    public string fifthCompleteD1;
    public string fifthCompleteD2;
    public string fifthCompleteD3;

    // all quests: 250
    public string allCompleteD1;
    public string allCompleteD2;

    // doing glue: 300
    public string doneGlueD1;
    public string doneGlueD2;
    public string doneGlueD3;

    // buying glue: 305
    public string buyGlueD1;
    public string buyGlueD2;
    public string buyGlueWithoutMoneyD1;
    public string buyGlueWithoutMoneyD2;
    public string dontBuyGlueD1;
    public string dontBuyGlueD2;

    /// <summary>
    /// Counts MakeGlue ticks once all quests are done; with the 1-second repeat it reaches 120
    /// about two minutes after the fifth quest is completed, and keeps growing afterwards since
    /// nothing here resets it.
    /// </summary>
    public float makingGlueTime = 0;

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        // InvokeRepeating finds MakeGlue by its string name, so renaming that method without
        // changing this string stops the timer with no compile error; the first call comes 1
        // second after Awake, then once per second.
        InvokeRepeating("MakeGlue", 1f, 1f);
    }

    void MakeGlue() 
    {
        // Until all five flags are true this does nothing, so counting only begins after the last
        // quest is completed.
        if (quest1Complete && quest2Complete && quest3Complete && quest4Complete && quest5Complete)
        {
            StatsAndAchievements.getInstance.doneSpicketGlue = true;
            makingGlueTime++;
            // The jump needs D to equal 250 at the moment of a tick; since the all-done chain
            // cycles 250, 251, 252, a tick landing on 251 or 252 simply tries again a second
            // later.
            if (makingGlueTime >= 120 && D == 250) D = 300;
        }
    }

    protected override void OnInteract()
    {
        // Runs before the switch on every interaction, whatever branch D selects.
        FocusActiveQuest();

        switch (D)
        {
            case 0:
                EnableBar(true);
                ChangeDialogue(firstTalkD1, Speaker.ConstructionWorker2);
                D = 1;
                break;
            case 1:
                ChangeDialogue(firstTalkD2, Speaker.Tree);
                D = 2;
                break;
            case 2:
                ChangeDialogue(firstTalkD3, Speaker.ConstructionWorker2);
                D = 3;
                break;
            case 3:
                ChangeDialogue(firstTalkD4, Speaker.Tree);
                D = 4;
                break;
            case 4:
                ChangeDialogue(firstTalkD5, Speaker.ConstructionWorker2);
                D = 5;
                break;
            case 5:
                // No case here sets D after this prompt; AcceptQuest1 and DenyQuest1, wired to the
                // Yes and No buttons, set D to 10 or -10.
                ChangeDialogueYesNoButtons(6, firstTalkD6, Speaker.Tree, buttonCallback1: AcceptQuest1, buttonCallback2: DenyQuest1);
                break;

            case 10:
                ChangeDialogue(firstAcceptD2, Speaker.ConstructionWorker2);
                D = 11;
                break;
            case 11:
                EnableBar(false);
                D = 15;
                break;
            case 15:
                // On completion the item reward is given at once, but the 30 money is added only
                // when the talk reaches case 17; otherwise D goes back to 11, so the next
                // interaction closes the bar and the one after re-checks here.
                if (ActiveQuest.IsComplete)
                {
                    CompleteQuest(1);
                    ChangeDialogue(firstCompleteD1, Speaker.Tree);
                    ChangeItems(224, 5);
                    D = 16;
                }
                else
                {
                    ChangeDialogue(firstMidquestD1, Speaker.ConstructionWorker2);
                    D = 11;
                }
                break;
            case 16:
                ChangeDialogue(firstCompleteD2, Speaker.ConstructionWorker2);
                D = 17;
                break;
            case 17:
                Dialogue.ChangeMoney(30);
                ChangeDialogue(firstCompleteD3, Speaker.ConstructionWorker2);
                D = 18;
                break;
            case 18:
                EnableBar(false);
                // CompleteQuest(1) has already set quest1Complete, so randomQuest cannot pick
                // quest 1 again; it returns another unfinished quest's start label, or 250 if none
                // is left.
                D = randomQuest();
                break;
            case -10:
                ChangeDialogue(firstDenyD2, Speaker.ConstructionWorker2);
                D = -11;
                break;
            case -11:
                EnableBar(false);
                // Declining quest 1 restarts its full intro from 0.
                D = 0;
                break;

            case 50:
                ChangeDialogue(secondTalkD1, Speaker.ConstructionWorker2);
                D = 51;
                break;
            case 51:
                ChangeDialogue(secondTalkD2, Speaker.ConstructionWorker2);
                D = 52;
                break;
            case 52:
                ChangeDialogueYesNoButtons(53, secondTalkD3, Speaker.Tree, buttonCallback1: AcceptQuest2, buttonCallback2: DenyQuest2);
                break;
            case 55:
                ChangeDialogue(secondAcceptD2, Speaker.ConstructionWorker2);
                D = 56;
                break;
            case 56:
                EnableBar(false);
                D = 60;
                break;
            case 60:
                if (ActiveQuest.IsComplete)
                {
                    CompleteQuest(2);
                    ChangeDialogue(secondCompleteD1, Speaker.Tree);
                    // Each completion check gives items immediately and money a step or two later:
                    // quest 2 at 62, quest 3 at 112, quest 4 at 162, quest 5 at 213.
                    ChangeItems(225, 8);
                    D = 61;
                }
                else
                {
                    ChangeDialogue(secondMidquestD1, Speaker.ConstructionWorker2);
                    D = 56;
                }
                break;
            case 61:
                ChangeDialogue(secondCompleteD2, Speaker.ConstructionWorker2);
                D = 62;
                break;
            case 62:
                ChangeDialogue(secondCompleteD3, Speaker.ConstructionWorker2);
                Dialogue.ChangeMoney(35);
                D = 63;
                break;
            case 63:
                EnableBar(false);
                D = randomQuest();
                break;
            case -55:
                ChangeDialogue(secondDenyD2, Speaker.Tree);
                D = -56;
                break;
            case -56:
                ChangeDialogue(secondDenyD3, Speaker.ConstructionWorker2);
                D = -57;
                break;
            case -57:
                EnableBar(false);
                // Declining a later quest (here at -57, likewise -108, -157 and -206) returns to
                // that quest's own intro instead of calling randomQuest, so the same quest is
                // offered again.
                D = 50;
                break;

            case 100:
                ChangeDialogue(thirdTalkD1, Speaker.ConstructionWorker2);
                D = 101;
                break;
            case 101:
                ChangeDialogue(thirdTalkD2, Speaker.ConstructionWorker2);
                D = 102;
                break;
            case 102:
                ChangeDialogueYesNoButtons(103, thirdTalkD3, Speaker.Tree, buttonCallback1: AcceptQuest3, buttonCallback2: DenyQuest3);
                break;
            case 105:
                ChangeDialogue(thirdAcceptD2, Speaker.ConstructionWorker2);
                D = 106;
                break;
            case 106:
                EnableBar(false);
                D = 110;
                break;
            case 110:
                if (ActiveQuest.IsComplete)
                {
                    CompleteQuest(3);
                    ChangeDialogue(thirdCompleteD1, Speaker.Tree);
                    ChangeItems(226, 3);
                    D = 111;
                }
                else
                {
                    ChangeDialogue(thirdMidquestD1, Speaker.ConstructionWorker2);
                    D = 106;
                }
                break;
            case 111:
                ChangeDialogue(thirdCompleteD2, Speaker.ConstructionWorker2);
                D = 112;
                break;
            case 112:
                Dialogue.ChangeMoney(40);
                ChangeDialogue(thirdCompleteD3, Speaker.ConstructionWorker2);
                D = 113;
                break;
            case 113:
                EnableBar(false);
                D = randomQuest();
                break;
            case -105:
                ChangeDialogue(thirdDenyD2, Speaker.ConstructionWorker2);
                D = -106;
                break;
            case -106:
                ChangeDialogue(thirdDenyD3, Speaker.Tree);
                D = -107;
                break;
            case -107:
                ChangeDialogue(thirdDenyD4, Speaker.Tree);
                D = -108;
                break;
            case -108:
                EnableBar(false);
                D = 100;
                break;
            
            case 150:
                ChangeDialogue(fourthTalkD1, Speaker.ConstructionWorker2);
                D = 151;
                break;
            case 151:
                ChangeDialogue(fourthTalkD2, Speaker.ConstructionWorker2);
                D = 152;
                break;
            case 152:
                ChangeDialogueYesNoButtons(153, fourthTalkD3, Speaker.Tree, buttonCallback1: AcceptQuest4, buttonCallback2: DenyQuest4);
                break;

            case 155:
                ChangeDialogue(fourthAcceptD2, Speaker.ConstructionWorker2);
                D = 156;
                break;
            case 156:
                ChangeDialogue(fourthAcceptD3, Speaker.ConstructionWorker2);
                D = 157;
                break;
            case 157:
                ChangeDialogue(fourthAcceptD4, Speaker.Tree);
                D = 158;
                break;
            case 158:
                EnableBar(false);
                D = 160;
                break;
            case 160:
                // Quest 4's midquest spans two interactions: 160 goes to 161, which shows the
                // second line and sends D to 158, where the bar closes before the next check at
                // 160.
                if (ActiveQuest.IsComplete)
                {
                    CompleteQuest(4);
                    ChangeDialogue(fourthCompleteD1, Speaker.Tree);
                    ChangeItems(201, 5);
                    D = 162;
                }
                else
                {
                    ChangeDialogue(fourthMidquestD1, Speaker.ConstructionWorker2);
                    D = 161;
                }
                break;
            case 161:
                ChangeDialogue(fourthMidquestD2, Speaker.ConstructionWorker2);
                D = 158;
                break;
            case 162:
                Dialogue.ChangeMoney(40);
                ChangeDialogue(fourthCompleteD2, Speaker.ConstructionWorker2);
                D = 163;
                break;
            case 163:
                EnableBar(false);
                D = randomQuest();
                break;
            case -155:
                ChangeDialogue(fourthDenyD2, Speaker.Tree);
                D = -156;
                break;
            case -156:
                ChangeDialogue(fourthDenyD3, Speaker.ConstructionWorker2);
                D = -157;
                break;
            case -157:
                EnableBar(false);
                D = 150;
                break;

            case 200:
                ChangeDialogue(fifthTalkD1, Speaker.ConstructionWorker2);
                D = 201;
                break;
            case 201:
                ChangeDialogue(fifthTalkD2, Speaker.ConstructionWorker2);
                D = 202;
                break;
            case 202:
                ChangeDialogueYesNoButtons(203, fifthTalkD3, Speaker.Tree, buttonCallback1: AcceptQuest5, buttonCallback2: DenyQuest5);
                break;
            case 205:
                ChangeDialogue(fifthAcceptD2, Speaker.ConstructionWorker2);
                D = 206;
                break;
            case 206:
                ChangeDialogue(fifthAcceptD3, Speaker.Tree);
                D = 207;
                break;
            case 207:
                EnableBar(false);
                D = 210;
                break;
            case 210:
                // Like quest 4, an unfinished quest 5 takes two midquest lines (210 to 211 to 207)
                // before the next check at 210.
                if (ActiveQuest.IsComplete)
                {
                    CompleteQuest(5);
                    ChangeDialogue(fifthCompleteD1, Speaker.Tree);
                    ChangeItems(114, 4);
                    D = 212;
                }
                else
                {
                    ChangeDialogue(fifthMidquestD1, Speaker.ConstructionWorker2);
                    D = 211;
                }
                break;
            case 211:
                ChangeDialogue(fifthMidquestD2, Speaker.ConstructionWorker2);
                D = 207;
                break;
            case 212:
                ChangeDialogue(fifthCompleteD2, Speaker.ConstructionWorker2);
                D = 213;
                break;
            case 213:
                ChangeDialogue(fifthCompleteD3, Speaker.ConstructionWorker2);
                Dialogue.ChangeMoney(25);
                D = 214;
                break;
            case 214:
                EnableBar(false);
                D = randomQuest();
                break;
            case -205:
                ChangeDialogue(fifthDenyD2, Speaker.Tree);
                D = -206;
                break;
            case -206:
                EnableBar(false);
                D = 200;
                break;

            // all done
            case 250:
                ChangeDialogue(allCompleteD1, Speaker.ConstructionWorker2);
                D = 251;
                break;
            case 251:
                ChangeDialogue(allCompleteD2, Speaker.ConstructionWorker2);
                D = 252;
                break;
            // Cases 250 to 252 loop the all-done lines; only MakeGlue moves D out of this loop,
            // and only when it finds D at 250.
            case 252:
                EnableBar(false);
                D = 250;
                break;

            // The shop cases assign no D here; each passes a number (301, 302, 300) to
            // ChangeDialogue, OpenShop or EnableBar, and 301 and 300 are labels in this switch.
            case 300:
                ChangeDialogue(301, openDialogue, owner);
                break;
            case 301:
                OpenShop(302);
                break;
            case 305:
                EnableBar(300, false);
                break;
        }
    }

    protected override void OnHideShop()
    {
        // Passes 305, the label of the case above that calls EnableBar with 300, the shop branch's
        // starting label.
        ChangeDialogue(305, closeDialogue, owner);
    }

    void CompleteQuest(int quest)
    {
        // Quest is cleared before the flag is set; an argument outside 1 to 5 only clears Quest
        // and marks nothing.
        Quest = 0;
        if (quest == 1) quest1Complete = true;
        if (quest == 2) quest2Complete = true;
        if (quest == 3) quest3Complete = true;
        if (quest == 4) quest4Complete = true;
        if (quest == 5) quest5Complete = true;
    }

    int randomQuest()
    {
        // Results 1 to 5 map to the start labels 0, 50, 100, 150 and 200; the all-done check comes
        // first, so it wins whatever was drawn.
        int random = CRandom.Range(1, 6);
        if (quest1Complete && quest2Complete && quest3Complete && quest4Complete && quest5Complete)
        {
            random = 250;
        }
        else if (random == 1)
        {
            // A drawn quest that is already complete triggers a fresh draw by recursion; the
            // all-done check above guarantees at least one flag is false here. Example: with
            // quests 1 and 3 done, a draw of 3 recurses, and a following draw of 4 returns 150.
            if (quest1Complete) random = randomQuest(); else random = 0;
        }
        else if (random == 2)
        {
            if (quest2Complete) random = randomQuest(); else random = 50;
        }
        else if (random == 3)
        {
            if (quest3Complete) random = randomQuest(); else random = 100;
        }
        else if (random == 4)
        {
            if (quest4Complete) random = randomQuest(); else random = 150;
        }
        else if (random == 5)
        {
            if (quest5Complete) random = randomQuest(); else random = 200;
        }
        return random;
    }

    /// <summary>
    /// Each Accept method sets Quest to its quest number and D to the label after its prompt (10,
    /// 55, 105, 155, 205); each Deny method sets the negative of that label, the start of its deny
    /// branch.
    /// </summary>
    void AcceptQuest1()
    {
        Quest = 1;
        ChangeDialogue(firstAcceptD1, Speaker.Tree);
        D = 10;
    }

    void DenyQuest1()
    {
        ChangeDialogue(firstDenyD1, Speaker.Tree);
        D = -10;
    }

    void AcceptQuest2()
    {
        Quest = 2;
        ChangeDialogue(secondAcceptD1, Speaker.Tree);
        D = 55;
    }

    void DenyQuest2()
    {
        ChangeDialogue(secondDenyD1, Speaker.Tree);
        D = -55;
    }

    void AcceptQuest3()
    {
        Quest = 3;
        ChangeDialogue(thirdAcceptD1, Speaker.Tree);
        D = 105;
    }

    void DenyQuest3()
    {
        ChangeDialogue(thirdDenyD1, Speaker.Tree);
        D = -105;
    }

    void AcceptQuest4()
    {
        Quest = 4;
        ChangeDialogue(fourthAcceptD1, Speaker.Tree);
        D = 155;
    }

    void DenyQuest4()
    {
        ChangeDialogue(fourthDenyD1, Speaker.Tree);
        D = -155;
    }

    void AcceptQuest5()
    {
        Quest = 5;
        ChangeDialogue(fifthAcceptD1, Speaker.Tree);
        D = 205;
    }

    void DenyQuest5()
    {
        ChangeDialogue(fifthDenyD1, Speaker.Tree);
        D = -205;
    }

    /// <summary>
    /// Sets D to 305 on a purchase and 310 when cash is short, so the next interaction follows from
    /// the outcome.
    /// </summary>
    void BuyGlue()
    {
        // The check is >= 20, so exactly 20 cash is enough and leaves 0; the money is removed
        // before the item is given. With 19, nothing is charged or given.
        if (Dialogue.Cash >= 20)
        {
            Dialogue.ChangeMoney(-20);
            ChangeItems(223, 1, Actions.Give);
            ChangeDialogue(buyGlueD1, Speaker.Tree);
            D = 305;
        }
        else
        {
            ChangeDialogue(buyGlueWithoutMoneyD1, Speaker.Tree);
            D = 310;
        }
    }

    void DontBuyGlue()
    {
        // Only the refusal line is shown; no money or item changes on this path.
        ChangeDialogue(dontBuyGlueD1, Speaker.Tree);
        D = -305;
    }
}
