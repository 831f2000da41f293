/*
 * Runs a farmer NPC's spider-nest quest as a numbered dialogue step machine built on
 * QuestDialogue. Code elsewhere can set NestDestroyed, which writes the result into the first
 * quest entry and focuses the quest when the spider quest is active. Step 0 checks that entry. A
 * nest cleared before the quest was taken skips the offer and pays 70 coins; otherwise the quest
 * is offered. After the quest is accepted, each visit at step 50 checks ActiveQuest until it is
 * complete and then pays out.
 */
using UnityEngine;

public class MountainFarmer : QuestDialogue
{
    public static MountainFarmer Instance { get; private set; }

    #region Dialogue
    public DContent talk1D1 = new DContent("Hello there, can you lend me a hand?", Speaker.MountainVillageFarmer);
    public DContent talk1D2 = new DContent("With what?", Speaker.Tree);
    public DContent talk1D3 = new DContent("My basement is full of spiders.", Speaker.MountainVillageFarmer);
    public DContent talk1D4 = new DContent("If you clear the nest out, I'll pay you 15 gold coins.", Speaker.MountainVillageFarmer);
    public DContent talk1D5 = new DContent("Accept this quest?", Speaker.MountainVillageFarmer);

    public DContent deny1D1 = new DContent("Sorry, I'm way too busy right now...", Speaker.Tree);
    public DContent deny1D2 = new DContent("Come back later, these spiders aren't going anywhere...", Speaker.MountainVillageFarmer);

    public DContent accept1D1 = new DContent("Sure, I'm on it.", Speaker.Tree);
    public DContent accept1D2 = new DContent("Great, you can collect your pay when you're done.", Speaker.MountainVillageFarmer);

    public DContent midquest1D1 = new DContent("Don't just stand there, go clear them out...", Speaker.MountainVillageFarmer);

    public DContent complete1D1 = new DContent("Okay, the spiders are cleared.", Speaker.Tree);
    public DContent complete1D2 = new DContent("Awesome work! Here's your pay.", Speaker.MountainVillageFarmer);

    public DContent doneD1 = new DContent("Thanks for all your help, you're a good worker.", Speaker.MountainVillageFarmer);

    [SerializeField]
    DContent doneBeforeQuestAcceptedD1 = new DContent("Thanks for cleaning those spiders out of my basement!", Speaker.MountainVillageFarmer);
    [SerializeField]
    DContent doneBeforeQuestAcceptedD2 = new DContent("Here's 70 gold coins for being so helpful and having such solid roots!", Speaker.MountainVillageFarmer);
    [SerializeField]
    DContent doneBeforeQuestAcceptedD3 = new DContent("WOW! THANKS!", Speaker.Tree);

    #endregion

    [SerializeField]
    GameObject[] buttons;

    bool nestDestroyed;
    /// <summary>
    /// Also pushes the value into the quest entry, so the flag and the quest entry change together.
    /// </summary>
    public bool NestDestroyed
    {
        get => nestDestroyed;
        set
        {
            nestDestroyed = value;
            IsNestQuestComplete = value;
        }
    }

    bool IsNestQuestComplete
    {
        // Reads false when the quests array is empty or its first entry is null, so step 0 then
        // offers the quest.
        get => quests.Length > 0 && quests[0] != null ? quests[0].IsComplete : false;
        set
        {
            if (quests.Length > 0 && quests[0] != null)
            {
                // Stores true as 1 and false as 0 in the first quest entry.
                quests[0].SetValue(value ? 1 : 0);

                if (ActiveQuest != null)
                {
                    if (ActiveQuestIndex == 1) // The spider quest is active
                    {
                        if (value) // The spider quest is complete
                        {
                            FocusActiveQuest();
                        }
                    }
                }

            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    protected override void OnInteract()
    {
        base.OnInteract();

        switch (D)
        {
            // Step -99 has no case, so interacting while the Yes/No buttons are up does nothing.
            default: return;

            case 0: // Initial Talk
                if (IsNestQuestComplete)
                {
                    ChangeDialogue(-1, doneBeforeQuestAcceptedD1);
                }
                else
                {
                    ChangeDialogue(1, talk1D1);
                }
                return;
            case -1: ChangeDialogue(-2, doneBeforeQuestAcceptedD2);
                // This reward adds to MoneyManager.Balance directly rather than through
                // ChangeMoney like the completion pay at step 55.
                MoneyManager.Balance += 70;
                return;
            // Jumps to 56, the same closing step as the normal completion, so both paths end in
            // the done dialogue at 60.
            case -2: ChangeDialogue(56, doneBeforeQuestAcceptedD3); return;
            case 1: ChangeDialogue(2, talk1D2); return;
            case 2: ChangeDialogue(3, talk1D3); return;
            case 3: ChangeDialogue(4, talk1D4); return;
            case 4: ChangeDialogue(-99, talk1D5, new DialogueDisplay.ButtonGroup(OnQuest1Buttons, "Yes", "No")); return;
            case -5: ChangeDialogue(-6, deny1D2); return;
            case -6: EnableBar(0, false); return;
            case 5: ChangeDialogue(6, accept1D2); return;
            case 6: EnableBar(50, false); return;

            case 50:
                // ActiveQuest is set only after OnQuest1Buttons sets quest to 1, which happens
                // before the bar reaches 50 through step 6.
                if (ActiveQuest.IsComplete)
                {
                    // Clears the active quest before the completion lines are shown.
                    quest = 0;
                    ChangeDialogue(55, complete1D1); // Complete quest
                }
                else
                {
                    ChangeDialogue(6, midquest1D1); // Midquest
                }
                return;

            case 55:
                ChangeDialogue(56, complete1D2);
                Dialogue.ChangeMoney(10);
                return;

            // Closes with 60, so every later visit shows doneD1 and loops back here.
            case 56: EnableBar(60, false); return;

            case 60: ChangeDialogue(56, doneD1); return;
        }
    }

    void OnQuest1Buttons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            quest = 1;
            ChangeDialogue(5, accept1D1); // Quest accept
        }
        else
        {
            ChangeDialogue(-5, deny1D1); // Quest deny
        }
    }
}
