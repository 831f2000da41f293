/*
 * Lists mesh mode shader choices: additive, alpha, additive blur, or custom.
 */
using UnityEngine;

namespace FunkyCode.LightingSettings {
	public enum MeshModeShader { Additive, Alpha, AdditiveBlur, Custom }
}
