/*
 * Fades a UI Image and/or Text from startColour toward endColour. Each enable resets the colour
 * and waits startFading seconds, then moves the colour a step per frame with LerpColour. Unscaled
 * time keeps it running when Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleFade : MonoBehaviour
{
	private void Awake()
	{
		if (GetComponent<Image>() != null)
			img = GetComponent<Image>();

		if (GetComponent<Text>() != null)
			txt = GetComponent<Text>();
	}

	private void OnEnable()
	{
		if (img != null)
		{
			img.color = startColour;
		}
		if (txt != null)
		{
			txt.color = startColour;
		}

		fade = false;
		timer = 0;
	}

	private void Update()
	{
		if (fade == true)
		{
			if (img != null)
				img.color = img.color.LerpColour(endColour, Time.unscaledDeltaTime * fadeSpeed);

			if (txt != null)
				txt.color = txt.color.LerpColour(endColour, Time.unscaledDeltaTime * fadeSpeed);
		}
		else
		{
			if (timer >= startFading)
			{
				fade = true;
				timer = 0;
			}
			else
			{
				// 1 / (1 / dt) equals the unscaled frame time, so the timer counts seconds.
				if (fade == false)
					timer += 1 / (1 / Time.unscaledDeltaTime);
			}
		}
	}


	private Image img;
	[HideInInspector]
	public Text txt;

	public float startFading;
	public float fadeSpeed;

	public Color startColour, endColour;

	private float timer;
	private bool fade;
}
