/*
 * Formats the inspector colour as four channels, each with three decimals and a literal f, for
 * example "0.500f, 1.000f, 0.000f, 1.000f".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ColourCalculator : MonoBehaviour
{
    public Color input;
    public string output
    {
        get
        {
            return String.Format("{0:0.000f}, {1:0.000f}, {2:0.000f}, {3:0.000f}", input.r, input.g, input.b, input.a);
        }
    }
}
