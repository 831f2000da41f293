#if UNITY_EDITOR
using UnityEditor;
#endif

#if !ASMDEF
using VelsaVel.Utilities;
#endif

using UnityEngine;
using UnityEngine.UI;

public class WindowColorController : MonoBehaviour
{
    [SerializeField]
    protected Color color = new Color(0.504f, 0.4003738f, 0.268486f, 1f);
    protected Color originalColor = Color.clear;

    [Space(10.0f)]

    [SerializeField]
    protected ColorGroup[] colorGroups = new ColorGroup[2]
    {
        new ColorGroup(Color.white), 
        new ColorGroup()
    };

    protected void InitializeColor()
    {
        if (originalColor == Color.clear)
        {
            originalColor = color;
        }
    }

    public void ResetColor()
    {
        InitializeColor();
        SetColor(originalColor);
    }
    public void SetColor(Color value)
    {
        InitializeColor();
        color = value;
        ApplyColors();
    }
    protected void ApplyColors()
    {
        foreach (ColorGroup group in colorGroups)
        {
            group.ApplyColor();
        }
    }

    [System.Serializable]
    protected class ColorGroup
    {
        [SerializeField]
        protected Color colorMultiplier = new Color(.8f, .8f, .8f, 1);

        [Space(10.0f)]

        [SerializeField]
        protected Graphic[] graphics = new Graphic[0];
        [SerializeReference]
        [SerializeField]
        protected WindowColorController baseGroup;

        public ColorGroup()
        {

        }
        public ColorGroup(Color colorMultiplier)
        {
            this.colorMultiplier = colorMultiplier;
        }

        public void ApplyColor()
        {
            foreach (Graphic graphic in graphics)
            {
                if (graphic != null)
                {
                    EditorUndo.RecordUndo(graphic);
                    graphic.color = ResultColor;
                }
            }
        }

        protected Color ResultColor
        {
            get
            {
                if (baseGroup != null)
                {
                    return baseGroup.color * colorMultiplier;
                }
                else
                {
                    return colorMultiplier;
                }
            }
        }

        protected void TryCalculateMultiplierFromFirstGraphic()
        {
            if ((baseGroup != null) && (graphics.IsNullOrEmpty() == false))
            {
                Color baseGroupColor = baseGroup.color;
                Color graphicColor = graphics[0].color;

                Color result = new Color(graphicColor.r / baseGroupColor.r, graphicColor.g / baseGroupColor.g, graphicColor.b / baseGroupColor.b);
                colorMultiplier = result;
            }
        }
    }
}
