/*
 * Runs the single dialogue bar, which has a speaker icon or live player preview, typed text and
 * pooled choice buttons, plus two subtitle elements. Static methods forward to the one instance
 * and do nothing when none exists. SetBarDisplay starts a sequence that opens the bar, sets the
 * icon and clears old buttons, then waits for the typed text before showing each button in turn.
 * The sequence, the text typing and the buttons each run under their own singleton coroutine
 * handle, so a new call overwrites the running one. Hiding the bar clears the icon, stops typing,
 * empties the text and hides the buttons; subtitles switch to the element matching the bar state.
 */
using MEC;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using VelsaVel.Utilities;
using System.Collections.Generic;
using System.Collections;
using VelsaVel.EasyDialogue;
using VelsaVel.EasyAudio;

public class DialogueDisplay : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the last DialogueDisplay to wake receives every static call.
    /// </summary>
    private static DialogueDisplay instance;

    #region DATA
    [Space(2)]
    [Tooltip("The default random audio clips that can play when each character is shown.")]
    [SerializeField] protected AudioClipData[] defaultClipsPerChar;
    [Tooltip("The default amount of time that it takes to show each character. A value of 0 will show the entire dialogue instantly.")]
    [SerializeField] protected float defaultTimePerChar = 0.01f;
    [Tooltip("The default audio pitch (smaller = deeper, bigger = higher pitched).")]
    [SerializeField] protected float defaultClipPerCharPitch = 1f;

    [Space(2)]
    [Tooltip("The default random audio clips that can play when each button is shown.")]
    [SerializeField] protected AudioClipData[] defaultClipsPerButton;
    [Space(6)]
    [Tooltip("The default amount of time that it takes to show each button.")]
    [SerializeField] protected float defaultTimePerButton = 0.25f;
    #endregion DATA

    [SerializeField] private Image dialogueBar;
    [SerializeField] private Sprite defaultDialogueBarSprite;
    [SerializeField] private Sprite emptyDialogueBarSprite;

    [Space(6)]
    [SerializeField] private GameObject playerDialogueSpeaker;
    [SerializeField] private Image dialogueSpeakerIcon;
    [SerializeField] private TextMeshProUGUI dialogueSpeakerText;
    [SerializeField] private LayoutElement dialogueSpeakerTextElement;

    [Space(6)]
    [SerializeField] private Transform buttonGroupBase;
    [SerializeField] private GameObject buttonPrefab;
    [SerializeField] private GameObject imageButtonPrefab;

    [Space(4)]
    [SerializeField] private TextMeshProUGUI dialogueEmptyText;

    [Space(12)]
    [SerializeField] private SubtitleElement subtitlesElement;
    [SerializeField] private SubtitleElement subtitlesAlternateElement;

    /// <summary>
    /// The whole display sequence runs on Update, but typing and buttons run on RealtimeUpdate and
    /// so advance even when game time is scaled.
    /// </summary>
    protected CoroutineHandle dialogueHandle;
    protected CoroutineHandle dialogueTextHandle;
    protected CoroutineHandle dialogueButtonsHandle;
    /// <summary>
    /// Buttons are never destroyed here; hidden ones are reused by GetOrCreateButton.
    /// </summary>
    private List<DialogueBarButton> buttonPool = new List<DialogueBarButton>();

    public static bool IsBarActive
    {
        get { return instance != null && instance.dialogueBar.gameObject.activeSelf; }
    }

    public static bool IsAnyButtonActive
    {
        get
        {
            // True only while the bar is shown and at least one pooled button is visible.
            if (IsBarActive && !instance.buttonPool.IsNullOrEmpty())
            {
                foreach (var button in instance.buttonPool)
                {
                    if (button != null && button.IsVisible)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    private void Awake()
    {
        instance = this;

        // Forces the closed state at start, clearing texts and buttons when the bar begins active
        // in the scene, and hides subtitles.
        SetBarActive(false);
        SetSubtitles(null);
    }

    #region BACKGROUND
    public static void SetBarActive(bool value)
    {
        instance?.SetBarActiveWork(value);
    }

    private void SetBarActiveWork(bool value)
    {
        // Bar visibility is read from the bar object's activeSelf, so repeated calls with the same
        // value change nothing, including the resets below.
        if (IsBarActive == value)
        {
            return;
        }

        if (value)
        {
            // Opening restores the default bar sprite and speaker text and disables the empty-text
            // label.
            if (dialogueBar.sprite != defaultDialogueBarSprite)
            {
                dialogueBar.sprite = defaultDialogueBarSprite;
            }
            if (!dialogueSpeakerText.enabled)
            {
                dialogueSpeakerText.enabled = true;
            }
            if (dialogueEmptyText.enabled)
            {
                dialogueEmptyText.enabled = false;
            }
        }
        else
        {
            SetSpeakerIcon(null);
            StopSetBarTextWork();
            dialogueSpeakerText.text = "";
            dialogueEmptyText.text = "";
            HideButtons();
        }

        if (dialogueBar.gameObject.activeSelf != value)
        {
            dialogueBar.gameObject.SetActive(value);
        }
        // Runs after the bar toggles so subtitles move to the element that matches the new bar
        // state.
        UpdateSubtitlesDisplayPositions();
    }
    #endregion BACKGROUND

    #region BAR DISPLAY
    public static void SetBarDisplay(Speaker speaker, string text)
    {
        SetBarDisplay(speaker, text, null);
    }

    public static void SetBarDisplay(Speaker speaker, string text, ButtonGroup buttons)
    {
        // The live player preview is used only for the Tree speaker. The pitch comes from the
        // speaker's announcer and is null when none is found, which falls back to the default
        // pitch.
        SetBarDisplay(
            DialogueManager.GetIcon(speaker),
            speaker == Speaker.Tree,
            text,
            buttons,
            DialogueDatabase.GetAnnouncer(speaker.GetAnnouncerValue())?.audioPitch);
    }

    public static void SetBarDisplay(Sprite speakerIcon, bool useLivePlayerPreview, string text)
    {
        SetBarDisplay(speakerIcon, useLivePlayerPreview, text, null);
    }

    public static void SetBarDisplay(Sprite speakerIcon, bool useLivePlayerPreview, string text, ButtonGroup buttons, float? audioPitch = null)
    {
        instance?.SetBarDisplayInternal(speakerIcon, useLivePlayerPreview, text, buttons, audioPitch);
    }

    private void SetBarDisplayInternal(Sprite speakerIcon, bool useLivePlayerPreview, string text, ButtonGroup buttons, float? audioPitch)
    {
        dialogueHandle = Timing.RunCoroutineSingleton(
            SetBarDisplayWork(speakerIcon, useLivePlayerPreview, text, buttons, audioPitch),
            dialogueHandle,
            Segment.Update,
            SingletonBehavior.Overwrite);
    }

    private IEnumerator<float> SetBarDisplayWork(Sprite speakerIcon, bool useLivePlayerPreview, string text, ButtonGroup buttons, float? audioPitch)
    {
        SetBarActive(true); // Sets the active state of the bar graphic
        SetSpeakerIcon(speakerIcon, useLivePlayerPreview); // Sets the speaker icon
        HideButtons(); // Hides any active buttons
        // Buttons appear only after the whole text has finished typing.
        yield return Timing.WaitUntilDone(SetBarText(text, null, audioPitch)); // Sets speaker text

        if (buttons != null)
        {
            yield return Timing.WaitUntilDone(ShowButtons(buttons)); // Shows buttons and sets event
        }
    }
    #endregion BAR DISPLAY

    #region TEXT
    /// <summary>
    /// Called only from the display sequence, which runs on the instance, so instance is set here.
    /// </summary>
    private static CoroutineHandle SetBarText(string value, float? timePerChar = null, float? audioPitch = null)
    {
        return instance.SetBarTextInternal(value, timePerChar, audioPitch);
    }

    private CoroutineHandle SetBarTextInternal(string value, float? timePerChar, float? audioPitch)
    {
        // Null arguments fall back to the inspector defaults.
        return dialogueTextHandle = Timing.RunCoroutineSingleton(SetBarTextWork(value, timePerChar ?? defaultTimePerChar, audioPitch ?? defaultClipPerCharPitch), dialogueTextHandle, Segment.RealtimeUpdate, SingletonBehavior.Overwrite);
    }

    private IEnumerator<float> SetBarTextWork(string value, float timePerChar, float audioPitch)
    {
        SetBarTextRaw("");

        // Reveals one more character per step, playing a random per-character clip each time; for
        // example "Hi" shows "H", then "Hi". An empty string skips the loop.
        for (int i = 0; i < value.Length; i++)
        {
            SetBarTextRaw(value.Substring(0, i + 1));

            if (!defaultClipsPerChar.IsNullOrEmpty())
            {
                var clipValue = defaultClipsPerChar.RandomItem();
                EasyAudioCore.PlayClip(clipValue.clip, clipValue.volume, VelsaVel.EasyAudio.AudioType.UserInterface, audioPitch, true, false);
            }
            yield return Timing.WaitForSeconds(timePerChar);
        }
        // Sets the full text once more, so the label is correct even when the loop does nothing.
        SetBarTextRaw(value);
    }

    private void SetBarTextRaw(string value)
    {
        // Both labels always receive the same text; assignments are skipped when the value is
        // unchanged.
        if (dialogueSpeakerText.text != value)
        {
            dialogueSpeakerText.text = value;
        }
        if (dialogueEmptyText.text != value)
        {
            dialogueEmptyText.text = value;
        }
    }

    private void StopSetBarTextWork()
    {
        Timing.KillCoroutines(dialogueTextHandle);
    }
    #endregion TEXT

    #region SUBTITLES
    public static void SetSubtitles(string value)
    {
        instance?.SetSubtitlesWork(value);
    }

    private void SetSubtitlesWork(string value)
    {
        // Both elements get the text and the visibility is then recalculated.
        subtitlesElement.SetText(value);
        subtitlesAlternateElement.SetText(value);

        UpdateSubtitlesDisplayPositions();
    }

    private void UpdateSubtitlesDisplayPositions()
    {
        // If either element reports active after the text was set, the plain one shows while the
        // bar is hidden and the alternate one while it is shown; otherwise both hide.
        bool value = subtitlesElement.IsActive || subtitlesAlternateElement.IsActive;
        subtitlesElement.SetActive(value && !IsBarActive);
        subtitlesAlternateElement.SetActive(value && IsBarActive);
    }
    #endregion SUBTITLES

    #region SPEAKER ICON
    /// <summary>
    /// To disable the speaker icon, call this with null as the value.
    /// </summary>
    public static void SetSpeakerIcon(Sprite value, bool useLivePlayerPreview = false)
    {
        instance?.SetSpeakerIconWork(value, useLivePlayerPreview);
    }

    /// <summary>
    /// To disable the speaker icon, call this with null as the value.
    /// </summary>
    private void SetSpeakerIconWork(Sprite value, bool useLivePlayerPreview)
    {
        // The live preview wins over any sprite: the preview object shows and the icon image
        // hides. Passing a null sprite without the preview hides both.
        if (value != null || useLivePlayerPreview)
        {
            playerDialogueSpeaker.SetActive(useLivePlayerPreview);

            if (!useLivePlayerPreview)
            {
                dialogueSpeakerIcon.sprite = value;
            }
            dialogueSpeakerIcon.gameObject.SetActive(!useLivePlayerPreview);
        }
        else
        {
            dialogueSpeakerIcon.gameObject.SetActive(false);
            playerDialogueSpeaker.SetActive(false);
        }
    }
    #endregion SPEAKER ICON

    #region BUTTONS
    private CoroutineHandle ShowButtons(ButtonGroup buttonGroup)
    {
        return dialogueButtonsHandle = Timing.RunCoroutineSingleton(ShowButtonsWork(buttonGroup), dialogueButtonsHandle, Segment.RealtimeUpdate, SingletonBehavior.Overwrite);
    }

    private IEnumerator<float> ShowButtonsWork(ButtonGroup buttonGroup)
    {
        // The speaker text layout element is disabled while choices are on screen;
        // HideButtonsInternal turns it back on.
        dialogueSpeakerTextElement.enabled = false;

        for (int i = 0; i < buttonGroup.buttons.Count; i++)
        {
            if (!defaultClipsPerButton.IsNullOrEmpty())
            {
                var value = defaultClipsPerButton.RandomItem();
                EasyAudioCore.PlayClip(value.clip, value.volume, VelsaVel.EasyAudio.AudioType.UserInterface, 1f, true, false);
            }
            // Each button's own pop-in is awaited, so choices appear one after another; index i is
            // what onPressed later receives.
            yield return Timing.WaitUntilDone(GetOrCreateButton(buttonGroup.buttons[i]).Show(i, buttonGroup.buttons[i], buttonGroup.onPressed));
        }
    }

    private static void HideButtons()
    {
        if (instance != null)
        {
            instance.HideButtonsInternal();
        }
    }

    private void HideButtonsInternal()
    {
        // Stops any button reveal still in progress before hiding, so no further buttons appear
        // afterwards.
        Timing.KillCoroutines(dialogueButtonsHandle);
        dialogueSpeakerTextElement.enabled = true;

        foreach (var button in buttonPool)
        {
            if (button != null && button.IsVisible)
            {
                button.Hide();
            }
        }
    }

    private DialogueBarButton GetOrCreateButton(Button targetType)
    {
        DialogueBarButton value;

        foreach (var button in buttonPool)
        {
            // A hidden pooled button of the right kind is reused. Re-parenting puts it after its
            // siblings, so reused buttons stay in the order they are shown.
            if (!button.IsVisible && button.TypeMatches(targetType))
            {
                button.transform.SetParent(null);
                button.transform.SetParent(buttonGroupBase);
                return button;
            }
        }

        // The text prefab is used when it matches the requested choice; otherwise the image prefab
        // is instantiated.
        value = Instantiate(buttonPrefab.GetComponent<DialogueBarButton>().TypeMatches(targetType) ? buttonPrefab : imageButtonPrefab).GetComponent<DialogueBarButton>();
        value.transform.SetParent(buttonGroupBase);
        buttonPool.Add(value);

        return value;
    }
    #endregion BUTTONS
    
    public class ButtonGroup
    {
        public System.Action<int> onPressed;
        public List<Button> buttons = new List<Button>();

        /// <summary>
        /// Builds one text choice per string; the group's onPressed receives the chosen position.
        /// </summary>
        public ButtonGroup(System.Action<int> onPressed, params string[] buttons)
        {
            this.onPressed = onPressed;

            foreach (var button in buttons)
            {
                this.buttons.Add(new Button(button));
            }
        }

        public ButtonGroup(System.Action<int> onPressed, params Sprite[] buttons)
        {
            this.onPressed = onPressed;
            
            foreach (var button in buttons)
            {
                this.buttons.Add(new Button(button));
            }
        }

        public ButtonGroup(System.Action<int> onPressed, params Button[] buttons)
        {
            this.onPressed = onPressed;

            foreach (var button in buttons)
            {
                this.buttons.Add(button);
            }
        }
    }

    /// <summary>
    /// One choice: text or a sprite, plus an optional scale and tilt range and its own press
    /// action. A scale or range left at 0 means natural size and no tilt.
    /// </summary>
    public class Button
    {
        public string text;
        public Sprite sprite;
        public float scale;
        public float rotationRange;

        public System.Action onPressed;

        public Button(string text)
        {
            this.text = text;
        }
        
        public Button(Sprite sprite)
        {
            this.sprite = sprite;
        }

        public Button(Sprite sprite, float rotationRange)
        {
            this.sprite = sprite;
            this.rotationRange = rotationRange;
        }

        public Button(Sprite sprite, float rotationRange, float scale)
        {
            this.sprite = sprite;
            this.rotationRange = rotationRange;
            this.scale = scale;
        }
        
        public Button(VelsaVel.EasyInventory.ItemNameID itemID)
        {
            // Looks up the item's icon in the item database and uses it as the sprite.
            sprite = VelsaVel.EasyInventory.ItemDatabase.GetItem((int)itemID).Icon;
        }

        public Button(VelsaVel.EasyInventory.ItemNameID itemID, float rotationRange)
        {
            sprite = VelsaVel.EasyInventory.ItemDatabase.GetItem((int)itemID).Icon;
            this.rotationRange = rotationRange;
        }

        public Button(VelsaVel.EasyInventory.ItemNameID itemID, float rotationRange, float scale)
        {
            sprite = VelsaVel.EasyInventory.ItemDatabase.GetItem((int)itemID).Icon;
            this.rotationRange = rotationRange;
            this.scale = scale;
        }
    }
}
