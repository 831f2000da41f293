/*
 * Shows the game object only while the item in itemName is equipped, and enables or disables each
 * non-null entry of additionalTargets to match. The check runs 0.1 s after Start, on later
 * re-enables, and on every OnPostCustomUpdate.
 */
using UnityEngine;
using VelsaVel.EasyInventory;

/// <summary>
/// Activates if target item is equiped by player.
/// </summary>
public class ActiveIfEquiped : CustomUpdateMonoBehaviour
{
    protected override void Start()
    {
        base.Start();
        Invoke(nameof(LateStart), 0.1f);
    }

    protected void LateStart()
    {
        ActiveCheck();
    }

    protected void OnEnable()
    {
        // OnEnable runs before Start, so this gate leaves the first check after a scene load to
        // LateStart.
        if (TimeManager.TimeSinceSceneFullyLoaded > 1)
        {
            ActiveCheck();
        }
    }

    protected override void OnPostCustomUpdate()
    {
        ActiveCheck();
    }

    protected void ActiveCheck()
    {
        bool isEquiped = PlayerInventory.IsEquiped(itemName);
        gameObject.SetActiveSafe(isEquiped);

        foreach (MonoBehaviour monoBehaviour in additionalTargets)
        {
            // Writes enabled only when it differs from the wanted state.
            if (monoBehaviour != null && monoBehaviour.enabled != isEquiped)
            {
                monoBehaviour.enabled = isEquiped;
            }
        }
    }

    [Space(8)]
    [Tooltip("Assign additional components that will be enabled/disabled.")]
    [SerializeField] protected MonoBehaviour[] additionalTargets = new MonoBehaviour[0];
    [SerializeField] protected ItemNameID itemName; 
}
