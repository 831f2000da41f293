/*
 * Shows a panel for the static Dog with health and hunger sliders, follow and fetch toggles, a
 * pick-up button and an editable name, and writes the player's edits back through Dog's setters.
 * Awake registers the single instance that the static Show and Hide use, then starts the panel
 * hidden. Every show or hide refreshes all widgets from Dog, and the sliders are also refreshed on
 * a half-second timer.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DogMenu : BasicUI {
	private static DogMenu instance;

	[SerializeField] private Slider healthSlider;
	[SerializeField] private Slider hungerSlider;

	[Space(6)]
	[SerializeField] private Button pickUpButton;
	[SerializeField] private Toggle followToggle;
	[SerializeField] private Toggle fetchToggle;
	[SerializeField] private TextMeshProUGUI fetchToggleLabel;

	[Space(6)]
	[SerializeField] private TMP_InputField nameField;


	/// <summary>
	/// False when no instance has run Awake.
	/// </summary>
	public static bool IsActive => instance != null && instance.IsVisible;


	protected override void Awake() {
		instance = this;

		base.Awake();
		SetActive(false);

		// Health and hunger can change while the panel is open, so the sliders are re-read every
		// 0.5 s, starting 0.5 s after Awake. The toggles and name are refreshed only on SetActive
		// and on edits.
		InvokeRepeating(nameof(UpdateSliderRenderers), 0.5f, 0.5f);
	}

	protected override void OnValidExitInputDown() {
		base.OnValidExitInputDown();

		if (IsVisible) {
			UseCurrentInputEvent();

			// The exit event is consumed whenever the panel is visible, but the panel closes only
			// if the name field is not being typed in, so exit while editing does nothing.
			if (!nameField.isFocused) {
				SetActive(false);
			}
		}
	}


	internal static void Show() {
		if (instance != null) {
			instance.SetActive(true);
		}
	}
	internal static void Hide() {
		if (instance != null) {
			instance.SetActive(false);
		}
	}


	public override void SetActive(bool value) {
		base.SetActive(value);
		// Runs on hide as well as show, so the widgets already hold Dog's current values before
		// the GameObject is toggled.
		UpdateAllRenderers();
		gameObject.SetActiveSafe(value);
	}
	private void UpdateAllRenderers() {
		nameField.text = Dog.Name;
		UpdateSliderRenderers();
		if (pickUpButton.interactable != Dog.IsActive) {
			pickUpButton.interactable = Dog.IsActive;
		}
		UpdateToggleRenderers();
	}
	private void UpdateSliderRenderers() {
		// maxValue is set before value so the new value is not clamped to the old maximum. For
		// example, with an old max of 100, a new max of 200 and a health of 150, setting the value
		// first would clamp it to 100.
		if (healthSlider.maxValue != Dog.MaxHealth || healthSlider.value != Dog.Health) {
			healthSlider.maxValue = Dog.MaxHealth;
			healthSlider.value = Dog.Health;
		}
		if (hungerSlider.maxValue != Dog.MaxHunger || hungerSlider.value != Dog.Hunger) {
			hungerSlider.maxValue = Dog.MaxHunger;
			hungerSlider.value = Dog.Hunger;
		}
	}
	private void UpdateToggleRenderers() {
		followToggle.isOn = Dog.IsFollowPlayerActive;
		fetchToggle.isOn = Dog.IsFetchActive;
		// Fetch can be changed only while follow is on.
		fetchToggle.interactable = followToggle.isOn;
	}

	private Color normalLabel = new Color(0f, 0f, 0f, 1f);
	private Color disabledLabel = new Color(0f, 0f, 0f, 0.392f);


	/// <summary>
	/// All three widgets are pushed to Dog on any single change. The toggles are then re-read from
	/// Dog, so they show Dog's resulting state and the fetch toggle's interactability tracks the
	/// follow toggle.
	/// </summary>
	public void OnAnyValueChanged() {
		Dog.SetFollowAllowed(followToggle.isOn);
		Dog.SetFetchAllowed(fetchToggle.isOn);
		Dog.SetName(nameField.text);

		UpdateToggleRenderers();
	}

	public void PickUpButton() {
		Dog.PickUp();
		SetActive(false);
	}


	public void OnNameFieldFocused() {
		// Blocks player control while typing, passing this menu as the second argument. The
		// defocus handler passes the same menu to allow control again.
		Player.SetAllowed(false, this);
	}
	public void OnNameFieldDefocused() {
		Player.SetAllowed(true, this);
	}
}
