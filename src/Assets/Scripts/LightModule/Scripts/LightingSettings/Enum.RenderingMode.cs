/*
 * Lists rendering moments; the values run opposite to declaration order, so OnPreRender is 0 and
 * the default.
 */
using UnityEngine;

namespace FunkyCode.LightingSettings {
	public enum RenderingMode {
		OnRender = 2, OnPostRender = 1, OnPreRender = 0
	}
}
