/*
 * Lists how the manager instance lives: Static, DontDestroyOnLoad, or Dynamic.
 */
using UnityEngine;

namespace FunkyCode.LightingSettings {
  public enum ManagerInstance { Static, DontDestroyOnLoad, Dynamic }
}
