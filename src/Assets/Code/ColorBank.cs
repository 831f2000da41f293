using UnityEngine;

/// <summary>
/// A static bank of colors, merely for quick definitions of common colors.
/// </summary>
public static class ColorBank {
    /// <summary>
    /// Components are 0 to 1 floats with alpha fixed at 1, so these colors are always opaque.
    /// </summary>
    public readonly static Color deepBlue = new Color(0.18F, 0.478F, 1F, 1F);
    public readonly static Color lightPurple = new Color(0.552F, 0.498F, 0.678F, 1F);
    public readonly static Color royalPurple = new Color(0.317F, 0.274F, 0.419F, 1F);
    public readonly static Color angryRed = new Color(1F, 0F, 0.125F, 1F);
    public readonly static Color sunsetOrange = new Color(0.905F, 0.38F, 0.094F, 1F);
    public readonly static Color goldenYellow = new Color(1F, 0.784F, 0.141F, 1F);

    /// <summary>
    /// Any hue, with saturation at least 0.25 to avoid near-grey results; brightness keeps Unity's
    /// default range.
    /// </summary>
    public static Color Random() {
        return UnityEngine.Random.ColorHSV(0, 1, 0.25f, 1);
    }


}
