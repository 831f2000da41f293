/*
 * Builds a list of rebind buttons and runs an interactive rebind of the Player Attack action on
 * the input actions shared through InputManager. Awake fills the first layout group with one
 * button per Player action, each followed by one label per binding, and then one button per UI
 * action. StartRebinding swaps the start object for the waiting object, and RebindCompleted swaps
 * them back once a control has been picked.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class InputRebindManager : MonoBehaviour
{
    // Properties
    // ...................................................................................................
    private static InputActions InputActions => InputManager.inputActions;

    private void Awake()
    {
        foreach (var action in InputActions.Player.Get().actions)
        {
            SetUpRebinderButton(CreateRebindButton(), action, buttonLayoutGroups[0]);

            foreach (var bindings in action.bindings)
            {
                // The per-binding entries get no action assigned; they only show the binding path
                // as text.
                var button = CreateRebindButton();
                button.SetParent(buttonLayoutGroups[0]);

                // effectivePath includes any override, so the label shows the current binding,
                // with the device name omitted.
                string humanReadablePath = InputControlPath.ToHumanReadableString(bindings.effectivePath, InputControlPath.HumanReadableStringOptions.OmitDevice);

                button.SetText(humanReadablePath);
            }
        }
        var uiActions = InputActions.UI.Get().actions;

        for (int i = 0; i < uiActions.Count; i++)
        {
            SetUpRebinderButton(CreateRebindButton(), uiActions[i], buttonLayoutGroups[0]);
        }
    }

    private void SetUpRebinderButton(InputRebinderButton button, InputAction action, Transform parent)
    {
        button.SetAction(action);
        button.SetParent(parent);
    }
    private InputRebinderButton CreateRebindButton()
    {
        return Instantiate(inputRebindButtonPrefab).GetComponent<InputRebinderButton>();
    }

    public void StartRebinding()
    {
        startRebindObject.SetActive(false);
        waitingForInputObject.SetActive(true);

        // The action is disabled first because the Input System refuses an interactive rebind on
        // an enabled action. RebindCompleted re-enables it.
        InputActions.Player.Attack.Disable();
        // Mouse controls are excluded. After a match, the operation waits 0.1 seconds for a better
        // candidate before it completes.
        rebindingOperation = InputActions.Player.Attack.PerformInteractiveRebinding()
                    .WithControlsExcluding("Mouse")
                    .OnMatchWaitForAnother(0.1f)
                    .OnComplete(operation => {
                        RebindCompleted();
                        return;
                    })
                    .Start();
    }

    private void RebindCompleted()
    {
        // The finished operation is disposed and the field is cleared before the action and UI are
        // restored.
        rebindingOperation.Dispose();
        rebindingOperation = null;
        InputActions.Player.Attack.Enable();

        startRebindObject.SetActive(true);
        waitingForInputObject.SetActive(false);
    }

    // Fields
    // ...................................................................................................
    [SerializeField]
    private GameObject startRebindObject = default;
    [SerializeField]
    private GameObject waitingForInputObject = default;

    [Space(6)]
    [SerializeField]
    private GameObject container = default;

    [Space(6)]
    [SerializeField]
    private Transform[] buttonLayoutGroups = default;
    [SerializeField]
    private GameObject inputRebindButtonPrefab = default;

    private InputActionRebindingExtensions.RebindingOperation rebindingOperation = default;
}
