/*
 * On/off switch for editor icons; Disabled is 0 and so the default.
 */
using UnityEngine;

namespace FunkyCode.LightingSettings {
	public enum EditorIcons { Disabled, Enabled }
}
