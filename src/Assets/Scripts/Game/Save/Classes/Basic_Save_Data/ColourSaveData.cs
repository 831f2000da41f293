/*
 * Serializable RGBA floats for a Unity Color. ToColour and the color getter each build a new
 * Color, and the setter copies all four channels back.
 */
using UnityEngine;

[System.Serializable]
public class ColourSaveData
{
    public float r;
    public float g;
    public float b;
    public float a;

    public ColourSaveData(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }
    public ColourSaveData(Color colour)
    {
        r = colour.r;
        g = colour.g;
        b = colour.b;
        a = colour.a;
    }
    /// <summary>
    /// Leaves every channel at 0.
    /// </summary>
    public ColourSaveData() { }

    public Color ToColour() => new Color(r, g, b, a);

    public Color color { get => new Color(r, g, b, a); set { r = value.r; g = value.g; b = value.b; a = value.a; } }
}
