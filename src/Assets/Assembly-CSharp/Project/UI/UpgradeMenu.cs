/*
 * Shows the player's level, level progress, upgrade points and one button per upgrade. The
 * statistics-menu input toggles it, and the exit input closes it. Awake registers the static
 * instance, gives the buttons the menu colors, hides the menu and subscribes to experience changes
 * and input; OnDestroy removes both subscriptions. Opening the menu and every experience change
 * refresh the renderers from ExperienceManager. A button click tries to raise its upgrade, then
 * plays a matching sound or an error sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using VelsaVel.EasyAudio;
using VelsaVel.Utilities;

public class UpgradeMenu : BasicUI
{
    /// <summary>
    /// Darkens every channel, alpha included: the default primary of about (0.588, 0.106, 0.737, 1)
    /// gives about (0.529, 0.095, 0.664, 0.9).
    /// </summary>
    internal Color accentColor => primaryColor * 0.9f;
    protected override bool IsAllowed
    {
        get
        {
            // The menu cannot open while the pause or dog menu is active, whatever SetAllowed was
            // given.
            if (PauseMenu.IsActive) { return false; }
            if (DogMenu.IsActive) { return false; }

            return allowed && base.IsAllowed;
        }
    }
    public static bool IsActive => (instance != null) && instance.IsVisible;

    [Space(8.0f)]

    [Header("User Interface Elements")]
    [SerializeField]
    private Button firstSelected;
    [SerializeField]
    private Text levelNumberText;
    [SerializeField]
    private Slider levelProgressSlider;
    [SerializeField]
    private Image levelProgressSliderFillImage;
    [SerializeField]
    private TooltipElement levelProgressTooltip;
    [SerializeField]
    private Text upgradePointsText;

    [Header("Colors")]
    [SerializeField]
    internal Color primaryColor = new Color(150 / 255.0f, 27 / 255.0f, 188 / 255.0f, 1);

    [Space(6.0f)]

    [Header("Audio")]
    [SerializeField]
    private AudioClip[] upgradeAudioClips;
    [SerializeField]
    private float audioClipsVolume = 0.25f;

    private UpgradeMenuButton[] upgradeButtons;

    private bool allowed = true;

    private static UpgradeMenu instance;

    protected override void Awake()
    {
        // IsActive and SetAllowed read this static field; with no instance they report false and
        // do nothing.
        instance = this;
        base.Awake();

        upgradeButtons = GetComponentsInChildren<UpgradeMenuButton>(true);

        InitializeUpgradeButtons();
        InitializeColors();

        SetActive(false);

        ExperienceManager.onAnyValuesChanged += OnAnyExperienceValuesChanged;
        InputManager.UI.Actions.StatisticsMenu.performed += OnStatisticsMenuInputDown;
    }

    private void InitializeUpgradeButtons()
    {
        foreach (UpgradeMenuButton button in upgradeButtons)
        {
            if (button != null)
            {
                button.Initialize(this);
            }
        }
    }
    private void InitializeColors()
    {
        levelProgressSliderFillImage.color = primaryColor;
        levelProgressTooltip.SetColorizeColor(primaryColor);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        ExperienceManager.onAnyValuesChanged -= OnAnyExperienceValuesChanged;
        InputManager.UI.Actions.StatisticsMenu.performed -= OnStatisticsMenuInputDown;
    }

    private void OnAnyExperienceValuesChanged(ExperienceManager values)
    {
        UpdateRenderers(values);
    }

    protected virtual void OnStatisticsMenuInputDown(InputAction.CallbackContext obj)
    {
        if (IsCurrentInputEventValid == false) { return; }

        // Opening requires IsAllowed but closing does not; if the menu is hidden and not allowed,
        // the input event is not consumed.
        if ((IsVisible == false) && IsAllowed)
        {
            SetActive(true);
            UseCurrentInputEvent();
        }
        else if (IsVisible == true)
        {
            SetActive(false);
            UseCurrentInputEvent();
        }
    }
    protected override void OnValidExitInputDown()
    {
        base.OnValidExitInputDown();

        if (IsVisible)
        {
            SetActive(false);
            UseCurrentInputEvent();
        }
    }

    public override void SetActive(bool value)
    {
        base.SetActive(value);

        if (value == true)
        {
            UpdateRenderers(ExperienceManager.Instance);

            // With no active pointer, firstSelected is selected so navigation without a pointer
            // has a starting button.
            if (InputInfo.IsPointerActive == false)
            {
                firstSelected.SetSelected(true);
            }
        }

        gameObject.SetActiveSafe(value);
    }

    public static void SetAllowed(bool value)
    {
        if (instance != null)
        {
            instance.allowed = value;
        }
    }

    private void UpdateRenderers(ExperienceManager values)
    {
        levelNumberText.text = $"Level: {values.level}";

        // maxValue is set before value because a Slider clamps value to its current range: with an
        // old max of 100 and progress 150 against a new max of 200, the reverse order would leave
        // the bar at 100.
        levelProgressSlider.maxValue = values.maxLevelProgress;
        levelProgressSlider.value = values.levelProgress;
        levelProgressTooltip.SetContent(values.LevelProgressDisplay);

        upgradePointsText.text = values.upgradePoints.ToString();

        foreach (UpgradeMenuButton button in upgradeButtons)
        {
            if (button != null)
            {
                button.UpdateValues(ExperienceManager.GetUpgradeItem(button.Type));
            }
        }
    }

    internal void OnUpgradeButtonClick(UpgradeMenuButton button)
    {
        if (ExperienceManager.TryIncreaseUpgradeItem(button.Type) == true)
        {
            EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.ClickSmooth, loop: false);
            // The clip is picked by the item's value after the increase, minus one: reaching value
            // 1 plays clip 0 and value 3 plays clip 2, so the array needs one entry per reachable
            // value.
            EasyAudioCore.PlayClip
            (
                upgradeAudioClips[ExperienceManager.GetUpgradeItem(button.Type).Value - 1],
                volume: audioClipsVolume,
                audioType: VelsaVel.EasyAudio.AudioType.Default
            );
        }
        else
        {
            EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.Error0, loop: false);
        }
    }
}
