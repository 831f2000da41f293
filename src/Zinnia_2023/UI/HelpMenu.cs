/*
 * A help panel toggled by its own input when BasicUI allows it and DogMenu is closed. The exit
 * input closes it, and the static IsActive reports whether it is showing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Video;

public class HelpMenu : BasicUI
{
	private static HelpMenu instance;

	[SerializeField]
	private GameObject container;

	public static bool IsActive => instance != null && instance.IsVisible;
	protected override bool IsAllowed => base.IsAllowed && DogMenu.IsActive == false;

	protected override void Awake()
	{
		base.Awake();
		instance = this;
		SetActive(false);
		InputManager.UI.Actions.HelpMenu.performed += OnHelpMenuInputDown;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		InputManager.UI.Actions.HelpMenu.performed -= OnHelpMenuInputDown;
	}

	protected void OnHelpMenuInputDown(InputAction.CallbackContext obj)
	{
		if (InputManager.UI.IsInputEventValid && IsAllowed)
		{
			UseCurrentInputEvent();
			SetActive(!IsVisible);
		}
	}

	protected override void OnValidExitInputDown()
	{
		base.OnValidExitInputDown();

		if (IsVisible)
		{
			SetActive(false);
			UseCurrentInputEvent();
		}
	}

	public override void SetActive(bool value)
	{
		base.SetActive(value);
		// Base runs first so that IsVisible still holds the previous state when BasicUI compares
		// it.
		gameObject.SetActiveSafe(value);
	}
}
