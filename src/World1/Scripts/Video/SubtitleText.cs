/*
 * Holds the child TextMeshPro text found in Initialize. SetText shows the object for a non-empty
 * line and hides it for an empty or null one.
 */
using UnityEngine;
using TMPro;

// The subtitle line shown over a playing video (VideoManager).
public class SubtitleText : MonoBehaviour {
    private TextMeshProUGUI text;

    public void Initialize() {
        text = GetComponentInChildren<TextMeshProUGUI>(true);
        DisableSubtitle();
    }

    public void SetText(string value) {
        // Lets SetText work even when Initialize was not called first.
        if (text == null) {
            Initialize();
        }
        if (text != null) {
            text.text = value;
        }
        gameObject.SetActiveSafe(!string.IsNullOrEmpty(value));
    }

    public void DisableSubtitle() {
        if (text != null) {
            text.text = "";
        }
        gameObject.SetActiveSafe(false);
    }
}
