using UnityEngine;

/// <summary>
/// Layout helpers for IMGUI inspectors and windows.
/// </summary>
public static class CGUI
{
    private const float regFieldWidth = 432f;
    private const float iconFieldWidth = 450f;
    private const float shortFieldWidth = 50f;

    public const float vector2FieldSize = 413;
    public const float objectFieldSize = 348f;
    public const float regularFieldSize = 330f;
    public const float spriteFieldSize = 250f;

    /// <summary>
    /// Built when the class is first used. If the font is not found under Resources, the cast gives
    /// null and the default font is used.
    /// </summary>
    public static GUIStyle richStyle = RichText();
    public static GUIStyle richStyleReg = RichText(false);

    static GUIStyle RichText(bool gargleFont = true)
    {
        GUIStyle rtr = new GUIStyle();
        rtr.richText = true;
        if (gargleFont) { rtr.font = Resources.Load("Fonts/gargle cd rg") as Font; }
        return rtr;
    }

    public static GUILayoutOption MaxWidth(float maxWidth = regularFieldSize)
    {
        return GUILayout.MaxWidth(maxWidth);
    }

    /// <summary>
    /// A UIA value not listed here falls back to regularFieldSize.
    /// </summary>
    public static GUILayoutOption MaxWidth(UIA type)
    {
        switch(type)
        {
            case (UIA.Reg):
                return GUILayout.MaxWidth(regularFieldSize);
            case (UIA.Vec):
                return GUILayout.MaxWidth(vector2FieldSize);
            case (UIA.Obj):
                return GUILayout.MaxWidth(objectFieldSize);
            case (UIA.Spr):
                return GUILayout.MaxWidth(spriteFieldSize);
        }
        return MaxWidth();
    }

    public static GUILayoutOption MinWidth(float minWidth = 175f)
    {
        return GUILayout.MinWidth(minWidth);
    }

    /// <summary>
    /// The flexible spaces on both sides centre the label, which is always wrapped in white.
    /// </summary>
    public static void CenteredLabel(string label, GUIStyle guiStyle)
    {
        // Starts Horizontal Scope
        GUILayout.BeginHorizontal();

        // Flexible Space
        GUILayout.FlexibleSpace();

        // Label Data
        GUILayout.Label(CPrimatives.Colour(label, "white"), guiStyle);

        // Flexible Space
        GUILayout.FlexibleSpace();

        // Ends Horizontal Scope
        GUILayout.EndHorizontal();
    }

    public static void Space(float pixels = 6f)
    {
        // Takes the inputed pixels and spaces the next part of the field based on size
        GUILayout.Space(pixels); // Pixels to space
    }

    /// <summary>
    /// Same as the overload above, but always uses richStyleReg, which has no custom font.
    /// </summary>
    public static void CenteredLabel(string label)
    {
        // Starts Horizontal Scope
        GUILayout.BeginHorizontal();

        // Flexible Space
        GUILayout.FlexibleSpace();

        // Label Data
        GUILayout.Label(CPrimatives.Colour(label, "white"), richStyleReg);

        // Flexible Space
        GUILayout.FlexibleSpace();

        // Ends Horizontal Scope
        GUILayout.EndHorizontal();
    }


    /// <summary>
    /// Every call with true needs a matching call with false in the same GUI pass, or GUILayout
    /// reports a layout error.
    /// </summary>
    public static void Horzizontal(bool starting)
    {
        // If we are starting a horizontal scope then add a new horizontal scope
        if (starting)
        {
            GUILayout.BeginHorizontal();
        }
        // Else end the horizontal scope
        else
        {
            GUILayout.EndHorizontal();
        }
    }

    public static void Flexible()
    {
        GUILayout.FlexibleSpace();
    }
}
