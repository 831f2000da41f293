/*
 * Lists source texture sizes; Custom is 0, the fixed pixel sizes follow, then PixelPerfect.
 */
using UnityEngine;

namespace FunkyCode.LightingSettings {
	public enum LightingSourceTextureSize { Custom, px2048, px1024, px512, px256, px128, PixelPerfect }
}
