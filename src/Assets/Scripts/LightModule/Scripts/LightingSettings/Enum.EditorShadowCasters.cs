/*
 * On/off switch for showing shadow casters in the editor; Disabled is the default.
 */
using UnityEngine;

namespace FunkyCode.LightingSettings {
	public enum EditorShadowCasters { Disabled, Enabled }
}
