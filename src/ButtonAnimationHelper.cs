/*
 * Recolours every UI Text and TextMeshPro label on a button to one of three preset colours, for
 * normal, selected and disabled states, with defaults from CColor. In Awake, the label arrays are
 * filled from all children, inactive ones included, unless the inspector already set them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(Animator))]
public class ButtonAnimationHelper : MonoBehaviour
{
    [SerializeField] public Color normalColour = CColor.normalButton;
    [SerializeField] public Color selectedColour = CColor.highlightedButton;
    [SerializeField] public Color disabledColour = CColor.disabledButton;
    public Text[] texts;

    [SerializeField] TextMeshProUGUI[] alternateTexts;
    
    void Awake()
    {
        this.InitializeTextVariables();
    }

    void InitializeTextVariables()
    {
        if(texts == null || texts.Length == 0)
        {
            texts = GetComponentsInChildren<Text>(true);
        }

        if(alternateTexts == null || alternateTexts.Length == 0)
        {
            alternateTexts = GetComponentsInChildren<TextMeshProUGUI>(true);
        }
    }

    public void Normal()
    {
        this.SetTextsColor(normalColour);
    }

    public void Selected()
    {
        this.SetTextsColor(selectedColour);
    }

    public void Disabled()
    {
        this.SetTextsColor(disabledColour);
    }

    void SetTextsColor(Color value)
    {
        foreach (Text txt in texts)
        {
            // Skips null labels and only assigns when the colour actually differs.
            if (txt != null && txt.color != value)
            {
                txt.color = value;
            }
        }

        foreach (TextMeshProUGUI txt in alternateTexts)
        {
            if (txt != null && txt.color != value)
            {
                txt.color = value;
            }
        }
    }
}
