/*
 * Base class that routes the any-main-input event, the system Exit action and the player Interact
 * action's press and release to empty virtual handlers for subclasses to override.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class InteractInputListener : MonoBehaviour
{
    protected virtual void Awake()
    {
        // The handlers are attached to static events, so the -= calls in OnDestroy must run to
        // drop them. An override of Awake or OnDestroy that skips base breaks this pairing.
        InputManager.onAnyMainInputDown += OnAnyMainInputDown;
        InputManager.System.Actions.Exit.performed += OnExitInputDown;
        InputManager.Player.Actions.Interact.performed += OnInteractInputDown;
        // canceled fires when Interact is released, feeding the up handler.
        InputManager.Player.Actions.Interact.canceled += OnInteractInputUp;
    }

    protected virtual void OnDestroy()
    {
        InputManager.onAnyMainInputDown -= OnAnyMainInputDown;
        InputManager.System.Actions.Exit.performed -= OnExitInputDown;
        InputManager.Player.Actions.Interact.performed -= OnInteractInputDown;
        InputManager.Player.Actions.Interact.canceled -= OnInteractInputUp;
    }

    protected virtual void OnAnyMainInputDown(InputAction.CallbackContext obj)
    {

    }

    protected virtual void OnExitInputDown(InputAction.CallbackContext obj)
    {

    }

    protected virtual void OnInteractInputDown(InputAction.CallbackContext obj)
    {

    }

    protected virtual void OnInteractInputUp(InputAction.CallbackContext obj)
    {

    }
}
