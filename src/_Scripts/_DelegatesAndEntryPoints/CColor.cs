/*
 * Provides a palette of named colours as static read-only fields, plus helpers that create, blend
 * and compare colours. Every palette field has alpha 1 except disabledButton, and the random
 * property takes its channels from CRandom.Range. CPrimatives and CDebug read this palette to
 * colour rich-text strings.
 */
using UnityEngine;

public static class CColor
{
	public static Color random
	{
		// Each channel is drawn separately from 0 to 1, and the three-argument Color constructor
		// sets alpha to 1, so a random colour is always opaque.
		get { return new Color(CRandom.Range(0f, 1f), CRandom.Range(0f, 1f), CRandom.Range(0f, 1f)); }
	}

	/// <summary>
	/// These are static readonly fields rather than const because Color is a struct; each is built
	/// once, when the class is first used.
	/// </summary>
	public static readonly Color black              = new Color(0, 0, 0, 1);
	public static readonly Color red                = new Color(1, .037f, .037f, 1);
	public static readonly Color orange             = new Color(1, .333f, 0, 1);
	public static readonly Color yellow             = new Color(1f, .941f, .141f, 1);
	public static readonly Color white              = new Color(1, 1, 1, 1);
	public static readonly Color green              = new Color(0, .671f, .29f, 1);
	public static readonly Color darkGrey           = new Color(.051f, .051f, .051f, 1);
	public static readonly Color lightCyan          = new Color(.635f, .871f, .831f, 1);
	public static readonly Color lightLime          = new Color(.303f, .897f, .308f, 1);
	public static readonly Color lightBlue          = new Color(.303f, .75f, .897f, 1);
	public static readonly Color skin               = new Color(.831f, .565f, .627f, 1);
	public static readonly Color warning            = new Color(.961f, .506f, .02f, 1);
	public static readonly Color error              = new Color(.961f, .118f, .02f, 1);
	public static readonly Color disabledButton     = new Color(1, 0, 0, .35f);
	public static readonly Color highlightedButton  = new Color(0, .831f, .074f, 1);
	public static readonly Color normalButton       = new Color(0, 0, 0, 1);

	public static readonly Color highPriorityTrello = new Color(.38f, .741f, .31f, 1);
	public static readonly Color mediumPriorityTrello = new Color(.949f, .839f, 0, 1);
	public static readonly Color lowPriorityTrello = new Color(0, .671f, .29f, 1);
	public static readonly Color lowestPriorityTrello = new Color(.922f, .353f, .275f, 1);
	public static readonly Color completeTrello = new Color(0, .475f, .749f, 1);
	public static readonly Color inProgressTrello = new Color(0, .761f, .878f, 1);
	public static readonly Color fixedTrello = new Color(.318f, .91f, .596f, 1);
	public static readonly Color nothingTrello = new Color(.302f, .302f, .302f, 1);

	public static readonly Color greenBonus         = new Color(0, .749f, .188f, 1);
	public static readonly Color redBonus           = new Color(1, 0, 0, 1);
	public static readonly Color orangeBonus        = new Color(1, .584f, 0, 1);
	public static readonly Color blueBonus          = new Color(0, .379f, 1, 1);
	public static readonly Color yellowBonus        = new Color(.717f, 1, 0, 1);

	/// <summary>
	/// Some entries share identical values, such as the two pairs of body and shoe colours with the
	/// same numbers, so Diff returns 0 between them and comparing by value cannot tell them apart.
	/// </summary>
	public static readonly Color CCBodyNormal = new Color(.770f, 1f, .243f, 1);
	public static readonly Color CCBodyBlueberryNut = new Color(.502f, .792f, 1f, 1);
	public static readonly Color CCBodyCherryPie = new Color(1f, .502f, .718f, 1);
	public static readonly Color CCBodyEggplant = new Color(.627f, .475f, .855f, 1);
	public static readonly Color CCBodyFallLeaves = new Color(.855f, .431f, .204f, 1);
	public static readonly Color CCBodyCelery = new Color(.502f, 1f, .565f, 1);
	public static readonly Color CCBodyHerbalSalad = new Color(.533f, .749f, .247f, 1);
	public static readonly Color CCBodyCinnamon = new Color(.749f, .635f, .388f, 1);
	public static readonly Color CCBodyGreenWeed = new Color(.502f, 1f, .565f, 1);
	public static readonly Color CCBodyGoldenShine = new Color(1f, .929f, 0f, 1);
	public static readonly Color CCBodyAppleCandy = new Color(.918f, .361f, .361f, 1);
	public static readonly Color CCBodyPinkTaffy = new Color(.796f, .424f, .584f, 1);

	public static readonly Color CCShoesNormal = new Color(1f, 0, 0, 1);
	public static readonly Color CCShoesBoots = new Color(.044f, .044f, .044f, 1);
	public static readonly Color CCShoesHighHeels = new Color(1f, .213f, .816f, 1);
	public static readonly Color CCShoesIrish = new Color(.235f, .62f, 1f, 1);
	public static readonly Color CCShoesSmall = new Color(1f, .807f, 0, 1);
	public static readonly Color CCShoes6 = new Color(0, .379f, 1f, 1);
	public static readonly Color CCShoes7 = new Color(1f, .210f, .029f, 1);
	public static readonly Color CCShoes8 = new Color(.749f, .247f, .247f, 1);
	public static readonly Color CCShoes9 = new Color(1f, .807f, 0, 1);
	public static readonly Color CCShoes10 = new Color(.448f, 1f, 0, 1);

	public static Color New(string hexCode)
	{
		Color colour = white;
		// The method accepts strings such as "#FF8000" and writes the result through out. Its bool
		// result is ignored, so a caller cannot tell a parsed colour from a failed parse.
		ColorUtility.TryParseHtmlString(hexCode, out colour);

		return colour;
	}

	/// <summary>
	/// Replaces alpha rather than scaling it: a colour with alpha .4 becomes .5, not .2.
	/// </summary>
	public static Color HalfAlpha(this Color c)     { return new Color(c.r, c.g, c.b, .5f); }
	public static Color QuarterAlpha(this Color c)  { return new Color(c.r, c.g, c.b, .25f); }
	/// <summary>
	/// Mathf.Lerp clamps t to 0..1, so t = 2 returns to unchanged. Black to white at t = .5 gives
	/// .5 in each colour channel, while alpha stays 1.
	/// </summary>
	public static Color Lerp(this Color from, Color to, float t) { return new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t)); }
	/// <summary>
	/// Each colour in the list is averaged into the running result one at a time, so later colours
	/// weigh more. Starting from r = 1 and mixing two colours with r = 0 gives .5, then .25. An
	/// empty list returns c unchanged.
	/// </summary>
	public static Color Mix(this Color c, params Color[] colours)
	{
		Color result = c;

		foreach (Color col in colours)
		{
			result.r = (result.r + col.r) / 2;
			result.g = (result.g + col.g) / 2;
			result.b = (result.b + col.b) / 2;
			result.a = (result.a + col.a) / 2;
		}
		return result;
	}

	/// <summary>
	/// Sums the absolute per-channel differences, including alpha, so the result runs from 0 to 4
	/// for channels in 0..1. For example, black against white gives 3.
	/// </summary>
	public static float Diff(Color a, Color b)
	{
		return 0
				+ Mathf.Abs(a.r - b.r)
				+ Mathf.Abs(a.g - b.g)
				+ Mathf.Abs(a.b - b.b)
				+ Mathf.Abs(a.a - b.a);
	}
}
