// Stand-in for TextMeshPro (TMPro): TMP_Text and its uGUI/world forms, TMP_InputField fed by typed keys, and the
// font asset and option enums. Nothing is drawn; texts raise UnityStandIn.UIText.Changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264,
        Left = 513, Center = 514, Right = 516, Justified = 520,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028,
        BaselineLeft = 2049, Baseline = 2050, MidlineLeft = 4097, Midline = 4098, CaplineLeft = 8193, Capline = 8194
    }
    [Flags] public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64 }
    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate, ScrollRect, Page, Linked }

    public partial class TMP_FontAsset : ScriptableObject { }

    public abstract partial class TMP_Text : MaskableGraphic
    {
        [SerializeField] string textValue = "";
        [NonSerialized] bool shown;

        public virtual string text
        {
            get => textValue;
            set
            {
                value ??= "";
                if (value == textValue) return;
                textValue = value;
                if (shown) UIText.Raise(this, value);
            }
        }
        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; } = 36;
        public float fontSizeMin { get; set; } = 18;
        public float fontSizeMax { get; set; } = 72;
        public bool enableAutoSizing { get; set; }
        public FontStyles fontStyle { get; set; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public TextOverflowModes overflowMode { get; set; }
        public bool enableWordWrapping { get; set; } = true;
        public bool richText { get; set; } = true;
        public int maxVisibleCharacters { get; set; } = 99999;
        public float characterSpacing { get; set; }
        public float lineSpacing { get; set; }
        /// <summary>
        /// This counts the text with everything between angle brackets removed, even when richText
        /// is off; TextMeshPro counts the characters parsed into its generated text.
        /// </summary>
        public int characterCount => Regex.Replace(textValue, "<[^>]*>", "").Length;

        public void SetText(string sourceText) => text = sourceText;
        public void SetText(string sourceText, bool syncTextInputBox) => text = sourceText;
        public void SetText(StringBuilder sourceText) => text = sourceText?.ToString();
        public void SetText(char[] sourceText) => text = sourceText == null ? "" : new string(sourceText);
        public void SetText(string sourceText, float arg0) => text = Format(sourceText, arg0);
        public void SetText(string sourceText, float arg0, float arg1) => text = Format(sourceText, arg0, arg1);
        public void SetText(string sourceText, float arg0, float arg1, float arg2) => text = Format(sourceText, arg0, arg1, arg2);

        // "{0}" shows the number as it is, "{0:2}" with two decimals
        static string Format(string format, params float[] args) =>
            format == null ? "" : Regex.Replace(format, @"\{(\d)(?::(\d+))?\}", m =>
            {
                int i = m.Groups[1].Value[0] - '0';
                if (i >= args.Length) return m.Value;
                return m.Groups[2].Success ? args[i].ToString("F" + m.Groups[2].Value, CultureInfo.InvariantCulture) : args[i].ToString(CultureInfo.InvariantCulture);
            });

        /// <summary>
        /// This does nothing here, since no mesh exists; in TextMeshPro it regenerates the text
        /// mesh and text info at once.
        /// </summary>
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { }

        internal override void OnEngineEnable() { shown = true; if (textValue.Length > 0) UIText.Raise(this, textValue); }
        internal override void OnEngineDisable() => shown = false;
    }

    public partial class TextMeshProUGUI : TMP_Text { }
    public partial class TextMeshPro : TMP_Text { }

    public partial class TMP_InputField : Selectable, ISubmitHandler, IPointerClickHandler, IUpdateSelectedHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        static readonly List<TMP_InputField> focusedFields = new List<TMP_InputField>();
        static bool listening;

        [SerializeField] string textValue = "";
        [NonSerialized] bool focused;
        [NonSerialized] int endedFrame = -1;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onSubmit = new SubmitEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public SelectionEvent onSelect = new SelectionEvent();
        public SelectionEvent onDeselect = new SelectionEvent();
        public TMP_Text textComponent;
        public Graphic placeholder;
        public int characterLimit;
        public ContentType contentType;
        public bool readOnly;

        public string text
        {
            get => textValue;
            set => Set(value, true);
        }
        public void SetTextWithoutNotify(string value) => Set(value, false);
        public bool isFocused => focused;
        public int caretPosition { get; set; }
        public int stringPosition { get => caretPosition; set => caretPosition = value; }

        void Set(string value, bool notify)
        {
            value ??= "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (value == textValue) return;
            textValue = value;
            caretPosition = Math.Min(caretPosition, value.Length);
            if (textComponent != null) textComponent.text = value;
            if (notify) onValueChanged.Invoke(value);
        }

        public void ActivateInputField()
        {
            if (focused || !IsActive() || !IsInteractable()) return;
            focused = true;
            caretPosition = textValue.Length;
            focusedFields.Add(this);
            if (!listening)
            {
                listening = true;
                Keys.TextTyped += Typed;
                Keys.KeyWentDown += KeyDown;
                Engine.ResetHooks += focusedFields.Clear;
            }
        }

        public void DeactivateInputField(bool clearSelection = false)
        {
            if (!focused) return;
            focused = false;
            endedFrame = Time.frameCount;
            focusedFields.Remove(this);
            onEndEdit.Invoke(textValue);
        }

        static void Typed(char c)
        {
            foreach (var f in focusedFields.ToArray())
                if (!f.readOnly && !char.IsControl(c)) f.Set(f.textValue + c, true);
        }

        static void KeyDown(KeyCode key)
        {
            foreach (var f in focusedFields.ToArray())
            {
                // Backspace removes the last character here, not the one before the caret as in
                // TMP_InputField.
                if (key == KeyCode.Backspace && !f.readOnly && f.textValue.Length > 0) f.Set(f.textValue.Substring(0, f.textValue.Length - 1), true);
                else if (key == KeyCode.Return) { f.onSubmit.Invoke(f.textValue); f.DeactivateInputField(); }
                else if (key == KeyCode.Escape) f.DeactivateInputField();
            }
        }

        public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); onSelect.Invoke(textValue); ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); onDeselect.Invoke(textValue); }
        public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();
        // while focused the field takes the keys itself
        public virtual void OnUpdateSelected(BaseEventData eventData) { if (focused) eventData.Use(); }
        // the Return that ended editing this frame does not start it again
        public virtual void OnSubmit(BaseEventData eventData) { if (!focused && endedFrame != Time.frameCount) ActivateInputField(); }

        internal override void OnEngineDisable() { DeactivateInputField(); base.OnEngineDisable(); }
    }
}
