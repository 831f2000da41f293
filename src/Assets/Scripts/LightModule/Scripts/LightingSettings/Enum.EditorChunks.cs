/*
 * On/off switch for editor chunks; Disabled is 0 and so the default.
 */
using UnityEngine;

namespace FunkyCode.LightingSettings {
	public enum EditorChunks { Disabled, Enabled }
}
