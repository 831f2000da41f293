/*
 * Shows or hides subtitle text according to two things: what each element has requested and the
 * global subtitles setting. Each SubtitleElement registers with the static SubtitlesManager in
 * Awake and leaves in OnDestroy. A change to the setting is therefore pushed to every registered
 * element, and each one recomputes its visibility from its stored requested state.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public static class SubtitlesManager
{
    private static List<SubtitleElement> elementDatabase = new List<SubtitleElement>();

    public static bool SubtitlesAllowed => Settings.SubtitlesOn;

    public static void OnSubtitlesAllowedChanged(bool value)
    {
        // Null entries are skipped rather than pruned.
        elementDatabase.ForEach(element =>
        {
            element?.OnSubtitlesAllowedChanged(value);
        });
    }

    public static void Register(SubtitleElement element)
    {
        // Duplicates are rejected, so each element gets one notification per setting change.
        if (element != null && !elementDatabase.Contains(element))
            elementDatabase.Add(element);
    }

    public static void Deregister(SubtitleElement element)
    {
        if (element != null && elementDatabase.Contains(element))
            elementDatabase.Remove(element);
    }
}

public class SubtitleElement : MonoBehaviour
{
    [SerializeField] private GameObject element = null;

    private TextMeshProUGUI text = null;

    /// <summary>
    /// The requested state is kept apart from actual visibility, so turning subtitles back on
    /// restores the elements that asked to be shown.
    /// </summary>
    private bool active = false;

    /// <summary>
    /// Falls back to this component's own object when no target is assigned.
    /// </summary>
    private GameObject Element => element ?? gameObject;
    private TextMeshProUGUI Text
    {
        get
        {
            // The text component is looked up on first use and cached.
            if (text == null)
                text = Element.GetComponent<TextMeshProUGUI>();

            return text;
        }
    }

    public bool IsActive => active;

    public bool IsVisible => Element.activeSelf;

    private bool IsAllowed => SubtitlesManager.SubtitlesAllowed;

    private void Awake()
    {
        SetText(null);

        // The stored state is reapplied 0.1 seconds after Awake, so visibility is recomputed
        // against the setting as it stands at that moment.
        Invoke("ActiveCheck", 0.1f);

        SubtitlesManager.Register(this);
    }

    private void OnDestroy()
    {
        SubtitlesManager.Deregister(this);
    }

    private void ActiveCheck()
    {
        SetActiveInternal(active);
    }

    public void OnSubtitlesAllowedChanged(bool value)
    {
        SetActiveInternal(active);
    }

    public void SetActive(bool value)
    {
        active = value;

        SetActiveInternal(active);
    }

    private void SetActiveInternal(bool value)
    {
        // The element is visible only when subtitles are allowed and the element has requested to
        // be shown.
        Element.SetActiveSafe(IsAllowed && value);
    }

    public void SetText(string value)
    {
        // Null or empty text hides the element. Text that is unchanged is not written again.
        if (value != null && value != "")
        {
            if (Text.text != value) Text.text = value;

            SetActive(true);
        }
        else
        {
            SetActive(false);
        }
    }
}
