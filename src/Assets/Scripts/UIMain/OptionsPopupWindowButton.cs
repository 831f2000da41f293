/*
 * One pooled popup button. Show sets the label and stores the details, a press runs their onPress,
 * and Hide deactivates the button and drops them; the button counts as available while its
 * GameObject is inactive.
 */
using TMPro;
using UnityEngine;

public class OptionsPopupWindowButton : MonoBehaviour {
	[SerializeField] private TextMeshProUGUI text;

	private BasicButtonDetails activeDetails;


	public bool IsAvailable => !IsVisible;
	public bool IsVisible => gameObject.activeSelf;


	public void OnButtonPressed() {
		activeDetails?.onPress?.Invoke();
	}

	public void Show(BasicButtonDetails details) {
		text.text = details.name;

		gameObject.SetActiveSafe(true);
		activeDetails = details;
	}
	public void Hide() {
		gameObject.SetActiveSafe(false);
		activeDetails = null;
	}
}
