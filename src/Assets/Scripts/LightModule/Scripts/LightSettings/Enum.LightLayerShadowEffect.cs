/*
 * Lists the eight shadow effect styles a light layer can use; Default is value 0.
 */
using UnityEngine;

namespace FunkyCode.LightSettings {
  public enum LightLayerShadowEffect {
	  Default, Soft, LegacyCPU, LegacyGPU, PerpendicularProjection, SoftConvex, SoftVertex, SpriteProjection
	};
}
