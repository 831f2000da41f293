/*
 * Chooses normal map mode: per pixel to light, or per object to light.
 */
using UnityEngine;

namespace FunkyCode.LightSettings {
	public enum NormalMapType {
		PixelToLight, ObjectToLight
	};
}
