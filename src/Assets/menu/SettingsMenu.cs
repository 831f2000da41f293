/*
 * A settings window loaded on demand from the "settings-menu" resource and kept as a single
 * instance. Opening it copies the current Settings and screen values into its controls without
 * firing change callbacks. After that, each control change writes every control back into Settings
 * and refreshes the labels and slider interactivity. A half-second warm-up after each show or hide
 * blocks these writes, the save on close and the click sound. The Exit input closes an open
 * sub-window first and the menu itself second, and closing the menu saves Settings.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.InputSystem;
using VelsaVel.EasyAudio;

public class SettingsMenu : BasicUI
{
    private static SettingsMenu instance = null;

    [Header("Audio")]
    [SerializeField] private GameObject audioWindow = null;

    [SerializeField] private Slider musicAudioSlider = null;
    [SerializeField] private Slider ambientAudioSlider = null;
    [SerializeField] private Slider cinematicAudioSlider = null;
    [SerializeField] private Slider interfaceAudioSlider = null;
    [SerializeField] private Slider creatureAudioSlider = null;
    [SerializeField] private Slider otherAudioSlider = null;

    [Space(10)]
    [Header("Gameplay")]
    [SerializeField] private GameObject gameplayWindow = null;

    [SerializeField] private Toggle autoEquipToggle = null;

    [SerializeField] private Slider controllerCursorSensitivitySlider = null;
    [SerializeField] private Slider controllerCursorSpeedSlider = null;

    [Space(10)]
    [Header("Graphics")]
    [SerializeField] private GameObject graphicsWindow = null;

    [SerializeField] private Toggle subtitlesToggle = null;

    [SerializeField] private Toggle motionBlurToggle = null;
    [SerializeField] private Slider motionBlurSlider = null;

    [SerializeField] private Toggle depthOfFieldToggle = null;
    [SerializeField] private Slider depthOfFieldSlider = null;

    [SerializeField] private Toggle bloomToggle = null;
    [SerializeField] private Slider bloomSlider = null;

    [Space(6)]
    [SerializeField] private Toggle vSyncToggle = null;
    [SerializeField] private Slider vSyncSlider = null;
    [SerializeField] private TextMeshProUGUI vSyncText = null;

    [Space(6)]
    [SerializeField] private Toggle fullscreenToggle = null;

    [SerializeField] private Slider resolutionSlider = null;
    [SerializeField] private TextMeshProUGUI resolutionText = null;

    /// <summary>
    /// Realtime stamp of the last show or hide. Realtime is used so the warm-up still elapses while
    /// Time.timeScale is 0.
    /// </summary>
    private float visibleTimeStamp = 0f;

    private static SettingsMenu Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject prefab = Resources.Load<GameObject>("settings-menu");
                instance = Instantiate(prefab).GetComponent<SettingsMenu>();
            }

            return instance;
        }
    }

    public static bool IsActive => instance != null && instance.IsVisible;

    protected override bool HideOtherInterfaceElementsWhenFocusingThis => false;

    public override bool IsCoreElement => true;

    protected override bool CanOverrideCoreElement => true;

    public bool IsAnyInternalWindowActive => audioWindow.activeSelf || gameplayWindow.activeSelf || graphicsWindow.activeSelf;

    /// <summary>
    /// Zero while hidden, which keeps IsInitialized false until the menu has been open for 0.5
    /// seconds.
    /// </summary>
    private float visibleTime => IsActive ? Time.realtimeSinceStartup - visibleTimeStamp : 0f;

    /// <summary>
    /// For example, if the menu is shown at 10.0 s, a control event at 10.3 s is ignored and one at
    /// 10.6 s is applied.
    /// </summary>
    private bool IsInitialized => visibleTime >= 0.5f;

    protected override void Awake()
    {
        // The first instance is kept; later copies destroy their own GameObject.
        SingletonCheck();

        base.Awake();

        visibleTimeStamp = Time.realtimeSinceStartup;
        // The stamp was just reset, so elapsed time is about zero and this initial hide does not
        // save.
        SetActive(false);

        // The handler is subscribed for the object's whole lifetime and checks IsVisible itself.
        InputManager.System.Actions.Exit.performed += OnExitInputDown;
    }

    private void SingletonCheck()
    {
        if (instance == null) instance = this;
        else if (instance != this) Destroy(gameObject);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        InputManager.System.Actions.Exit.performed -= OnExitInputDown;
    }

    private void OnExitInputDown(InputAction.CallbackContext obj)
    {
        if (IsVisible && IsCurrentInputEventValid)
        {
            // The sound plays when a sub-window is closing or when no pause menu lies behind.
            // Stepping back from the top level to the pause menu stays silent.
            if (IsAnyInternalWindowActive || !PauseMenu.IsActive)
            {
                EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.UIDisappear2);
            }

            // The event is consumed before the menu acts on it.
            UseCurrentInputEvent();

            BackTrackWork();
        }
    }

    public override void SetActive(bool value)
    {
        base.SetActive(value);

        if (value)
        {
            // Controls are reloaded from Settings on every open, so any control state that was
            // never applied is discarded.
            UpdateRenderers();
        }
        else 
        {
            SetAllInternalWindowsActive(false);

            // No save happens when the menu closes within 0.5 seconds of opening.
            if (IsInitialized) Settings.Save();
        }

        gameObject.SetActiveSafe(value);

        // Restarts the warm-up on both show and hide.
        visibleTimeStamp = Time.realtimeSinceStartup;
    }

    public static void Show(bool pauseTime = false)
    {
        Instance.SetActive(true);
        if (pauseTime) Time.timeScale = 0f;
    }

    public void SetAllInternalWindowsActive(bool value)
    {
        SetAudioWindowActive(value);
        SetGameplayWindowActive(value);
        SetGraphicsWindowActive(value);
    }

    public void SetAudioWindowActive(bool value)
    {
        audioWindow.SetActiveSafe(value);
    }

    public void SetGameplayWindowActive(bool value)
    {
        gameplayWindow.SetActiveSafe(value);
    }

    public void SetGraphicsWindowActive(bool value)
    {
        graphicsWindow.SetActiveSafe(value);
    }

    private void BackTrackWork()
    {
        // Exit and the close button step back one level: an open sub-window closes first, then the
        // menu itself.
        if (IsAnyInternalWindowActive)
        {
            SetAllInternalWindowsActive(false);
            return;
        }

        SetActive(false);
    }

    public void CloseButton()
    {
        BackTrackWork();
    }

    public void OnAnyValueChanged()
    {
        // Ignored during the 0.5 second warm-up after each show.
        if (IsInitialized)
        {
            // Writes every control, not just the one that changed, so all of them must hold valid
            // values.
            UpdateSettings();

            SoftUpdateRenderers();
        }
    }

    public void OnFullscreenToggleChanged()
    {
        // Applied immediately; UpdateSettings also writes this value.
        CScreen.fullScreen = fullscreenToggle.isOn;
    }

    public void ApplyResolutionButton()
    {
        // The slider value is an index into availableResolutions. The resolution changes only on
        // this button press; moving the slider updates just the label.
        CScreen.currentResolution = CScreen.availableResolutions[(int)resolutionSlider.value];

        Settings.TriggerOnResolutionChanged();
    }

    public void PlayClickAudio()
    {
        if (IsInitialized)
        {
            EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.ClickSmooth);
        }
    }

    private void SoftUpdateRenderers()
    {
        UpdateTextRenderers();
        UpdateSlidersInteractable();
    }

    private void UpdateTextRenderers()
    {
        vSyncText.text = Settings.vSyncValueDisplay;
        // The label shows the resolution the slider currently points at, not the applied one.
        resolutionText.text = CScreen.GetResolutionDisplayFromIndex((int)resolutionSlider.value);
    }

    private void UpdateSlidersInteractable()
    {
        bloomSlider.interactable = bloomToggle.isOn;
        motionBlurSlider.interactable = motionBlurToggle.isOn;
        depthOfFieldSlider.interactable = depthOfFieldToggle.isOn;
        vSyncSlider.interactable = vSyncToggle.isOn;
    }

    private void UpdateRenderers()
    {
        musicAudioSlider.SetValueWithoutNotify(Settings.musicVolume);
        ambientAudioSlider.SetValueWithoutNotify(Settings.ambientVolume);
        cinematicAudioSlider.SetValueWithoutNotify(Settings.cinematicVolume);
        interfaceAudioSlider.SetValueWithoutNotify(Settings.interfaceVolume);
        creatureAudioSlider.SetValueWithoutNotify(Settings.creatureVolume);
        otherAudioSlider.SetValueWithoutNotify(Settings.otherVolume);

        autoEquipToggle.SetIsOnWithoutNotify(Settings.autoEquipItems);

        controllerCursorSensitivitySlider.SetValueWithoutNotify(Settings.controllerCursorSensitivity);
        controllerCursorSpeedSlider.SetValueWithoutNotify(Settings.controllerCursorSpeed);

        subtitlesToggle.SetIsOnWithoutNotify(Settings.SubtitlesOn);

        bloomToggle.SetIsOnWithoutNotify(Settings.bloomOn);
        bloomSlider.SetValueWithoutNotify(Settings.bloomIntensity);

        motionBlurToggle.SetIsOnWithoutNotify(Settings.motionBlurOn);
        motionBlurSlider.SetValueWithoutNotify(Settings.motionBlurIntensity);

        depthOfFieldToggle.SetIsOnWithoutNotify(Settings.depthOfFieldOn);
        depthOfFieldSlider.SetValueWithoutNotify(Settings.depthOfFieldIntensity);

        vSyncToggle.SetIsOnWithoutNotify(Settings.vSyncIsOn);
        vSyncSlider.SetValueWithoutNotify(Settings.vSyncValue);

        fullscreenToggle.SetIsOnWithoutNotify(CScreen.fullScreen);

        // The slider spans indices 0 to count minus 1, so 12 resolutions give a range of 0 to 11.
        resolutionSlider.maxValue = Screen.resolutions.Length - 1;
        resolutionSlider.SetValueWithoutNotify(CScreen.availableResolutions.GetIndex(CScreen.currentResolution));

        // Refreshes labels and interactivity from the values just loaded.
        SoftUpdateRenderers();
    }

    private void UpdateSettings()
    {
        Settings.musicVolume = musicAudioSlider.value;
        Settings.ambientVolume = ambientAudioSlider.value;
        Settings.cinematicVolume = cinematicAudioSlider.value;
        Settings.interfaceVolume = interfaceAudioSlider.value;
        Settings.creatureVolume = creatureAudioSlider.value;
        Settings.otherVolume = otherAudioSlider.value;

        Settings.autoEquipItems = autoEquipToggle.isOn;

        Settings.controllerCursorSensitivity = controllerCursorSensitivitySlider.value;
        Settings.controllerCursorSpeed = controllerCursorSpeedSlider.value;

        Settings.SubtitlesOn = subtitlesToggle.isOn;

        Settings.bloomOn = bloomToggle.isOn;
        Settings.bloomIntensity = bloomSlider.value;

        Settings.motionBlurOn = motionBlurToggle.isOn;
        Settings.motionBlurIntensity = motionBlurSlider.value;

        Settings.depthOfFieldOn = depthOfFieldToggle.isOn;
        Settings.depthOfFieldIntensity = depthOfFieldSlider.value;

        // With vSync off, 0 is stored; with it on, the slider value is stored, so a slider at 2
        // gives 2.
        Settings.vSyncValue = vSyncToggle.isOn ? (int)vSyncSlider.value : 0;

        CScreen.fullScreen = fullscreenToggle.isOn;

        // Listeners are notified only after every value is written, so they see a complete set.
        Settings.OnValuesChanged();
    }
}
