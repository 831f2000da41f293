/*
 * Projection setting with one value, Orthographic, which is therefore also the default.
 */
using UnityEngine;

namespace FunkyCode.LightingSettings {
	public enum Projection { Orthographic }
}
