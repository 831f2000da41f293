#if !ASMDEF
using VelsaVel.Utilities;
#endif

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UpgradeMenuButton : MonoBehaviour
{
    protected Color GlowImageColor
    {
        get => (glowImage != null) ? glowImage.color : Color.clear;
        set
        {
            if (glowImage != null)
            {
                EditorUndo.RecordUndo(glowImage);
                glowImage.color = value;
            }
        }
    }
    private Color BackgroundImageColor
    {
        get => (backgroundImage != null) ? backgroundImage.color : Color.clear;
        set
        {
            if (backgroundImage != null)
            {
                EditorTools.RecordUndo(backgroundImage, null);
                backgroundImage.color = value;
            }
        }
    }
    protected Sprite IconImageSprite
    {
        get => (iconImage != null) ? iconImage.sprite : null;
        set
        {
            if (iconImage != null)
            {
                EditorUndo.RecordUndo(iconImage);
                iconImage.sprite = value;
            }
        }
    }
    protected Color IconImageColor
    {
        get => (iconImage != null) ? iconImage.color : Color.clear;
        set
        {
            if (iconImage != null)
            {
                EditorUndo.RecordUndo(iconImage);
                iconImage.color = value;
            }
        }
    }
    protected string TooltipContent => (textTooltip != null) ? textTooltip.Content : "";
    public UpgradeType Type => type;

    [SerializeField]
    private UpgradeType type;

    [SerializeField]
    private Button button;
    [SerializeField]
    private TextMeshProUGUI valueText;

    [Space(2.0f)]

    [SerializeField]
    private Image glowImage;

    [Space(2.0f)]

    [SerializeField]
    private Image backgroundImage;

    [Space(2.0f)]

    [SerializeField]
    private Image iconImage;

    [Space(8.0f)]

    [SerializeField]
    private TooltipElement textTooltip;

    private Color glowImageDefaultColor = Color.clear;

    private Color backgroundDefaultColor = Color.white;
    private Color backgroundDisabledColor = Color.black;

    private Color iconDefaultColor = Color.white;
    [SerializeField]
    private Color iconDisabledColor = Color.black;

    private UpgradeMenu menu;

    public void Initialize(UpgradeMenu menu)
    {
        this.menu = menu;

        backgroundDefaultColor = BackgroundImageColor;
        glowImageDefaultColor = GlowImageColor;
        iconDefaultColor = IconImageColor;

        backgroundDisabledColor = menu.accentColor;

        ColorBlock tempColors = button.colors;
        tempColors.normalColor = Color.clear;
        tempColors.disabledColor = Color.clear;

        tempColors.selectedColor = menu.primaryColor;
        tempColors.highlightedColor = menu.primaryColor;
        tempColors.pressedColor = menu.accentColor;

        button.colors = tempColors;
    }

    internal void UpdateValues(ExperienceManager.UpgradeItem values)
    {
        BackgroundImageColor = values.CanUpgrade ? backgroundDefaultColor : backgroundDisabledColor;
        GlowImageColor = values.CanUpgrade ? glowImageDefaultColor : backgroundDisabledColor;
        IconImageColor = values.CanUpgrade ? iconDefaultColor : iconDisabledColor;

        valueText.text = values.ValueDisplay;
    }

    public void OnClick()
    {
        if (menu != null)
        {
            menu.OnUpgradeButtonClick(this);
        }
    }
}
