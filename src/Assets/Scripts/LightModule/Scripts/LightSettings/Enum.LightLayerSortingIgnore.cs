/*
 * Two-value setting: ignore nothing, or ignore what lies above; None is 0.
 */
using UnityEngine;

namespace FunkyCode.LightSettings {
  public enum LightLayerSortingIgnore { None, IgnoreAbove }
}
