/*
 * Lists mask lighting rules; Lit is value 0, and Custom is value 4.
 */
using UnityEngine;

namespace FunkyCode.LightSettings {
  public enum MaskLit {
	  Lit, Unlit, LitAbove, Isometric, Custom
	};
}
