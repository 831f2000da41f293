/*
 * A three-digit combination lock: each digit button cycles its value from 1 to 9, and checking
 * compares the digits with PasscodeCowboy.RandomNumbers. On a match it plays a sound, locks the
 * buttons, and 0.8 s later opens the gate and closes itself. Save hands out the live digit array.
 * Load replaces it, opening the gate and locking the buttons if the loaded digits already match.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VelsaVel.EasyAudio;

public class McleansCavePasscodeMenu : BasicUI {
	internal const int RandomNumbersLength = 3;
	internal const int RandomNumbersMin = 1;
	internal const int RandomNumbersMax = 9;

	private static McleansCavePasscodeMenu instance;

	[SerializeField] private Button[] numberButtons;
	[SerializeField] private TextMeshProUGUI[] numberTexts;

	[SerializeField] private Button checkPasscodeButton;

	[Space(6)]
	[SerializeField] private float correctCodeAudioClipVolume = 0.8f;
	[SerializeField] private AudioClip correctCodeAudioClip;

	/// <summary>
	/// Digits start at 7, 7, 7, the same default Save returns when no instance exists.
	/// </summary>
	private int[] numberValues = new int[RandomNumbersLength] { 7, 7, 7 };


	public static bool IsActive => instance != null && instance.IsVisible;

	/// <summary>
	/// False without an instance; otherwise returns false at the first digit that differs.
	/// </summary>
	public static bool IsPasscodeCorrect {
		get {
			if (instance != null) {
				for (int i = 0; i < RandomNumbersLength; i++) {
					if (instance.numberValues[i] != PasscodeCowboy.RandomNumbers[i]) {
						return false;
					}
				}
				return true;
			}
			return false;
		}
	}


	protected override void Awake() {
		instance = this;

		base.Awake();
		SetActive(false);
	}

	protected override void OnValidExitInputDown() {
		base.OnValidExitInputDown();

		if (IsVisible) {
			UseCurrentInputEvent();

			SetActive(false);
		}
	}


	public void IncreaseNumberButton(int numberIndex) {
		PlayClickAudioClip();

		// An out-of-range index changes nothing, but the click still plays and the texts still
		// refresh.
		if (numberIndex >= 0 && numberIndex < numberValues.Length) {
			numberValues[numberIndex]++;
			// Wraps back to the minimum, so 9 becomes 1.
			if (numberValues[numberIndex] > RandomNumbersMax) {
				numberValues[numberIndex] = RandomNumbersMin;
			}
		}
		UpdateTextRenderers();
	}
	public void CheckPasscodeButton() {
		if (IsPasscodeCorrect) {
			PlayClickAudioClip();
			EasyAudioCore.PlayClip(correctCodeAudioClip, correctCodeAudioClipVolume);

			// The gate opens and the menu closes 0.8 s later. Meanwhile the buttons are disabled
			// so the correct digits cannot be changed.
			Invoke(nameof(CheckPasscodeButtonLateWork), 0.8f);
			UpdateButtonsInteractableState();
		} else {
			PlayErrorAudioClip();
		}
	}
	private void CheckPasscodeButtonLateWork() {
		_ = TryOpenGate();
		SetActive(false);
	}

	private void UpdateTextRenderers() {
		for (int i = 0; i < numberTexts.Length; i++) {
			if (i < numberValues.Length) {
				numberTexts[i].text = numberValues[i].ToString();
			}
		}
	}
	private void UpdateButtonsInteractableState() {
		for (int i = 0; i < numberButtons.Length; i++) {
			if (i < numberButtons.Length) {
				numberButtons[i].interactable = !IsPasscodeCorrect;
			}
		}
		checkPasscodeButton.interactable = !IsPasscodeCorrect;
	}


	public override void SetActive(bool value) {
		base.SetActive(value);
		gameObject.SetActiveSafe(value);

		if (value) {
			UpdateTextRenderers();
		}
	}


	private bool TryOpenGate() {
		if (IsPasscodeCorrect) {
			McleansCavePasscodeObject.OpenGate();
		}
		// Re-evaluates the passcode rather than caching the first check.
		return IsPasscodeCorrect;
	}


	public static void Show() {
		if (instance != null) {
			instance.SetActive(true);
		}
	}
	public static void Hide() {
		if (instance != null) {
			instance.SetActive(false);
		}
	}

	public static bool TryPressCheckPasscodeButton() {
		// Returns false without checking when there is no instance or the check button is
		// disabled, as it is after a correct code.
		if (instance != null && instance.checkPasscodeButton.interactable) {
			instance.CheckPasscodeButton();
			return true;
		}
		return false;
	}

	internal static int[] Save() {
		// Returns the instance's own array, not a copy.
		return instance != null ? instance.numberValues : new int[RandomNumbersLength] { 7, 7, 7 };
	}
	internal static void Load(int[] numberValues) {
		if (instance != null) {
			// The given array is stored as is; it needs at least RandomNumbersLength entries,
			// since IsPasscodeCorrect indexes that far.
			instance.numberValues = numberValues;

			instance.TryOpenGate();
			// Sets every button to the opposite of IsPasscodeCorrect, so a loaded wrong code
			// re-enables buttons left locked earlier.
			instance.UpdateButtonsInteractableState();
		}
	}
}
