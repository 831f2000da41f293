/*
 * Defines a dialogue line (text plus speaker) and the base NPC component that drives a dialogue
 * bar through a numeric state d. Subclasses override OnInteract and, based on d, call
 * ChangeDialogue to show a line and set the next state, or EnableBar to close the bar. Both also
 * set talking, which keeps the NPC interactable after the player leaves its trigger. Awake
 * registers the component's quests and hooks the interact input, which OnDestroy unhooks, and
 * LoadDataCheck runs a tenth of a second later. Helpers wrap inventory and money changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DContent
{
    public string content;
    public Speaker speaker;

    public DContent(string content, Speaker speaker)
    {
        this.content = content;
        this.speaker = speaker;
    }

    /// <summary>
    /// Lines built without a speaker are said by Tree.
    /// </summary>
    public DContent(string content)
    {
        this.content = content;
        this.speaker = Speaker.Tree;
    }
}

public class Dialogue : MonoBehaviour
{
    // FOR ALL
    public bool atPlayer;
    /// <summary>
    /// Current dialogue state; D reads and writes the same value, and subclasses switch on it to
    /// pick the next line.
    /// </summary>
    public int d;
    [SerializeField]
    protected bool runPerformanceCheck = true;

    [Space(6)]
    [SerializeField]
    protected QuestDetails[] quests = new QuestDetails[0];
    public QuestDetails[] QuestsDetails
    {
        get
        {
            // An empty array reads as null, so callers need only a null check.
            if (quests != null && quests.Length > 0) return quests;
            return null;
        }
    }
    public QuestDetails ActiveQuest
    {
        get
        {
            if (QuestsDetails != null)
            {
                // Returns the first active entry; later active ones are ignored, and null entries
                // are skipped.
                foreach (QuestDetails d in QuestsDetails)
                {
                    if (d != null && d.IsActive) return d;
                }
            }
            return null;
        }
    }
    [HideInInspector]
    public Speaker questGiver;
    [HideInInspector]
    public Sprite location;
    [HideInInspector]
    public string description;

    // Dialogue handling
    public const Actions give = Actions.Give;
    public const Actions take = Actions.Take;
    public const Speaker tree = Speaker.Tree;
    public const Speaker mclean = Speaker.Mclean;
    public const Speaker viking = Speaker.Viking;
    public const Speaker weaver = Speaker.Weaver;
    public const Speaker berryDude = Speaker.BerryGuy;
    public const Speaker florp = Speaker.Florp;
    public const Speaker chef = Speaker.ElfrankoChef;
    public const Speaker miner = Speaker.Miner;
    public const Speaker mountainFarmer = Speaker.MountainVillageFarmer;
    public const Speaker fisher1 = Speaker.Fisher1;
    public const Speaker hawaiianGirl = Speaker.HawaiianShopOwner;
    public const Speaker iceCaveMan = Speaker.IceCaveMan;
    public const Speaker oldMan = Speaker.OldMan;
    public const Speaker hobo = Speaker.Hobo;
    public const Speaker ranger = Speaker.Ranger;
    public const Speaker wheelMan = Speaker.WheelMan;
    public const Speaker fleaMarketOwner = Speaker.FleaMarketOwner;
    public const Speaker rockzinGuard = Speaker.RokzinGuard;
    public const Speaker rockzinShop = Speaker.RokzinShop;
    public const Speaker shroomMan = Speaker.ShroomMan;
    public const Speaker rokzinChief = Speaker.RokzinChief;
    public const Speaker passcodeCowboy = Speaker.PasscodeCowboy;
    public const Speaker smoker = Speaker.Smoker;
    public const Speaker musician = Speaker.Musician;
    public const Speaker lumberjack = Speaker.Lumberjack;
    public const Speaker winterViking = Speaker.WinterViking;
    public const Speaker mentalCowboy = Speaker.MentalCowboy;
    public const Speaker angryCowboy = Speaker.AngryCowboy;

    // Misc
    protected bool talking;

    // Other stuff
    protected UnloadScene rootLoader;
    public virtual bool AtPlayer { get { return atPlayer; } set { atPlayer = value; } }
    protected Animator animator;
    protected SpriteRenderer sprtRenderer;

    protected virtual void Awake()
    {
        animator = GetComponent<Animator>();
        sprtRenderer = GetComponent<SpriteRenderer>();
        rootLoader = SExtras.GetFirstParentScene(gameObject);
        // Delays LoadDataCheck by 0.1 s so it runs outside Awake rather than during this object's
        // setup.
        Invoke("LateStart", 0.1f);

        var questDetailsToRegister = quests;
        // Registers all quests defined on this component.
        VelsaVel.EasyDialogue.IQuestDetails[] questsArray = questDetailsToRegister;
        QuestsManager.RegisterPossibleQuests(questsArray);

        EventManager.Register(this);

        // Every Dialogue in the scene receives every Interact press, and IsInteractable filters it
        // to the one the player is near or talking to; OnDestroy must remove this handler.
        InputManager.Player.Actions.Interact.performed += OnInteractInputDown;
    }

    protected virtual void LateStart()
    {
        LoadDataCheck();
    }

    protected virtual void LoadDataCheck()
    {

    }

    protected virtual void OnDestroy()
    {
        // Unsubscribing here stops the input event from calling into a destroyed component.
        InputManager.Player.Actions.Interact.performed -= OnInteractInputDown;
    }

    protected virtual void OnInteractInputDown(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        if (IsInteractable) OnInteract();
    }

    protected virtual void OnInteract()
    {

    }

    public void PerformanceCheck()
    {
        // When enabled, shows or hides the animator and sprite renderer, tied to the parent scene
        // being loaded if one was found, otherwise to CMath.Overlap of this position and the
        // player's with 150.
        if (runPerformanceCheck)
        {
            bool enable = true;
            if (rootLoader != null)
            {
                enable = rootLoader.IsSceneLoaded;
            }
            else
            {
                enable = CMath.Overlap(transform.position, GameInfo.playerPos, 150);
            }

            // Writes enabled only on change, so repeated checks leave the components untouched.
            if (animator != null && animator.enabled != enable)
            {
                animator.enabled = enable;
            }
            if (sprtRenderer != null && sprtRenderer.enabled != enable)
            {
                sprtRenderer.enabled = enable;
            }
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            // The hooks fire only when AtPlayer changes, so a repeat enter from the player does
            // not call them twice.
            if (AtPlayer == false) OnPlayerEnterTrigger();
            AtPlayer = true;
        } 
    }

    protected virtual void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            if (AtPlayer == true) OnPlayerExitTrigger();
            AtPlayer = false;
        }
    }
    
    protected virtual void OnPlayerEnterTrigger()
    {

    }

    protected virtual void OnPlayerExitTrigger()
    {

    }

    protected virtual void OnDisable()
    {
         // Clears the flag without calling OnPlayerExitTrigger, so exit hooks do not run when the
         // object is disabled.
         AtPlayer = false;
    }

    public bool InteractDown { get { return InputManager.Player.LegacyOnInteractDown; } }

    /// <summary>
    /// Needs the player alive, the legacy interact press, and either proximity or an open
    /// conversation.
    /// </summary>
    public bool SwitchDialogue { get { return GameInfo.playerScript.health > 0 && InteractDown && (AtPlayer || talking); } }

    public bool IsTalking { get { return talking; } }

    protected virtual bool IsInteractable { get {
            // No interaction is possible while the inventory is shown.
            if (PlayerInventory.IsActiveAndVisible) return false;
            return GameInfo.playerAlive && (AtPlayer || talking);
        } }

    public int D { get { return d; } set { d = value; } }

    // isMovable, instant, useHeintonsCell and disableDialogue pick how the bar goes; the display has one way
    protected void EnableBar(int newD, bool enable = false, bool isMovable = true, bool instant = false, bool useHeintonsCell = true, bool disableDialogue = true)
    {
        // Only newD and enable are used; the bar closes by default and talking follows enable.
        d = newD;
        EnableBar(enable);
        talking = enable;
    }

    protected void EnableBar(bool active)
    {
        // Player movement is allowed exactly when the bar is closed.
        EnableBar(active, !active);
        talking = active;
    }

    protected void EnableBar(int newD, bool active, bool playerControllerEnabled)
    {
        d = newD;
        EnableBar(active, playerControllerEnabled);
        talking = active;
    }

    protected void EnableBar(bool active, bool playerControllerEnabled)
    {
        DialogueDisplay.SetBarActive(active);
        // This overload lets the caller choose movement independently of the bar state.
        DialogueManager.PlayerMovementAllowed = playerControllerEnabled;
        talking = active;
    }

    protected void ChangeDialogue(DContent newContent)
    {
        ChangeDialogue(newContent.content, newContent.speaker);
        talking = true;
    }

    protected void ChangeDialogue(int newD, string newText, Speaker newSpeaker = Speaker.Tree)
    {
        d = newD;
        ChangeDialogue(newText, newSpeaker);
        talking = true;
    }

    protected void ChangeDialogue(int newD, DContent newContent)
    {
        d = newD;
        ChangeDialogue(newContent.content, newContent.speaker);
        talking = true;
    }

    protected void ChangeDialogue(string newText, Speaker newSpeaker)
    {
        DialogueDisplay.SetBarDisplay(newSpeaker, newText);
        // Every plain text change locks player movement, even if it was allowed before.
        DialogueManager.PlayerMovementAllowed = false;
        talking = true;
    }

    protected void ChangeDialogue(int newD, string newText, Speaker newSpeaker, bool playerControllerEnabled)
    {
        d = newD;
        DialogueDisplay.SetBarDisplay(newSpeaker, newText);
        DialogueManager.PlayerMovementAllowed = playerControllerEnabled;
        talking = true;
    }

    protected void ChangeDialogue(int newD, DContent newContent, bool playerControllerEnabled)
    {
        d = newD;
        DialogueDisplay.SetBarDisplay(newContent.speaker, newContent.content);
        DialogueManager.PlayerMovementAllowed = playerControllerEnabled;
        talking = true;
    }

    protected void ChangeDialogueYesNoButtons(int newD, string newText, Speaker newSpeaker, Action buttonCallback1, Action buttonCallback2)
    {
        var buttonYes = new DialogueDisplay.Button("Yes");
        buttonYes.onPressed += buttonCallback1;

        var buttonNo = new DialogueDisplay.Button("No");
        buttonNo.onPressed += buttonCallback2;

        // The group gets no shared callback; each button runs its own Action.
        var buttons = new DialogueDisplay.ButtonGroup(null, buttonYes, buttonNo);
        ChangeDialogue(newD, newText, newSpeaker, buttons);
    }

    protected void ChangeDialogueYesNoButtons(int newD, string newText, Speaker newSpeaker, Action<int> onPress)
    {
        // The callback receives the pressed index: 0 for Yes, 1 for No.
        var buttons = new DialogueDisplay.ButtonGroup(onPress, "Yes", "No");
        ChangeDialogue(newD, newText, newSpeaker, buttons);
    }

    protected void ChangeDialogueYesNoButtons(int newD, DContent newContent, Action<int> onPress)
    {
        var buttons = new DialogueDisplay.ButtonGroup(onPress, "Yes", "No");
        ChangeDialogue(newD, newContent, buttons);
    }

    protected void ChangeDialogue(int newD, DContent newContent, DialogueDisplay.ButtonGroup buttons)
    {
        D = newD;
        // Unlike the string overload below, this one leaves PlayerMovementAllowed as it is.
        DialogueDisplay.SetBarDisplay(newContent.speaker, newContent.content, buttons);
        talking = true;
    }

    protected void ChangeDialogue(int newD, string newText, Speaker newSpeaker, DialogueDisplay.ButtonGroup buttons)
    {
        D = newD;
        DialogueDisplay.SetBarDisplay(newSpeaker, newText, buttons);
        DialogueManager.PlayerMovementAllowed = false;
        talking = true;
    }

    protected int InventoryContains(int id)
    {
        return PlayerInventory.ContainsCount(id);
    }

    protected bool InventoryContains(VelsaVel.EasyInventory.ItemNameID itemName)
    {
        return PlayerInventory.Contains(itemName);
    }

    protected bool InventoryContainsAny(params VelsaVel.EasyInventory.ItemNameID[] itemNames)
    {
        return PlayerInventory.ContainsAny(itemNames);
    }

    protected void ChangeItems(int id, int amount, Actions action)
    {
        // Any action other than Give or Take is ignored.
        if (action == Actions.Give)
        {
            PlayerInventory.Add(id, amount);
        }
        else if (action == Actions.Take)
        {
            PlayerInventory.Remove(id, amount);
        }
    }

    protected void ChangeItems(int id, int amount)
    {
        // The sign picks the action: -3 takes 3, 5 gives 5, and 0 calls Remove with 0.
        ChangeItems(id, Mathf.Abs(amount), amount > 0 ? Actions.Give : Actions.Take);
    }
   
    public static int Cash { get { return (int)MoneyManager.Balance; } }

    public static void ChangeMoney(int amount)
    {
        // Negative amounts subtract; nothing here keeps the balance from dropping below zero.
        MoneyManager.Balance += amount;
    }
}
