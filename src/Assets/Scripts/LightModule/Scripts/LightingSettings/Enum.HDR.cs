/*
 * Three-value HDR setting: Off (0, the default), Half, or Float precision.
 */
using System;
using UnityEngine;

namespace FunkyCode.LightingSettings {
	public enum HDR { Off, Half, Float }
}
