/*
 * Blurs a UI background by fading a per-instance copy of the image's material between a medium
 * preset and a clear preset. Callers use the static SetBlurActive, which routes to the single
 * instance set in Awake. Each call starts a MEC coroutine that replaces any running fade and
 * interpolates the shader properties over unscaled time. The image is disabled whenever its
 * material exactly matches the clear preset.
 */
using MEC;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundDisplay : MonoBehaviour
{
#region Generics
	[Serializable]
	private struct BlurDetails
	{
		private const string intensityName = "_Size";
		private const string additiveColorName = "_AdditiveColor";
		private const string multiplyColorName = "_MultiplyColor";

		[SerializeField]
		private float intensity;
		[SerializeField]
		private Color additiveColor;
		[SerializeField]
		private Color multiplyColor;

		private float ScreenMultipliedIntensity => intensity * (uScreen.GetMultipierFromBaseResolution().magnitude / 2.0f);

		public BlurDetails(float intensity, Color additiveColor, Color multiplyColor)
		{
			this.intensity = intensity;
			this.additiveColor = additiveColor;
			this.multiplyColor = multiplyColor;
		}

		/// <summary>
		/// Snapshots the material's current shader values, which serve as a fade's starting point
		/// and in equality checks.
		/// </summary>
		public BlurDetails(Material reference)
		{
			intensity = reference.GetFloat(intensityName);
			additiveColor = reference.GetColor(additiveColorName);
			multiplyColor = reference.GetColor(multiplyColorName);
		}

		public void Apply(Material instance)
		{
			instance.SetFloat(intensityName, intensity);
			instance.SetColor(additiveColorName, additiveColor);
			instance.SetColor(multiplyColorName, multiplyColor);
		}

		public static BlurDetails Lerp(BlurDetails from, BlurDetails to, float t) => new(Mathf.Lerp(from.intensity, to.intensity, t), Color.Lerp(from.additiveColor, to.additiveColor, t), Color.Lerp(from.multiplyColor, to.multiplyColor, t));
		/// <summary>
		/// The floats and colours are compared exactly, so a midpoint of the fade only matches once
		/// the final Apply writes the target values.
		/// </summary>
		public bool Equals(BlurDetails other) => intensity.Equals(other.intensity) && additiveColor.Equals(other.additiveColor) && multiplyColor.Equals(other.multiplyColor);
		public bool Equals(Material other) => Equals(new BlurDetails(other));
	}
#endregion

	private static BackgroundDisplay instance;

	[SerializeField]
	private Image blurImage;
	private CoroutineHandle blurHandle;
	[SerializeField]
	private BlurDetails mediumBlur = new BlurDetails(2.0f, Color.clear, new Color(0.9f, 0.9f, 0.9f, 1.0f));
	[SerializeField]
	private BlurDetails clearBlur = new BlurDetails(0.0f, Color.clear, Color.white);

	private void Awake()
	{
		instance = this;
		// Copies the material so that property writes do not change the shared asset.
		blurImage.material = Instantiate(blurImage.material);
		SetBlurActive(false);
	}

	public static void SetBlurActive(bool value)
	{
		if (instance != null)
			instance.SetBlurInternal(value ? instance.mediumBlur : instance.clearBlur);
	}

	private void SetBlurInternal(BlurDetails value, float fadeTime = 0.2f)
	{
		// Overwrite stops the fade already running on this handle, so rapid toggles never run two
		// fades at once.
		blurHandle = Timing.RunCoroutineSingleton(SetBlurWork(value, fadeTime), blurHandle, Segment.RealtimeUpdate, SingletonBehavior.Overwrite);
	}

	private IEnumerator<float> SetBlurWork(BlurDetails value, float fadeTime)
	{
		// Because the fade starts from the live material, reversing it midway continues from the
		// current blend instead of jumping.
		BlurDetails start = new BlurDetails(blurImage.material);
		float elapsedTime = 0.0f;

		while (elapsedTime < fadeTime)
		{
			// SmoothStep eases the fade in and out. With fadeTime 0.2 and 0.1 elapsed, t is 0.5,
			// so an intensity fading from 2.0 to 0.0 reads 1.0.
			float t = Mathf.SmoothStep(0.0f, 1.0f, elapsedTime / fadeTime);
			BlurDetails.Lerp(start, value, t).Apply(blurImage.material);
			BlurActiveCheck();

			// Unscaled time keeps the fade running while Time.timeScale is zero.
			elapsedTime += Time.unscaledDeltaTime;
			yield return Timing.WaitForOneFrame;
		}

		// The loop ends before t reaches 1, so the target is applied explicitly here.
		value.Apply(blurImage.material);
		BlurActiveCheck();
	}

	private void BlurActiveCheck()
	{
		blurImage.gameObject.SetActiveSafe(clearBlur.Equals(blurImage.material) == false);
	}
}
