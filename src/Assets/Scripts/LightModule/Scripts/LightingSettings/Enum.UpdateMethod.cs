using UnityEngine;

namespace FunkyCode.LightingSettings {
  /// <summary>
  /// Sets how updates run: in LateUpdate (0, the default) or custom.
  /// </summary>
  public enum UpdateMethod { LateUpdate, Custom }
}
