/*
 * Base class that forwards the system Accept, Decline and Exit actions' performed events to empty
 * virtual handlers for subclasses.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class SystemInputListener : MonoBehaviour
{
    protected virtual void Awake()
    {
        // Paired with the removals in OnDestroy, so overrides of Awake or OnDestroy need to call
        // base to keep the handlers from outliving the object.
        InputManager.System.Actions.Accept.performed += OnAcceptInputDown;
        InputManager.System.Actions.Decline.performed += OnDeclineInputDown;
        InputManager.System.Actions.Exit.performed += OnExitInputDown;
    }

    protected virtual void OnDestroy()
    {
        InputManager.System.Actions.Accept.performed -= OnAcceptInputDown;
        InputManager.System.Actions.Decline.performed -= OnDeclineInputDown;
        InputManager.System.Actions.Exit.performed -= OnExitInputDown;
    }

    protected virtual void OnAcceptInputDown(InputAction.CallbackContext obj)
    {

    }

    protected virtual void OnDeclineInputDown(InputAction.CallbackContext obj)
    {

    }

    protected virtual void OnExitInputDown(InputAction.CallbackContext obj)
    {
    }
}
