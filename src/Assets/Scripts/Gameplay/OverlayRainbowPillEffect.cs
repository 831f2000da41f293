/*
 * Tints a full-screen Image with a cycling gradient that fades in, then slowly fades out, using
 * two MEC coroutines on the LateUpdate segment. Static Show and Stop reach the instance registered
 * in Start. Show fades alpha up over five seconds and restarts EffectUpdate, which recolours the
 * image each frame and, once the fade-in ends, starts a fade-out lasting the rest of the run. The
 * alpha coroutine writes only alpha and the colour coroutine only RGB, so neither overwrites the
 * other.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MEC;
using VelsaVel.Utilities;

public class OverlayRainbowPillEffect : MonoBehaviour
{
	private const float defaultAlphaFadeTime = 5f;
	private const float defaultTime = 600f;

	private static OverlayRainbowPillEffect instance;

	[SerializeField]
	private Image image = null;
	[SerializeField]
	private float maxAlpha = 0.3f;
	[Space(4)]
	[SerializeField]
	private float gradientSpeed = 0.5f;
	[SerializeField]
	private Gradient gradient = new Gradient();

	private CoroutineHandle alphaHandle;
	private CoroutineHandle effectUpdateHandle;

	private float elapsedTime;

	/// <summary>
	/// The 0.01 threshold applies to the real alpha, already scaled by maxAlpha, so a nearly
	/// finished fade-out counts as inactive.
	/// </summary>
	public static bool IsActive => instance != null && instance.ImageAlpha > 0.01f;

	public static float ElapsedTime
	{
		get
		{
			return (instance != null) ? instance.elapsedTime : 0f;
		}
		set
		{
			// Show resets elapsedTime to zero, so the saved value is written after it; 120, for
			// example, leaves 480 seconds of the 600-second run.
			if (instance != null && value > 0f && value < 500f)
			{
				Show(600f);
				instance.elapsedTime = value;
			}
		}
	}

	private Color ImageColor
	{
		get
		{
			return image.color;
		}
		set
		{
			image.color = new Color(value.r, value.g, value.b, image.color.a);
		}
	}

	private float ImageAlpha
	{
		get
		{
			return image.color.a;
		}
		set
		{
			image.color = new Color(image.color.r, image.color.g, image.color.b, value);
		}
	}

	private void Start()
	{
		instance = this;
		image.color = Color.clear;
	}

	private void OnDestroy()
	{
		Timing.KillCoroutines(alphaHandle, effectUpdateHandle);
	}

	public static void Show(float time = 600f)
	{
		if (instance != null)
		{
			instance.SetAlpha(1f, 5f);
			instance.RunEffectUpdate(time);
		}
	}

	public static void Stop(float fadeOutTime = 5f)
	{
		if (instance != null)
		{
			instance.SetAlpha(0f, fadeOutTime, true);
		}
	}

	private void RunEffectUpdate(float time)
	{
		elapsedTime = 0f;
		effectUpdateHandle = Timing.RunCoroutineSingleton(EffectUpdate(time), effectUpdateHandle, Segment.LateUpdate, SingletonBehavior.Overwrite);
	}

	private IEnumerator<float> EffectUpdate(float time)
	{
		float progressElapsedTime = 0f;
		// While the fade-in runs, alphaHandle is busy. Once it ends, the first check starts a
		// fade-out over the remaining time, and later frames skip it because that fade keeps the
		// handle running.
		while (elapsedTime < time)
		{
			if (!alphaHandle.IsRunning)
			{
				SetAlpha(0f, time - elapsedTime);
			}
			ImageColor = gradient.Evaluate(progressElapsedTime);
			progressElapsedTime += Time.deltaTime * gradientSpeed;
			elapsedTime += Time.deltaTime;
			// Wraps the gradient position into 0..1; with gradientSpeed 0.5, one colour cycle
			// takes two seconds.
			if (progressElapsedTime > 1f)
			{
				progressElapsedTime -= 1f;
			}
			yield return Timing.WaitForOneFrame;
		}
	}

	private void SetAlpha(float value, float time = 5f, bool stopEffectOnComplete = false)
	{
		// value is a 0..1 fraction of maxAlpha, so 1 with the default maxAlpha gives 0.3.
		value = Mathf.Lerp(0f, maxAlpha, value);
		alphaHandle = Timing.RunCoroutineSingleton(SetAlphaWork(value, time, stopEffectOnComplete), alphaHandle, Segment.LateUpdate, SingletonBehavior.Overwrite);
	}

	private IEnumerator<float> SetAlphaWork(float value, float time, bool stopEffectOnComplete)
	{
		float start = ImageAlpha;
		float elapsedTime = 0f;
		while (elapsedTime < time)
		{
			ImageAlpha = Mathf.Lerp(start, value, MathExtras.SmoothStep(elapsedTime / time));
			elapsedTime += Time.deltaTime;
			yield return Timing.WaitForOneFrame;
		}
		// One more frame passes and the exact target is then set, since the last eased step can
		// stop short of it.
		yield return Timing.WaitForOneFrame;
		ImageAlpha = value;
		if (stopEffectOnComplete)
		{
			// Only Stop passes true, so a stop fade ends the colour cycling and clears the field,
			// reached through this because a local variable shadows it.
			Timing.KillCoroutines(effectUpdateHandle);
			this.elapsedTime = 0f;
		}
	}
}
