/*
 * Declares a bit-flag set of editor list display options with preset combinations, and an
 * interface that gives a name and an integer value.
 */
using System;
using VelsaVel.EasyInventory;
using UnityEngine;
using TMPro;

namespace VelsaVel.Utilities
{
	#region Utils
	[Flags]
	public enum EditorListOption
	{
		None = 0,
		ListSize = 1,
		ListLabel = 2,
		ElementLabels = 4,
		Buttons = 8,
		/// <summary>
		/// The presets are OR-ed bits: Default is 1|2|4 = 7, NoElementLabels is 1|2 = 3, and All is
		/// 7|8 = 15.
		/// </summary>
		Default = ListSize | ListLabel | ElementLabels,
		NoElementLabels = ListSize | ListLabel,
		All = Default | Buttons
	}

	#endregion

	/// <summary>
	/// Implementers expose a text name and a matching number through GetName and GetNumberValue.
	/// </summary>
	public interface IEnumCodeValue
	{
		string GetName();
		int GetNumberValue();
	}
}
