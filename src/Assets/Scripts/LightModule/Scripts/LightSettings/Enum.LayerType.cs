/*
 * Lists layer type choices: shadows with mask, shadows alone, or mask alone.
 */
using UnityEngine;

namespace FunkyCode.LightSettings {
	public enum LayerType { ShadowsAndMask, ShadowsOnly, MaskOnly };
}
