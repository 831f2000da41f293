/*
 * Runs a passcode gate. Interacting opens the passcode menu or, when it is already showing,
 * submits to it, and leaving the area hides it. OpenGate reaches the gate through a static
 * reference to the most recently awakened instance. Opening a gate unlocks an achievement, plays a
 * sound at the gate, sets the animator flag and swaps which objects are active, and gateOpen is
 * reapplied on each enable.
 */
using VelsaVel.EasyAudio;
using UnityEngine;

public class McleansCavePasscodeObject : InteractableObject
{
    // Properties
    // ...................................................................................................
    protected override void Awake()
    {
        instance = this;

        base.Awake();

        // Starts closed, so no achievement or sound fires here.
        SetGateOpen(false);
    }
    private void OnEnable()
    {
        // Reapplies the stored state so the animator and both objects match gateOpen after
        // re-enabling.
        SetGateOpen(gateOpen);
    }

    // Events
    // ...................................................................................................
    protected override void OnValidInteract()
    {
        if (!McleansCavePasscodeMenu.IsActive)
        {
            base.OnValidInteract();
            McleansCavePasscodeMenu.Show();
        }

        else if (!McleansCavePasscodeMenu.TryPressCheckPasscodeButton())
        {
            McleansCavePasscodeMenu.Hide();
        }
    }

    protected override void OnPlayerExit()
    {
        base.OnPlayerExit();

        McleansCavePasscodeMenu.Hide();
    }

    // EVENT FUNCTIONS - GATE.........................................
    private void SetGateOpen(bool value)
    {
        if (value)
        {
            // Runs on every call with true, including re-enables while open.
            AchievementsManager.UnlockLegacyAchievement(InGameAchievementID.Passcode);
            EasyAudioCore.PlayClip(gateOpenAudioClip, gateOpenAudioClipVolume, VelsaVel.EasyAudio.AudioType.Default, null, null, null, null, gateAnimator.transform, null, null, 120f, 5f, 25f);
        }

        gateAnimator.SetBool("open", value);
        activeWhenOpen.SetActiveSafe(value);
        activeWhenClosed.SetActiveSafe(!value);

        gateOpen = value;
    }

    // HELPERS
    // ...................................................................................................
    internal static void OpenGate()
    {
        // Does nothing if no instance has awakened yet.
        if (instance != null)
        {
            instance.SetGateOpen(true);
        }
    }

    // Fields
    // ...................................................................................................
    [SerializeField]
    private Animator gateAnimator = default;
    [SerializeField]
    private AudioClip gateOpenAudioClip = default;
    [Space(6)][SerializeField]
    private float gateOpenAudioClipVolume = 0.8f;
    [Space(6)]
    [SerializeField]
    private GameObject activeWhenClosed = default;
    [SerializeField]
    private GameObject activeWhenOpen = default;
    private bool gateOpen = default;
    private static McleansCavePasscodeObject instance = default;
}
