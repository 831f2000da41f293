/*
 * Provides string extensions that wrap text in Unity rich-text tags for bold, italics, size and
 * colour. Several of them read their colours from the CColor palette.
 */
using UnityEngine;

public static class CPrimatives
{
	#region Text String Extensions

	public static string Bold(this string s) => $"<b>{s}</b>";

	public static string Italic(this string s) => $"<i>{s}</i>";

	public static string Size(this string s, float size) => $"<size={size}>{s}</size>";

	/// <summary>
	/// ToHtmlStringRGB drops alpha, so a translucent colour such as disabledButton is written as
	/// opaque hex. Tags nest with size outermost, then bold, then color.
	/// </summary>
	public static string BC(this string s, Color colour) => $"<b><color=#{ColorUtility.ToHtmlStringRGB(colour)}>{s}</color></b>";

	public static string BCS(this string s, Color colour, float size = 16) => $"<size={size}><b><color=#{ColorUtility.ToHtmlStringRGB(colour)}>{s}</color></b></size>";

	public static string CS(this string s, Color colour, float size) => $"<size={size}><color=#{ColorUtility.ToHtmlStringRGB(colour)}>{s}</color></size>";

	public static string Colour(this string s, Color colour) => $"<color=#{ColorUtility.ToHtmlStringRGB(colour)}>{s}</color>";

	/// <summary>
	/// The string is inserted as given, so the caller must supply a valid colour name or a hex
	/// value including its '#'.
	/// </summary>
	public static string Colour(this string s, string colour) => $"<color={colour}>{s}</color>";

	public static string GreenBonus(this string s) => $"<color=#{ColorUtility.ToHtmlStringRGB(CColor.greenBonus)}>{s}</color>";

	public static string RedBonus(this string s) => $"<color=#{ColorUtility.ToHtmlStringRGB(CColor.redBonus)}>{s}</color>";

	public static string OrangeBonus(this string s) => $"<color=#{ColorUtility.ToHtmlStringRGB(CColor.orangeBonus)}>{s}</color>";

	public static string BlueBonus(this string s) => $"<color=#{ColorUtility.ToHtmlStringRGB(CColor.blueBonus)}>{s}</color>";

	public static string YellowBonus(this string s) => $"<color=#{ColorUtility.ToHtmlStringRGB(CColor.yellowBonus)}>{s}</color>";

	#endregion
}
