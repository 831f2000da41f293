/*
 * A generic popup with a header and a variable set of buttons, drawn from a pool of
 * OptionsPopupWindowButton instances under window. Show sets the header, adds the close callback,
 * opens the popup and assigns one pooled button per non-null BasicButtonDetails. Closing runs the
 * callback, then Hide clears it, and deactivation hides every pooled button so it can be reused.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class OptionsPopupWindow : BasicUI {
	private static OptionsPopupWindow instance;

	[SerializeField] private TextMeshProUGUI headerText;
	[SerializeField] private Transform window;

	[Space(6)]
	[SerializeField] private GameObject buttonPrefab;

	private List<OptionsPopupWindowButton> buttonsPool = new List<OptionsPopupWindowButton>();

	private Action onCloseButton;


	public static bool IsActiveAndVisible => instance != null && instance.IsVisible;


	protected override void Awake() {
		instance = this;

		base.Awake();
		SetActive(false);
	}

	protected override void OnValidExitInputDown() {
		base.OnValidExitInputDown();

		if (IsVisible) {
			UseCurrentInputEvent();
			OnCloseButton();
		}
	}


	public void OnCloseButton() {
		onCloseButton?.Invoke();
		Hide();
	}


	public override void SetActive(bool value) {
		base.SetActive(value);
		gameObject.SetActiveSafe(value);
	}
	protected override void OnActiveStateChanged(bool isActive) {
		base.OnActiveStateChanged(isActive);
		if (!isActive) {
			instance.HideAllButtons();
		}
	}


	public static void Show(string headerText, Action onCloseButton, params BasicButtonDetails[] buttons) {
		if (instance != null && instance.IsAllowed) {
			// Callbacks are combined with +=, so two Show calls without a Hide in between both run
			// on close; Hide resets the callback to null.
			instance.onCloseButton += onCloseButton;

			instance.headerText.text = headerText;
			instance.SetActive(true);

			int index = 0;
			foreach (var button in buttons) {
				if (button != null) {
					var newButton = instance.ShowButton(button);
					// The index counts null entries too, so if the first entry is null no button
					// gets selected for non-pointer navigation.
					if (index == 0 && !InputInfo.IsPointerActive) {
						EventSystem.current.SetSelectedGameObject(newButton.gameObject);
					}
				}
				index++;
			}
		}
	}
	public static void Hide() {
		if (instance != null) {
			instance.onCloseButton = null;
			instance.SetActive(false);
		}
	}


	/// <summary>
	/// Reuses the first hidden pooled button. When none is free it instantiates the prefab under
	/// window and adds it to the pool, so the pool only grows.
	/// </summary>
	private OptionsPopupWindowButton ShowButton(BasicButtonDetails details) {
		foreach (var item in buttonsPool) {
			if (item != null && item.IsAvailable) {
				item.Show(details);
				return item;
			}
		}

		var newButton = Instantiate(buttonPrefab, window, false).GetComponent<OptionsPopupWindowButton>();
		buttonsPool.Add(newButton);
		newButton.Show(details);
		return newButton;
	}
	private void HideAllButtons() {
		foreach (var item in buttonsPool) {
			if (item != null) {
				if (item.IsVisible) {
					item.Hide();
				}
			}
		}
	}
}
