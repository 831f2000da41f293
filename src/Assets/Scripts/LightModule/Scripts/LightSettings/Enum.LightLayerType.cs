/*
 * Lists light layer types: shadow with mask, shadow only, or mask only.
 */
using UnityEngine;

namespace FunkyCode.LightSettings {
	public enum LightLayerType { ShadowAndMask, ShadowOnly, MaskOnly };
}
