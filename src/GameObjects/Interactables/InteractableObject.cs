using UnityEngine;
using UnityEngine.InputSystem;

public class InteractableObject : PhysicsTriggerListener
{
    /// <summary>
    /// When false, IsInteractable is false whatever the player state.
    /// </summary>
    protected bool allowed = true;

    #region PROPERTIES

    /// <summary> This object cannot be interacted with. </summary>
    public bool Allowed { get => allowed; set => allowed = value; }

    /// <summary> Object is allowed, player is valid, interactions are allowed, and interactable is active. </summary>
    protected virtual bool IsInteractable => allowed && IsAtPlayer && Player.InteractionAllowed && gameObject.activeInHierarchy;

    #endregion

    #region MONOBEHAVIOUR

    protected virtual void Awake()
    {
        // Every instance subscribes to the one shared Interact action, so a single press reaches
        // all of them. IsInteractable narrows this to objects at the player. The matching
        // unsubscribe is in OnDestroy.
        InputManager.Player.Actions.Interact.performed += OnInteractInputDown;
    }

    protected virtual void OnDestroy()
    {
        InputManager.Player.Actions.Interact.performed -= OnInteractInputDown;
    }

    #endregion

    #region INPUT CALLBACKS

    /// <summary> Called when the player presses the interact key while adjacent to the object. This method does not run if interaction is disallowed. </summary>
    protected virtual void OnInteractInputDown(InputAction.CallbackContext obj)
    {
        if (IsInteractable)
        {
            OnValidInteract();
        }
    }

    #endregion

    #region ABSTRACT METHODS

    /// <summary> Called when the player presses the interact key while adjacent to the object. The status of interaction is already guaranteed to be allowed. </summary>
    protected virtual void OnValidInteract()
    {
    }

    #endregion
}
