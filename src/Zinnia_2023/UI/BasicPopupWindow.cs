/*
 * A single-instance yes/no popup. Show stores a callback, sets the text and opens the window.
 * Accept reports true to the callback, while deny or the exit input reports false, and either one
 * then closes the window. Player control is disallowed while the popup is open, and closing it
 * clears the callback.
 */
using VelsaVel.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class BasicPopupWindow : BasicUI
{
	private static BasicPopupWindow instance;

	[SerializeField]
	private TextMeshProUGUI contentText;
	[SerializeField]
	private Button acceptButton;

	private System.Action<bool> onResult;

	protected override bool HideOtherInterfaceElementsWhenFocusingThis => false;

	protected override void Awake()
	{
		instance = this;

		base.Awake();
		SetActive(false);
	}

	protected override void OnValidExitInputDown()
	{
		base.OnValidExitInputDown();

		if (IsVisible)
		{
			UseCurrentInputEvent();
			OnDenyButton();
		}
	}

	public override void SetActive(bool value)
	{
		base.SetActive(value);

		gameObject.SetActiveSafely(value);

		Player.SetAllowed(!value, this);
	}

	protected override void OnActiveStateChanged(bool isActive)
	{
		base.OnActiveStateChanged(isActive);

		if (isActive)
		{
			acceptButton.SetSelected();
			return;
		}

		// This runs only when the base class reports a real change in visibility, which also
		// requires more than a second since the scene loaded.
		onResult = null;
	}

	public void OnAcceptButton()
	{
		onResult?.Invoke(true);
		SetActive(false);
	}

	public void OnDenyButton()
	{
		onResult?.Invoke(false);
		SetActive(false);
	}

	public static void Show(string content, System.Action<bool> onResult)
	{
		if (instance != null)
		{
			// Callbacks accumulate with +=, so if Show is called twice before a result, both
			// callbacks receive it.
			instance.onResult += onResult;
			instance.contentText.SetText(content);
			instance.SetActive(true);
		}
	}

	public static void Hide()
	{
		if (instance != null)
			instance.SetActive(false);
	}
}
