/*
 * Chooses where a normal map texture comes from: a texture, a sprite, or a secondary texture.
 */
using UnityEngine;

namespace FunkyCode.LightSettings {
  public enum NormalMapTextureType {
    Texture, Sprite, SecondaryTexture
  }
}
