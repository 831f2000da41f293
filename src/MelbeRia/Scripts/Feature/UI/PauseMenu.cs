/*
 * Shows and hides the in-game pause window, which also serves as the death screen when the player
 * is not alive. Awake subscribes the pause-menu input action to OnPauseMenuInputDown, and
 * OnDestroy removes it; that handler pauses, closes the back-to-menu prompt, or resumes or
 * respawns. Every show or hide goes through the SetActive override, which refreshes the header and
 * button labels, toggles the window, blocks player movement while shown, and sets Time.timeScale
 * to 0 only for a living player. The static Instance points at the most recently awakened menu and
 * is what IsActive and SetDeadMenuActive use.
 */
using VelsaVel.EasyAudio;
using UnityEngine;
using TMPro;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class PauseMenu : BasicUI
{
    public static PauseMenu Instance { get; private set; }

    public override bool IsCoreElement => true;

    public override bool IsVisible => window.activeSelf;
    public static bool IsActive => Instance != null && Instance.IsVisible;
    public bool IsToMenuPromptVisible => toMenuPrompt.activeSelf;
    protected override bool PlayShowAndHideAudio => false;

    /// <summary>
    /// An open pause menu is always allowed, so the same key can close it; otherwise it refuses to
    /// open over other UI, a demo popup or a visible video.
    /// </summary>
    protected override bool IsAllowed
    {
        get
        {
            if (IsActive) return true;
            if (UIManager.IsAnyOtherUIActive(this)) return false;
            if (DemoHelper.popupOpen) return false;
            if (VideoManager.isVisible) return false; // So the mouse cursor could appear when video with ads is paused
            return true;
        }
    }

    [SerializeField]
    private GameObject window;

    [SerializeField]
    private TextMeshProUGUI windowHeaderText;
    [SerializeField]
    private TextMeshProUGUI resumeAndRespawnButtonText;
    [SerializeField]
    private GameObject toMenuPrompt;

    [Space(6)]
    [SerializeField]
    private AudioClip pauseAudioClip;
    [SerializeField]
    private float pauseAudioClipVolume = 1f;

    protected override void Awake()
    {
        Instance = this;

        base.Awake();
        SetActive(false);
        SetMainMenuPromptActive(false);

        InputManager.UI.Actions.PauseMenu.performed += OnPauseMenuInputDown;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        InputManager.UI.Actions.PauseMenu.performed -= OnPauseMenuInputDown;
    }

    protected void OnPauseMenuInputDown(InputAction.CallbackContext obj)
    {
        // So the PauseMenu don't just instantly trigger after closing the previous UI with the same key
        if (!InputManager.UI.IsInputEventValid) return;
        if (!IsAllowed) return;

        UseCurrentInputEvent();
        // While the settings menu is open the key does nothing here; with the pause menu open, a
        // first press closes the back-to-menu prompt if it is shown, and only the next press
        // resumes or respawns.
        if (IsActive && !SettingsMenu.IsActive)
        {
            if (IsToMenuPromptVisible)
            {
                SetMainMenuPromptActive(false);
                return;
            }

            ResumeOrRespawnButton();
        }
        else if (!SettingsMenu.IsActive)
        {
            Pause();
        }
    }

    public void SetMainMenuPromptActive(bool value) => toMenuPrompt.SetActiveSafe(value);

    public void LoadMainMenu()
    {
        SetMainMenuPromptActive(false);
        LoadingScreen.instance.LoadLevel("Menu");
        // Time scale is put back to 1 because pausing may have set it to 0, and Time.timeScale
        // carries across scene loads.
        Time.timeScale = 1f;
    }

    public void SettingsButton(bool active)
    {
        SettingsMenu.Show(true);
    }

    public void Pause()
    {
        SetActive(true);
    }

    public void ResumeOrRespawnButton()
    {
        // The same button respawns a dead player; for a living one it just closes the menu.
        if (!Player.IsAlive) PlayerStateManager.RespawnPlayer();
        SetActive(false);
    }

    public override void SetActive(bool value)
    {
        // Labels are refreshed before the visibility guard, so a call while already shown still
        // switches between the Paused and Dead texts.
        if (value)
        {
            windowHeaderText.text = Player.IsAlive ? "Paused" : "Dead";
            resumeAndRespawnButtonText.text = Player.IsAlive ? "Resume" : "Respawn";
        }

        // Returning here keeps repeated calls from replaying the sound or re-toggling movement and
        // time scale.
        if (IsVisible == value) return;

        base.SetActive(value);
        PlayPauseAudioClip();
        window.SetActiveSafe(value);
        SetPlayerMovementAllowed(value == false);
        // Showing the menu for a living player gives 0, but showing it while Player.IsAlive is
        // false gives 1, so the death screen does not freeze the game.
        Time.timeScale = (value && Player.IsAlive) ? 0f : 1f;
    }

    public static void SetDeadMenuActive(bool value)
    {
        if (Instance != null) Instance.SetDeadMenuActiveInternal(value);
    }

    private void SetDeadMenuActiveInternal(bool value)
    {
        SetActive(value);
    }

    private void PlayPauseAudioClip()
    {
        // The sound is skipped during the first 3 seconds after the scene fully loads, such as a
        // hide during start-up.
        if (TimeManager.TimeSinceSceneFullyLoaded > 3f)
            // Using audio api implemented by my code instead of vanilla, 
            // so it don't depend on pausing and no need to adjust audio source volume by code so the settings volume adjust will be tied to the custom audio source script on the prefab
            EasyAudioCore.PlayClip(pauseAudioClip, pauseAudioClipVolume, VelsaVel.EasyAudio.AudioType.UserInterface);
    }
}
