/*
 * Lists the three lit states for a light layer mask; AlwaysLit is the default value, 0.
 */
using UnityEngine;

namespace FunkyCode.LightSettings {
  public enum LightLayerMaskLit { AlwaysLit, AboveLit, NeverLit }
}
