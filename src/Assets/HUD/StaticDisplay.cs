/*
 * Keeps the heads-up display in step with game state. Each frame, Update copies the Player's
 * health, hunger and energy into the sliders and tooltips, tints the health fill from a gradient,
 * and turns the day-cycle tab dial from Sun.DayCycleTime. Other code reaches the display through
 * static members that forward to the instance stored in Awake, and each of them does nothing while
 * no instance exists. The money text is driven by the MoneyManager balance event, which is
 * subscribed in Awake and removed in OnDestroy. Showing or hiding the boss bar also writes
 * GameInfo.bossFightInProgress.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using VelsaVel.EasyAudio;

public class StaticDisplay : MonoBehaviour
{
    /// <summary>
    /// Set by every Awake, so the most recently awoken display is the one that receives the static
    /// calls.
    /// </summary>
    private static StaticDisplay instance = null;

    [SerializeField] private Slider healthBar = null;

    [SerializeField] private Image healthBarFillImage = null;

    [SerializeField]
    private Gradient healthBarFillImageGradient = new Gradient();

    [SerializeField] private Slider hungerBar = null;

    [SerializeField] private Slider energyBar = null;

    [SerializeField] private TooltipElement healthTooltip = null;

    [SerializeField] private TooltipElement hungerTooltip = null;

    [SerializeField] private TooltipElement energyTooltip = null;

    [Space(4)]
    [SerializeField] private TextMeshProUGUI moneyBalanceText = null;

    [Space(8)]
    [SerializeField] private Animator bossBarAnimator = null;

    [SerializeField] private Slider bossBarSlider = null;

    [SerializeField] private TooltipElement bossBarTooltip = null;

    [Space(4)]
    [SerializeField] private Animator autoSaveBarAnimator = null;

    [Space(4)]
    [SerializeField] private Animator levelUpBarAnimator = null;

    [SerializeField] private BasicPointerUI questsTabElement = null;

    [SerializeField] private Button questsTabButton = null;

    [SerializeField] private RectTransform timeKeeperTabElement = null;

    /// <summary>
    /// Returns false when there is no display, so UIManager can call it before the HUD exists.
    /// </summary>
    public static bool IsQuestsTabButtonHovering => instance != null && instance.questsTabElement.IsMouseOver;

    private void Awake()
    {
        instance = this;

        // Passing two nulls hides the boss bar and clears the boss-fight flag at startup.
        SetBossHealthBar(null, null);

        MoneyManager.onBalanceChanged += OnMoneyBalanceChanged;
    }

    private void OnDestroy()
    {
        MoneyManager.onBalanceChanged -= OnMoneyBalanceChanged;
    }

    private void OnMoneyBalanceChanged(decimal balance)
    {
        // The decimal balance is truncated toward zero for display, so 12.99 shows as 12 and -3.5
        // shows as -3.
        moneyBalanceText.text = ((int)balance).ToString();
    }

    private void Update()
    {
        SyncInfo();
        SyncTabs();
    }

    private void SyncInfo()
    {
        healthBar.maxValue = Player.MaxHealth;
        healthBar.value = Player.Health;
        // The gradient is sampled at the health fraction, so 25 of 100 health picks the colour at
        // 0.25.
        healthBarFillImage.color = healthBarFillImageGradient.Evaluate(Player.Health / Player.MaxHealth);

        hungerBar.maxValue = Player.MaxHunger;
        hungerBar.value = Player.Hunger;

        energyBar.maxValue = Player.MaxEnergy;
        energyBar.value = Player.Energy;

        // SetContent switches each tooltip to custom text every frame, which overrides any Slider
        // content type set in the inspector.
        healthTooltip.SetContent(Player.HealthDisplay);
        hungerTooltip.SetContent(Player.HungerDisplay);
        energyTooltip.SetContent(Player.EnergyDisplay);
    }

    private void SyncTabs()
    {
        // The rotation is skipped while the tab is hidden.
        if (timeKeeperTabElement.gameObject.activeInHierarchy)
        {
            // Negative z turns the dial clockwise in UI space, so a value of 0.25 gives -90
            // degrees, a quarter turn.
            timeKeeperTabElement.localRotation = Quaternion.Euler(0f, 0f, -360f * Sun.DayCycleTime);
        }
    }

    public static void SetBossHealthBar(float? value = null, float? maxValue = null)
    {
        instance?.SetBossHealthBarWork(value, maxValue);
    }

    private void SetBossHealthBarWork(float? value, float? maxValue)
    {
        // The bar shows when either argument is given. Passing only value keeps the previous
        // maximum, and passing neither hides the bar without touching the slider values.
        bool active = value != null || maxValue != null;

        if (maxValue != null)
            bossBarSlider.maxValue = (float)maxValue;

        if (value != null)
            bossBarSlider.value = (float)value;

        bossBarAnimator.SetBool("visible", active);
        bossBarTooltip.SetAllowed(active);

        // The shared flag is written only when it differs from the bar state.
        if (GameInfo.bossFightInProgress != active) GameInfo.bossFightInProgress = active;
    }

    public static void ShowAutoSaveBar(bool active = true)
    {
        instance?.ShowAutoSaveBarWork();
    }

    private void ShowAutoSaveBarWork()
    {
        autoSaveBarAnimator.SetTrigger("visible");
    }

    public static void ShowLevelUpBar(bool active = true)
    {
        instance?.ShowLevelUpBarWork();
    }

    private void ShowLevelUpBarWork()
    {
        levelUpBarAnimator.SetTrigger("visible");
    }

    public static void SetQuestTabActive(bool value)
    {
        // This only changes whether the button can be clicked; the tab itself stays on screen.
        if (instance != null) instance.questsTabButton.interactable = value;
    }

    public void QuestsTabButton()
    {
        // Nothing happens when no QuestMenu instance exists.
        QuestMenu.Instance?.ToggleActiveStatus();
    }

    public void PlayClickAudioClip()
    {
        EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.ClickSmooth, null, null, 1f, true);
    }
}
