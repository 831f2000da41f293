using System;
using UnityEngine;
using Random = UnityEngine.Random;


/// <summary>
/// Thin wrappers over UnityEngine.Random. The RangeS overloads draw from CryptoRandom instead.
/// </summary>
public static class CRandom
{
	// Basic range functions
	public static float Range(float min, float max) => Random.Range(min, max);
	/// <summary>
	/// x is the minimum and y the maximum.
	/// </summary>
	public static float Range(Vector2 minMax) => Range(minMax.x, minMax.y);
	public static Vector2 Range(Vector2 minMaxA, Vector2 minMaxB) => new Vector2(Range(minMaxA.x, minMaxA.y), Range(minMaxB.x, minMaxB.y));

	// Basic range functions - int
	public static int Range(int min, int max) => Random.Range(min, max);

	// Secure range functions
	public static int RangeS(int min, int max) { CryptoRandom cr = new CryptoRandom(); return cr.Range(min, max); }
	public static float RangeS(float min, float max) { CryptoRandom cr = new CryptoRandom(); return cr.Range(min, max); }
	public static float RangeS(Vector2 minMax) { CryptoRandom cr = new CryptoRandom(); return cr.Range(minMax.x, minMax.y); }

	// Number functions - choose between one of two numbers with equal chance
	public static int Number(int number1, int number2) { if (Bool == true) return number1; else return number2; }

	// Boolean functions - on default bool has a 50% to be true
	public static bool Bool { get { if (Range(0, 2) == 1) return true; else return false; } }
	/// <summary>
	/// Both components are truncated to int before use.
	/// </summary>
	public static bool Boolean(Vector2 allChances) => Boolean((int)allChances.x, (int)allChances.y);
	/// <summary>
	/// The int Range excludes its max, so this picks 1..chances and is true with probability
	/// chance/chances. For example, 1 of 4 gives 25%. A chance at or above chances is always true,
	/// and one of 0 or less is never true.
	/// </summary>
	public static bool Boolean(int chance, int chances) => Range(1, chances + 1) <= chance;

	// Direction - choose between 1 and -1
	public static int Direction { get { if (Range(0, 2) == 1) return 1; else return -1; } }

	// Float functions - choose between one of two floats with equal chance
	public static float Float(float value1, float value2, int chanceV1 = 1, int chanceV2 = 2) { if (Bool == true) return value1; else return value2; }
}

/// <summary>
/// Each RangeS call constructs a new instance, and every construction replaces the static generator
/// shared by all instances.
/// </summary>
class CryptoRandom : System.Security.Cryptography.RandomNumberGenerator
{

	static System.Security.Cryptography.RandomNumberGenerator r;

	// Constructor to cache a reference to a cryptographic random number generator
	public CryptoRandom()
	{
		r = System.Security.Cryptography.RandomNumberGenerator.Create();
	}

	// Override implementations
	public override void GetBytes(byte[] buffer) => r.GetBytes(buffer);
	public override void GetNonZeroBytes(byte[] data) => r.GetNonZeroBytes(data);

	// Mimic the API of the System.Random class
	static System.Random randomInstance = new System.Random(Guid.NewGuid().GetHashCode());

	public float Range(float minimumValue, float maximumValue)
	{
		// Arguments may come in either order. The max is reachable because NextDouble can be 1.
		float minRange = Math.Min(minimumValue, maximumValue), maxRange = Math.Max(minimumValue, maximumValue);
		return (float)NextDouble() * (maxRange - minRange) + minRange;
	}

	public int Range(int minInclusive, int maxExclusive)
	{
		int minRange = Math.Min(minInclusive, maxExclusive), maxRange = Math.Max(minInclusive, maxExclusive);
		// Argument order doesn't matter for drawing. The clamp keeps the result within
		// minInclusive..maxExclusive - 1.
		return Mathf.Clamp(Next(minRange, maxRange), minInclusive, maxExclusive - 1);
	}

	public double NextDouble()
	{
		byte[] b = new byte[4];
		r.GetBytes(b);
		// Four random bytes read as a uint and divided by uint.MaxValue. This gives 0..1 with both
		// ends reachable; 0x80000000 gives about 0.5.
		return (double)BitConverter.ToUInt32(b, 0) / uint.MaxValue;
	}

	/// <summary>
	/// NextDouble can return exactly 1, so the result can equal maxValue.
	/// </summary>
	public int Next(int minValue, int maxValue) => (int)Math.Floor(NextDouble() * (maxValue - minValue)) + minValue;

	public int Next() => Next(0, int.MaxValue);

	public int Next(int maxValue) => Next(0, maxValue);
}
