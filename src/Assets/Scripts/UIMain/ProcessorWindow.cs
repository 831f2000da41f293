/*
 * Displays one InteractableFurnace. UpdateContent sets the header, moves the object's input and
 * output slots under this window's containers and selects the first input slot for non-pointer
 * navigation. Each frame the object's ActiveProgress is copied into the slider, with x as the
 * value and y as the maximum, until ClearContent drops the object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ProcessorWindow : MonoBehaviour {
	[SerializeField] private TextMeshProUGUI headerText;

	[Space(8)]
	[SerializeField] private RectTransform inputSlotsBase;
	[SerializeField] private RectTransform outputSlotsBase;

	[Space(10)]
	[SerializeField] private Slider progressSlider;


	private InteractableFurnace activeObject;


	public void UpdateContent(InteractableFurnace referenceObject) {
		headerText.text = referenceObject.DisplayName;

		referenceObject.InputInventory.SetAllSlotsParent(inputSlotsBase);
		referenceObject.OutputInventory.SetAllSlotsParent(outputSlotsBase);

		activeObject = referenceObject;
		if (!InputInfo.IsPointerActive) {
			// Assumes the object supplies at least one input slot, since GetChild(0) needs a
			// child.
			EventSystem.current.SetSelectedGameObject(inputSlotsBase.GetChild(0).gameObject);
		}
	}
	public void ClearContent() {
		activeObject = null;
	}


	private void Update() {
		UpdateProgressValues();
	}

	private void UpdateProgressValues() {
		if (activeObject != null) {
			var currentProgress = activeObject.ActiveProgress;
			// The maximum is updated before the value so the new value is not clamped to the old
			// maximum.
			if (progressSlider.maxValue != currentProgress.y) {
				progressSlider.maxValue = currentProgress.y;
			}
			if (progressSlider.value != currentProgress.x) {
				progressSlider.value = currentProgress.x;
			}
		}
	}
}
