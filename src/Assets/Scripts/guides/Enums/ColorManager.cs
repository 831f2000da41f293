/*
 * Maps each of five ColorType values to a color from CColor and returns white for any other value.
 */
using UnityEngine;

public static class ColorManager
{
    public static Color GetColor(ColorType type)
    {
        switch(type)
        {
            case ColorType.Health:
                return CColor.greenBonus;
            case ColorType.Hunger:
                return CColor.orangeBonus;
            case ColorType.Energy:
                return CColor.blueBonus;
            case ColorType.Damage:
                return CColor.redBonus;
            case ColorType.Luck:
                return CColor.yellowBonus;
        }

        return Color.white;
    }
}
