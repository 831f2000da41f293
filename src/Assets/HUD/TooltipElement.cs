/*
 * A hover tooltip source. When the pointer is over the element and it is allowed, the element
 * hands itself to TooltipManager, which reads Content for display. It withdraws itself on pointer
 * exit, on disable, or when it is disallowed. Content is either a fixed string or a live
 * "value/max" readout of a slider, and can be wrapped in a colour taken from a ColorType or from a
 * custom colour.
 */
using UnityEngine;
using UnityEngine.UI;
using VelsaVel.EasyInventory;

public class TooltipElement : PointerElement
{
    private enum ContentType
    {
        Custom = 0,
        Slider = 1
    }

    [Space(6)]
    [SerializeField, Tooltip("Tooltip will only render when this game object is also active in the hierarchy.")] private bool onlyVisibleWhenActive = true;
    [Space(6)]
    [Tooltip("Updates the tooltip content each frame. More expensive much required for elemnts with changing values.")]
    [SerializeField] private bool setDirtyEachFrame = false;
    [Space(6)]
    [SerializeField] private ContentType contentType = ContentType.Custom;
    [SerializeField] private string content = "";
    [SerializeField] private Slider slider = null;
    [Space(6)]
    [SerializeField] private bool colorize = false;
    [SerializeField] private ColorType colorType = ColorType.None;
    [SerializeField] private Color customColorizeColor = Color.white;

    private bool allowed = true;

    public bool SetDirtyEachFrame => setDirtyEachFrame;

    private bool IsCustomContent => contentType == ContentType.Custom;
    private bool IsSliderContent => contentType == ContentType.Slider;

    public string Content
    {
        get
        {
            string str = "";

            switch (contentType)
            {
                case ContentType.Custom:
                    {
                        str = content;

                        break;
                    }
                case ContentType.Slider:
                    {
                        if (slider != null)
                        {
                            // Both values are truncated, so 37.8 of 100 reads "37/100". A missing
                            // slider gives an empty string.
                            str = ((int)slider.value).ToString() + "/" + ((int)slider.maxValue).ToString();
                        }

                        break;
                    }
            }

            // The colour is applied after the text is built, so both content types can be tinted.
            if (colorize) str = CPrimatives.Colour(str, ColorizeColor);

            return str;
        }
    }

    /// <summary>
    /// ColorType.None selects the custom colour, not "no colour"; whether any colour is applied is
    /// decided by the colorize flag.
    /// </summary>
    private bool IsCustomColorType => colorType == ColorType.None;

    private Color ColorizeColor => IsCustomColorType ? customColorizeColor : ColorManager.GetColor(colorType);

    /// <summary>
    /// When onlyVisibleWhenActive is off, a tooltip can show even while its object is inactive in
    /// the hierarchy.
    /// </summary>
    private bool IsAllowed => allowed && (gameObject.activeInHierarchy || !onlyVisibleWhenActive);

    public string GetRawContent() => content;

    /// <summary>
    /// This forces the custom type, so a slider-bound tooltip stops following its slider after this
    /// call.
    /// </summary>
    public void SetContent(string value)
    {
        contentType = ContentType.Custom;
        content = value;
    }

    public void SetColorizeColor(Color? value)
    {
        if (value != null)
        {
            colorize = true;
            // Resetting to None makes ColorizeColor pick the custom colour just stored.
            colorType = ColorType.None;
            customColorizeColor = (Color)value;
        }
        else
        {
            colorize = false;
        }
    }

    private void TryActivate()
    {
        // Both checks are needed. Entering while disallowed does nothing, and SetAllowed(true)
        // does not open a tooltip by itself; the next pointer enter or OnEnable does.
        if (IsPointerOver && IsAllowed)
        {
            SetActive(true);
        }
    }

    private void SetActive(bool value)
    {
        if (value) TooltipManager.ActivateTooltipElement(this);
        else TooltipManager.DeactivateTooltipElement(this);
    }

    public void SetAllowed(bool value)
    {
        if (allowed != value)
        {
            allowed = value;

            // Disallowing closes an open tooltip at once. Allowing again only permits later
            // activation.
            if (value == false) SetActive(false);
        }
    }

    protected void OnEnable()
    {
        // This covers a pointer that is already over the element when it is re-enabled.
        TryActivate();
    }

    protected void OnDisable()
    {
        SetActive(false);
    }

    protected override void OnPointerEnter()
    {
        base.OnPointerEnter();

        TryActivate();
    }

    protected override void OnPointerExit()
    {
        base.OnPointerExit();

        SetActive(false);
    }
}
