using UnityEngine;

using VelsaVel.Utilities;

/// <summary>
/// On enter sets listed gameobjects to true
/// </summary>
public class OnEnterSetTrue : PhysicsTriggerListener {

    [SerializeField] private bool destroyThisGameObjectOnUse = true;

    [Space(6)]
    [SerializeField] private bool disableGameObjectsOnLateStart = true;

    [SerializeField] private GameObject[] gameObjects;

    private void Awake() {
        // The listed objects stay active for 0.1 s, so their own startup runs before they are
        // hidden.
        Invoke(nameof(DisableCheck), 0.1f);
    }

    /// <summary>
    /// Late dissable check to allow the windup
    /// </summary>
    private void DisableCheck() {
        if (disableGameObjectsOnLateStart) {
            gameObjects.SetAllActive(false);
        }
    }

    protected override void OnPlayerEnter() {
        gameObjects.SetAllActive(true);

        // When true the trigger fires once. Otherwise every player entry re-activates the list.
        if (destroyThisGameObjectOnUse) {
            Destroy(gameObject);
        }
    }
}
