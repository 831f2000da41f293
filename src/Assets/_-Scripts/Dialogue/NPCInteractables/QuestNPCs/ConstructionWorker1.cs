/*
 * Runs a one-time quest conversation as a chain of states: each interaction reads D, shows one
 * line from either this worker or the Tree, and moves D on. The opening chain ends in a Yes/No
 * prompt whose callback, OnButtons, jumps into the accept (10) or deny (-10) branch. After
 * accepting, interactions alternate between checking ActiveQuest and closing the bar until the
 * quest is complete. The payout chain then runs once, and the NPC settles into a repeating
 * farewell loop.
 */
using UnityEngine;
using UnityEngine.Events;

public class ConstructionWorker1 : QuestDialogue
{
    /// <summary>
    /// Set in Awake to the instance that woke last, so a second ConstructionWorker1 in a scene
    /// would replace the first.
    /// </summary>
    public static ConstructionWorker1 instance { get; private set; }

    // bar1: 1
    public string firstTalkD1 = "";
    public string firstTalkD2 = "";
    public string firstTalkD3 = "";
    public string firstTalkD4 = "";
    public string firstTalkD5 = "";
    public string firstTalkD6 = "";
    public string firstTalkD7 = "";

    // bar1: 2
    public string acceptLogD1 = "";
    public string acceptLogD2 = "";
    public string denyLogD1 = "";
    public string denyLogD2 = "";
    public string completeLogD1 = "";
    public string completeLogD2 = "";
    public string completeLogD3 = "";
    public string completeLogD4 = "";
    public string completeLogD5 = "";
    public string completeLogD6 = "";
    public string midquestLog = "";

    // bar1: 3
    public string doneLog = "";

    protected override void Awake()
    {
        base.Awake();
        instance = this;
    }

    protected override void OnInteract()
    {
        base.OnInteract();
        switch (D)
        {
            case 0:
                ChangeDialogue(firstTalkD1, Speaker.ConstructionWorker1);
                D = 1;
                break;
            case 1:
                ChangeDialogue(firstTalkD2, Speaker.Tree);
                D = 2;
                break;
            case 2:
                ChangeDialogue(firstTalkD3, Speaker.ConstructionWorker1);
                D = 3;
                break;
            case 3:
                ChangeDialogue(firstTalkD4, Speaker.Tree);
                D = 4;
                break;
            case 4:
                ChangeDialogue(firstTalkD5, Speaker.ConstructionWorker1);
                D = 5;
                break;
            case 5:
                ChangeDialogue(firstTalkD6, Speaker.ConstructionWorker1);
                D = 6;
                break;
            case 6:
                // Case 6 leaves D unchanged; the Yes/No buttons call OnButtons, whose
                // ChangeDialogue calls pass 10 or -10, the labels of the accept and deny branches
                // below.
                ChangeDialogue(-1, firstTalkD7, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnButtons, new string[] { "Yes", "No" }));
                break;

            // accept
            case 10:
                ChangeDialogue(acceptLogD2, Speaker.ConstructionWorker1);
                D = 11;
                break;
            case 11:
                EnableBar(false);
                D = 15;
                break;

            // check
            case 15:
                // Items are given and ActiveQuestIndex reset to 0 on the interaction that finds
                // the quest complete; the 29 money comes only at case 24, after the player has
                // talked through cases 20 to 23.
                if (ActiveQuest.IsComplete)
                {
                    ActiveQuestIndex = 0;
                    ChangeDialogue(completeLogD1, Speaker.Tree);
                    D = 20;
                    ChangeItems(155, 3);
                }
                else
                {
                    ChangeDialogue(midquestLog, Speaker.ConstructionWorker1);
                    D = 16;
                }
                break;
            // Returning D to 15 makes every later interaction re-check completion, so the midquest
            // line repeats until ActiveQuest.IsComplete turns true.
            case 16:
                EnableBar(false);
                D = 15;
                break;

            // deny
            case -10:
                ChangeDialogue(denyLogD2, Speaker.ConstructionWorker1);
                D = -11;
                break;
            // Declining restarts from 0, so the whole opening conversation plays again before the
            // question is asked once more.
            case -11:
                EnableBar(false);
                D = 0;
                break;

            // complete
            case 20:
                ChangeDialogue(completeLogD2, Speaker.ConstructionWorker1);
                D = 21;
                break;
            case 21:
                ChangeDialogue(completeLogD3, Speaker.ConstructionWorker1);
                D = 22;
                break;
            case 22:
                ChangeDialogue(completeLogD4, Speaker.Tree);
                D = 23;
                break;
            case 23:
                ChangeDialogue(completeLogD5, Speaker.ConstructionWorker1);
                D = 24;
                break;
            case 24:
                Dialogue.ChangeMoney(29);
                ChangeDialogue(completeLogD6, Speaker.ConstructionWorker1);
                D = 25;
                break;
            case 25:
                EnableBar(false);
                D = 26;
                break;
            case 26:
                ChangeDialogue(doneLog, Speaker.ConstructionWorker1);
                D = 27;
                break;
            // Cases 26 and 27 alternate with no way out, so the quest can't be offered or paid
            // again.
            case 27:
                EnableBar(false);
                D = 26;
                break;
        }
    }

    void OnButtons(int buttonIndex)
    {
        // Indexes 0 and 1 follow the order of the { "Yes", "No" } array passed in case 6; any
        // other index changes nothing.
        switch (buttonIndex)
        {
            case 0:
                ActiveQuestIndex = 1;  // ConstructionWorker1
                ChangeDialogue(10, acceptLogD1, Speaker.Tree);
                break;
            case 1:
                ChangeDialogue(-10, denyLogD1, Speaker.Tree);
                break;
        }
    }
}
