/*
 * A base component that, in Awake, hooks its virtual handlers to InputManager's any-main-input
 * event and to the interact, exit and pause-menu actions, and unhooks them in OnDestroy. The
 * handlers are empty here and meant for subclasses to override. An override of Awake or OnDestroy
 * must call the base method to keep subscribing and unsubscribing paired.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class InputListener : MonoBehaviour
{
    // Controller
    // ...................................................................................................
    protected virtual void Awake()
    {
        InputManager.onAnyMainInputDown += OnAnyMainInputDown;

        InputManager.Player.Actions.Interact.performed += OnInteractInputDown;
        InputManager.System.Actions.Exit.performed += OnExitInputDown;
        InputManager.UI.Actions.PauseMenu.performed += OnPauseMenuInputDown;
    }
    protected virtual void OnDestroy()
    {
        InputManager.onAnyMainInputDown -= OnAnyMainInputDown;

        InputManager.Player.Actions.Interact.performed -= OnInteractInputDown;
        InputManager.System.Actions.Exit.performed -= OnExitInputDown;
        InputManager.UI.Actions.PauseMenu.performed -= OnPauseMenuInputDown;
    }

    // EVENTS
    // ...................................................................................................
    protected virtual void OnAnyMainInputDown(InputAction.CallbackContext obj)
    {

    }
    protected virtual void OnInteractInputDown(InputAction.CallbackContext obj)
    {

    }
    protected virtual void OnExitInputDown(InputAction.CallbackContext obj)
    {

    }
    protected virtual void OnPauseMenuInputDown(InputAction.CallbackContext obj)
    {

    }
}
