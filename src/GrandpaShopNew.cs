/*
 * Drives a shop character's conversation by switching on D each time the player interacts, showing
 * a line and passing a number to ChangeDialogue. Two button groups branch into buying or a
 * two-stage quest chain. Accepting sets quest to 1. Finishing the first stage takes items and
 * moves quest to 2. Finishing the second stage takes items, pays 40 and resets questCooldown to
 * zero. A once-per-second Tick counts questCooldown back up, and a new quest is offered only after
 * it reaches the length captured in Awake.
 */
using VelsaVel.EasyInventory;
using UnityEngine;

public class GrandpaShopNew : BasicQuestShop
{
    /// <summary>
    /// Set in the inspector as the cooldown length, then reused as the running counter once Awake
    /// has copied it into questCooldownTime; at 180, a finished quest sets it to 0 and it is full
    /// again after about 180 ticks.
    /// </summary>
    [Space(6f)]
    [SerializeField]
    public float questCooldown = 180f;

    private float questCooldownTime = 180f;

    [Space(10f)]
    [SerializeField]
    private string shopOpenD1;

    [SerializeField]
    private string shopOpenD2;

    [SerializeField]
    private string buyStuffD1;

    [SerializeField]
    private string buyStuffD2;

    [SerializeField]
    private string getQuestD1;

    [SerializeField]
    private string getQuestD2;

    [SerializeField]
    private string getQuestD3;

    [SerializeField]
    private string getQuestD4;

    [SerializeField]
    private string getQuestD5;

    [SerializeField]
    private string accpetQuestD1;

    [SerializeField]
    private string accpetQuestD2;

    [SerializeField]
    private string denyQuestD1;

    [SerializeField]
    private string denyQuestD2;

    [SerializeField]
    private string midquestTwigD1;

    [SerializeField]
    private string completeTwigD1;

    [SerializeField]
    private string completeTwigD2;

    [SerializeField]
    private string midquestFeatherD1;

    [SerializeField]
    private string completeFeatherD1;

    [SerializeField]
    private string completeFeatherD2;

    [SerializeField]
    private string noQuestD1;

    /// <summary>
    /// Assigned in Awake, so if more than one shop exists, the one that woke last is the one
    /// exposed here.
    /// </summary>
    internal static GrandpaShopNew Instance { get; private set; }

    protected override void Awake()
    {
        Instance = this;
        base.Awake();
        // This must run before the counter is ever lowered, because it fixes the value that Tick
        // counts back up to.
        questCooldownTime = questCooldown;
        // The first Tick fires after one second and then repeats every second, so each tick adds
        // one second of cooldown.
        InvokeRepeating("Tick", 1f, 1f);
    }

    private void Tick()
    {
        // Stops at the captured length, so the counter never grows past the threshold that the
        // case 10 check compares against.
        if (questCooldown < questCooldownTime)
        {
            questCooldown = questCooldown + 1f;
        }
    }

    protected override void OnInteract()
    {
        // Interactions are ignored while any shop window is open, so the conversation cannot
        // advance behind the shop screen.
        if (ShopsManager.IsAnyVisible)
        {
            return;
        }
        switch (D)
        {
        case 0:
            ChangeDialogue(1, shopOpenD1, owner);
            break;
        case 1:
            ChangeDialogue(-1, shopOpenD2, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnFirstSetOfButtonsPressed, "Buy stuff", "Get a quest", "Leave"));
            break;
        case 5:
            ChangeDialogue(6, buyStuffD2, owner);
            break;
        case 6:
            OpenShop();
            break;
        case 10:
            // A quest is offered only once the cooldown has fully refilled; otherwise the noQuest
            // line leads to the closing case.
            if (questCooldown >= questCooldownTime)
            {
                ChangeDialogue(11, getQuestD2, owner);
            }
            else
            {
                ChangeDialogue(-16, noQuestD1, owner);
            }
            break;
        case 11:
            ChangeDialogue(12, getQuestD3, owner);
            break;
        case 12:
            ChangeDialogue(13, getQuestD4, owner);
            break;
        case 13:
            ChangeDialogue(-1, getQuestD5, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnSecondSetOfButtonsPressed, "Yes", "No"));
            break;
        case -15:
            ChangeDialogue(-16, denyQuestD2, owner);
            break;
        // These cases do nothing, so an interaction at one of these values leaves the conversation
        // where it is.
        case 2:
        case 3:
        case 4:
        case 7:
        case 8:
        case 9:
        case 14:
        case 17:
        case 18:
        case 19:
        case 23:
        case 24:
            break;
        case -16:
            // Hides the dialogue and resets through EnableBar; the deny path, the no-quest path,
            // the final reward and closing the shop all end here.
            EnableBar(0, useHeintonsCell: false, disableDialogue: true);
            break;
        case 15:
            ChangeDialogue(16, accpetQuestD2, owner);
            break;
        case 16:
            EnableBar(20, useHeintonsCell: false);
            break;
        case 20:
            // ActiveQuest is checked while quest is still 1; zeroing quest first deactivates the
            // twig quest, and case 21 then sets 2, which activates the feather quest.
            if (ActiveQuest.IsComplete)
            {
                quest = 0;
                ChangeDialogue(21, completeTwigD1);
                ChangeItems(234, 3, Actions.Take);
            }
            else
            {
                ChangeDialogue(16, midquestTwigD1, owner);
            }
            break;
        case 21:
            quest = 2;
            ChangeDialogue(22, completeTwigD2, owner);
            break;
        case 22:
            EnableBar(25, useHeintonsCell: false);
            break;
        case 25:
            if (ActiveQuest.IsComplete)
            {
                quest = 0;
                ChangeDialogue(26, completeFeatherD1);
                ChangeItems(235, 6, Actions.Take);
            }
            else
            {
                ChangeDialogue(22, midquestFeatherD1, owner);
            }
            break;
        case 26:
            ChangeDialogue(-16, completeFeatherD2, owner);
            ChangeMoney(40);
            // Zeroing the counter starts the cooldown, so case 10 refuses new quests until Tick
            // has counted back up.
            questCooldown = 0f;
            break;
        }
    }

    private void OnFirstSetOfButtonsPressed(int buttonIndex)
    {
        // Button indices follow the order of the labels passed in case 1: buy, quest, leave.
        switch (buttonIndex)
        {
        case 0:
            ChangeDialogue(5, buyStuffD1);
            break;
        case 1:
            ChangeDialogue(10, getQuestD1);
            break;
        case 2:
            EnableBar(0, useHeintonsCell: false, disableDialogue: true);
            break;
        }
    }

    private void OnSecondSetOfButtonsPressed(int buttonIndex)
    {
        switch (buttonIndex)
        {
        case 0:
            // Setting quest to 1 activates the first entry in quests through the QuestDialogue
            // setter, which also focuses it.
            quest = 1;
            ChangeDialogue(15, accpetQuestD1);
            break;
        case 1:
            Tutorial.OnDeniedQuest();
            ChangeDialogue(-15, denyQuestD1);
            break;
        }
    }

    protected override void OnHideShop()
    {
        // Closing the shop routes through the same -16 state as leaving, so the next interaction
        // ends the conversation.
        ChangeDialogue(-16, closeDialogue, owner);
    }
}
