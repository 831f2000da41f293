/*
 * Two-value color space setting, Gamma (0) or Linear (1); Gamma is the default.
 */
using UnityEngine;

namespace FunkyCode.LightingSettings {
	public enum ColorSpace { Gamma, Linear }
}
