/*
 * Lists the core plane axes, XY or XZ, each plain or flipped.
 */
using UnityEngine;

namespace FunkyCode.LightingSettings {
  public enum CoreAxis { XY, XYFLIPPED, XZ, XZFLIPPED }
}
