/*
 * Captures the screen when the Screenshot input action fires. It saves the capture as the first
 * free numbered PNG in a Screenshots folder under the data path. Afterwards it fades a white flash
 * image out over 0.6 seconds. The flash lives on this object's own GameObject, which stays
 * inactive except during the fade.
 */
using System.Collections.Generic;
using System.IO;
using VelsaVel.EasyAudio;
using MEC;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class Screenshotter : MonoBehaviour
{
	[SerializeField]
	private AudioClip audioClip;

	[SerializeField]
	private float audioClipVolume = 0.6f;

	private Image flashImage;

	private string path;

	private CoroutineHandle activeTaskHandle;

	private string shotName = "/Screenshot ";

	private void Awake()
	{
		path = Application.dataPath + "/Screenshots";
		flashImage = GetComponentInChildren<Image>();
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
		// Any leftover CS.shot file in persistent data is removed at startup.
		if (File.Exists(Application.persistentDataPath + "/CS.shot"))
		{
			File.Delete(Application.persistentDataPath + "/CS.shot");
		}
		SetCanvasActive(value: false);
		InputManager.System.Actions.Screenshot.performed += OnScreenshotInputDown;
	}

	protected void OnDestroy()
	{
		InputManager.System.Actions.Screenshot.performed -= OnScreenshotInputDown;
	}

	protected virtual void OnScreenshotInputDown(InputAction.CallbackContext obj)
	{
		RunTakeScreenshot();
	}

	private void SetCanvasActive(bool value)
	{
		if (flashImage != null)
		{
			// Toggles this whole GameObject, and only when a child Image was found.
			base.gameObject.SetActive(value);
		}
	}

	private void RunTakeScreenshot()
	{
		// Runs at end of frame so ReadPixels sees the finished render; Overwrite makes a new press
		// replace a capture still in progress.
		activeTaskHandle = Timing.RunCoroutineSingleton(TakeScreenshotWork(), activeTaskHandle, Segment.EndOfFrame, SingletonBehavior.Overwrite);
	}

	private IEnumerator<float> TakeScreenshotWork()
	{
		// The flash is hidden first, then one frame passes so it is not in the captured image.
		SetCanvasActive(value: false);
		EasyAudioCore.PlayClip(audioClip, audioClipVolume, VelsaVel.EasyAudio.AudioType.Default, 1f, true, false, "", null, null, null, 120f, 5f, 25f);
		// In MEC, yielding negative infinity waits one frame.
		yield return float.NegativeInfinity;
		Texture2D texture2D = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, mipChain: false);
		texture2D.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
		texture2D.Apply();
		WriteScreenshotToDisk(texture2D);
		float elapsedTime = 0f;
		float fadeTime = 0.6f;
		Color startColor = Color.white;
		Color endColor = new Color(1f, 1f, 1f, 0f);
		flashImage.color = startColor;
		SetCanvasActive(value: true);
		while (elapsedTime < fadeTime)
		{
			flashImage.color = Color.Lerp(startColor, endColor, elapsedTime / fadeTime);
			// Unscaled time keeps the fade running even when time scale is 0.
			elapsedTime += Time.unscaledDeltaTime;
			yield return float.NegativeInfinity;
		}
		SetCanvasActive(value: false);
	}

	private void WriteScreenshotToDisk(Texture2D data)
	{
		// Tries names 1 to 19999 and writes to the first that does not exist; if all exist,
		// nothing is saved.
		for (int i = 1; i < 20000; i++)
		{
			string text = path + shotName + i + ".png";
			if (!File.Exists(text))
			{
				File.WriteAllBytes(text, data.EncodeToPNG());
				break;
			}
		}
	}
}
