/*
 * Sets a Light's range each frame to its starting range multiplied by every entry in
 * rangeModifiers. Update overwrites the first entry with LightManager.RangeModifier every frame.
 */
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 0108
public class LightHelper : MonoBehaviour
{
    public new Light light;
    public float vanillaRange;
    public List<float> rangeModifiers = new List<float> { 1f };

    private void Awake()
    {
        if (light == null) { light = GetComponent<Light>(); }
        // The base range is read once, so the range written in Update never compounds.
        vanillaRange = light.range;
    }
    public void Update()
    {
        if (light == null) { return; } 
        var should_vibe = rangeModifiers[0];
        rangeModifiers[0] = LightManager.RangeModifier;
        light.range = Multiplier();
    }
    float Multiplier()
    {
        float mod = vanillaRange;
        // For example, base 10 with modifiers [0.5, 2] gives 10.
        foreach (var m in rangeModifiers) { mod *= m; }
        return mod;
    }
}
#pragma warning restore 0108
