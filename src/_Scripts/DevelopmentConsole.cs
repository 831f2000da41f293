/*
 * Runs an in-game text console that opens and closes from input actions, keeps a history of
 * entered commands and turns each entered line into game actions. Awake registers the static
 * instance, hides the console and hooks the input handlers, and OnDestroy unhooks the same
 * handlers. When Accept fires while the console is visible, the text is lowercased and handed to
 * every TryParse method in turn, so one line can match more than one command. The raw text then
 * joins the history, the field is cleared and the console hides.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using System;
using System.Collections.Generic;

public class DevelopmentConsole : BasicUI
{
    // Properties
    // ...................................................................................................
    protected override bool IsAllowed => true;
    public override bool IsCoreElement => true;
    protected override bool CanOverrideCoreElement => true;
    /// <summary>
    /// True only while an instance exists and the base reports it visible. Every handler except the
    /// toggle checks this first.
    /// </summary>
    public static bool IsActive => instance != null && instance.IsVisible;

    protected override void Awake()
    {
        // The last console to run Awake becomes the one that IsActive reports on.
        instance = this;

        base.Awake();
        SetActive(false);

        InputManager.DevelopmentConsole.Actions.Exit.performed += OnExitInputDown;
        InputManager.DevelopmentConsole.Actions.ToggleState.performed += OnToggleStateInputDown;
        InputManager.DevelopmentConsole.Actions.PreviousCommand.performed += OnPreviousCommandInputDown;
        InputManager.DevelopmentConsole.Actions.NextCommand.performed += OnNextCommandInputDown;
        InputManager.System.Actions.Accept.performed += OnAcceptInputDown;
    }
    protected void OnEnable()
    {
        // Focus is deferred: LateOnEnable runs 0.1 seconds after enabling and selects and
        // activates the field, so typing goes straight into it.
        Invoke(nameof(LateOnEnable), 0.1f);
    }
    protected void LateOnEnable()
    {
        inputField.Select();
        inputField.gameObject.SetSelected();
        inputField.ActivateInputField();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();

        InputManager.DevelopmentConsole.Actions.Exit.performed -= OnExitInputDown;
        InputManager.DevelopmentConsole.Actions.ToggleState.performed -= OnToggleStateInputDown;
        InputManager.DevelopmentConsole.Actions.PreviousCommand.performed -= OnPreviousCommandInputDown;
        InputManager.DevelopmentConsole.Actions.NextCommand.performed -= OnNextCommandInputDown;
        InputManager.System.Actions.Accept.performed -= OnAcceptInputDown;
    }

    // EVENTS
    // ...................................................................................................
    protected virtual void OnExitInputDown(InputAction.CallbackContext obj)
    {
        if (IsActive)
        {
            SetActive(false);
            UseCurrentInputEvent();
        }
    }
    protected virtual void OnToggleStateInputDown(InputAction.CallbackContext obj)
    {
        SetActive(!IsActive);
        UseCurrentInputEvent();
    }
    protected virtual void OnPreviousCommandInputDown(InputAction.CallbackContext obj)
    {
        if (IsActive)
        {
            ChangePreviousCommandIndex(-1);
            UseCurrentInputEvent();
        }
    }
    protected virtual void OnNextCommandInputDown(InputAction.CallbackContext obj)
    {
        if (IsActive)
        {
            ChangePreviousCommandIndex(1);
            UseCurrentInputEvent();
        }
    }
    protected virtual void OnAcceptInputDown(InputAction.CallbackContext obj)
    {
        if (IsActive)
        {
            OnFieldExecuted();
            UseCurrentInputEvent();
        }
    }

    // HELPERS
    // ...................................................................................................
    public override void SetActive(bool value)
    {
        base.SetActive(value);
        // The GameObject is switched along with the base state, and opening it runs OnEnable,
        // which schedules the field focus.
        gameObject.SetActiveSafely(value);
    }
    protected void ChangePreviousCommandIndex(int amount)
    {
        // The index is wrapped before reading and stepped only after the entry is shown, so it
        // points at the next entry to display. With history ["", "a", "b"] and index 2, Previous
        // shows "b" and leaves 1, then "a" leaving 0, then "" leaving -1, and the next press wraps
        // to 2 and shows "b".
        if (!previousCommands.IsNullOrEmpty())
        {
            if (previousComandIndex < 0)
            {
                previousComandIndex = previousCommands.Count - 1;
            }
            else if (previousComandIndex >= previousCommands.Count)
            {
                previousComandIndex = 0;
            }

            inputField.text = previousCommands[previousComandIndex];
            previousComandIndex += amount;
        }
    }
    protected void OnFieldExecuted()
    {
        string content = inputField.text;

        // Empty text does nothing and leaves the console open.
        if (!string.IsNullOrEmpty(content))
        {
            // The parsers get the lowercased copy, while the history below stores the text as
            // typed.
            content = content.ToLower();

            TryParseAddInventoryItem(content);
            TryParseClearInventory(content);
            TryParseCompleteActiveQuestsHack(content);
            TryParseUnlockMapHack(content);
            TryParseCharacterCustomizationRandomization(content);

            previousCommands.Add(inputField.text);

            // Keeps one empty entry at index 0 so that browsing can bring back a blank field. The
            // first command turns ["x"] into ["", "x"], and later commands append after it.
            if (previousCommands[0] != "")
            {
                previousCommands.Insert(0, "");
            }
            previousComandIndex = previousCommands.Count - 1;

            inputField.text = "";
            SetActive(false);
        }
    }
    protected void TryParseAddInventoryItem(string content)
    {
        // The length checks keep Substring(4) and Substring(5) within the string. Only the first
        // three or four characters are compared, and the character after the keyword is skipped as
        // the separator.
        if (content.Length >= 4)
        {
            string argument;

            if (content.Substring(0, 3) == "add")
            {
                argument = content.Substring(4);
            }
            else if(content.Length >= 5 && content.Substring(0, 4) == "give")
            {
                argument = content.Substring(5);
            }
            else
            {
                return;
            }

            string argumentWithAll = StringExtensions.RemoveSpecialCharacters(argument);
            string argument1 = StringExtensions.RemoveSpecialCharacters(argument.RemoveAllAfterLast(" "));
            string argument2 = StringExtensions.RemoveSpecialCharacters(argument.RemoveAllBeforeLast(" "));

            // A digit plus a space selects the two-part form: item then amount, taken around the
            // last space. For example, "give 12 5" adds item 12 five times, and if either part
            // fails to parse nothing is added. Otherwise the whole argument is the item with
            // amount 1, so "add wood" looks up an ItemNameID name. That lookup ignores case, which
            // keeps the lowercased text matching.
            if (argument.ContainsNumber() && argument.Contains(" "))
            {
                if (int.TryParse(argument1, out int itemID) && int.TryParse(argument2, out int amount))
                {
                    PlayerInventory.Add(itemID, amount);
                }
                else if (Enum.TryParse(argument1, true, out ItemNameID itemNameID) && int.TryParse(argument2, out int amount2))
                {
                    PlayerInventory.Add((int)itemNameID, amount2);
                }
            }
            else
            {
                if (int.TryParse(argumentWithAll, out int itemID))
                {
                    PlayerInventory.Add(itemID, 1);
                }
                else if (Enum.TryParse(argumentWithAll, true, out ItemNameID itemNameID))
                {
                    PlayerInventory.Add((int)itemNameID, 1);
                }
            }
        }
    }
    protected void TryParseClearInventory(string content)
    {
        // Matches by prefix, so any text that starts with "clear" empties the inventory.
        if (content.Length >= 5 && content.Substring(0, 5) == "clear")
        {
            PlayerInventory.Clear();
        }
    }
    protected void TryParseCompleteActiveQuestsHack(string content)
    {
        // Unlike add and clear, these aliases must equal the whole text after special characters
        // are removed.
        if (StringExtensions.RemoveSpecialCharacters(content).EqualsAny("completequests", "finishquests", "hackquests"))
        {
            EditorHacks.TryAutoCompleteAllActiveQuests();
        }
    }
    protected void TryParseUnlockMapHack(string content)
    {
        if (StringExtensions.RemoveSpecialCharacters(content).EqualsAny("completemap", "finishmap", "hackmap", "maphack", "unlockmap"))
        {
            EditorHacks.UnlockMapLocationsAndAddMap();
        }
    }
    protected void TryParseCharacterCustomizationRandomization(string content)
    {
        if (StringExtensions.RemoveSpecialCharacters(content).EqualsAny("randomize", "randomizetree", "randomizeplayer", "randomizecc"))
        {
            CharacterCustomization.Randomize();
        }
    }

    // Fields
    // ...................................................................................................
    protected List<string> previousCommands = new List<string>();
    /// <summary>
    /// The index is the next history position to show, and it can sit at -1 or Count until the next
    /// browse wraps it.
    /// </summary>
    protected int previousComandIndex = default;
    [SerializeField]
    protected TMP_InputField inputField = default;
    private static DevelopmentConsole instance = default;
}
