// Stand-in for UnityEngine.UI's selectables: Selectable (selection, navigation by position), Button, Toggle,
// ToggleGroup, Slider, Scrollbar and ScrollRect, keeping their values and raising their events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public partial struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white, highlightedColor = new Color(.96f, .96f, .96f), pressedColor = new Color(.78f, .78f, .78f),
            selectedColor = new Color(.96f, .96f, .96f), disabledColor = new Color(.78f, .78f, .78f, .5f), colorMultiplier = 1, fadeDuration = .1f
        };
    }

    [Serializable]
    public partial struct Navigation
    {
        [Flags] public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
        public static Navigation defaultNavigation => new Navigation { mode = Mode.Automatic };
    }

    public partial class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler,
        IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        static readonly List<Selectable> all = new List<Selectable>();
        public static Selectable[] allSelectablesArray => all.ToArray();
        public static int allSelectableCount => all.Count;

        [SerializeField] bool interactableValue = true;
        [SerializeField] ColorBlock colorsValue = ColorBlock.defaultColorBlock;
        [SerializeField] Navigation navigationValue = Navigation.defaultNavigation;
        [SerializeField] Graphic targetGraphicValue;
        public bool interactable { get => interactableValue; set => interactableValue = value; }
        public ColorBlock colors { get => colorsValue; set => colorsValue = value; }
        public Navigation navigation { get => navigationValue; set => navigationValue = value; }
        public Graphic targetGraphic { get => targetGraphicValue; set => targetGraphicValue = value; }
        public Image image { get => targetGraphicValue as Image; set => targetGraphicValue = value; }
        public Transition transition { get; set; } = Transition.ColorTint;

        internal override void OnEngineEnable() { if (!all.Contains(this)) all.Add(this); }
        internal override void OnEngineDisable()
        {
            all.Remove(this);
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject && !EventSystem.current.alreadySelecting)
                EventSystem.current.SetSelectedGameObject(null);
        }

        public virtual bool IsInteractable()
        {
            if (!interactableValue) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }

        public virtual void Select()
        {
            var es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }

        public Selectable FindSelectableOnUp() => navigationValue.mode == Navigation.Mode.Explicit ? navigationValue.selectOnUp : (navigationValue.mode & Navigation.Mode.Vertical) != 0 ? FindSelectable(transform.rotation * Vector3.up) : null;
        public Selectable FindSelectableOnDown() => navigationValue.mode == Navigation.Mode.Explicit ? navigationValue.selectOnDown : (navigationValue.mode & Navigation.Mode.Vertical) != 0 ? FindSelectable(transform.rotation * Vector3.down) : null;
        public Selectable FindSelectableOnLeft() => navigationValue.mode == Navigation.Mode.Explicit ? navigationValue.selectOnLeft : (navigationValue.mode & Navigation.Mode.Horizontal) != 0 ? FindSelectable(transform.rotation * Vector3.left) : null;
        public Selectable FindSelectableOnRight() => navigationValue.mode == Navigation.Mode.Explicit ? navigationValue.selectOnRight : (navigationValue.mode & Navigation.Mode.Horizontal) != 0 ? FindSelectable(transform.rotation * Vector3.right) : null;

        /// <summary>The nearest interactable selectable lying in the given direction (world space), by distance along it.</summary>
        public Selectable FindSelectable(Vector3 dir)
        {
            dir = dir.normalized;
            Selectable best = null;
            float bestScore = float.NegativeInfinity;
            foreach (var s in all)
            {
                if (s == this || !s.IsInteractable() || s.navigationValue.mode == Navigation.Mode.None) continue;
                // Distance runs between the two transforms' positions in this stub. Unity starts
                // from the point on this rect's edge facing dir and aims at each candidate's rect
                // center, though it uses the same along-over-squared-distance score.
                var d = s.transform.position - transform.position;
                float along = Vector3.Dot(dir, d);
                if (along <= 0) continue;
                float score = along / d.sqrMagnitude;
                if (score > bestScore) { bestScore = score; best = s; }
            }
            return best;
        }

        void Navigate(Selectable to) { if (to != null && to.IsActive()) to.Select(); }

        public virtual void OnMove(AxisEventData eventData)
        {
            switch (eventData.moveDir)
            {
                case MoveDirection.Up: Navigate(FindSelectableOnUp()); break;
                case MoveDirection.Down: Navigate(FindSelectableOnDown()); break;
                case MoveDirection.Left: Navigate(FindSelectableOnLeft()); break;
                case MoveDirection.Right: Navigate(FindSelectableOnRight()); break;
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable() && navigationValue.mode != Navigation.Mode.None) Select();
        }
        /// <summary>
        /// These handlers do nothing in this stub, and no colour, sprite or animation transition is
        /// ever applied. Unity tracks the pointer and selection state here and applies the
        /// transition to targetGraphic.
        /// </summary>
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public partial class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent onClickValue = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => onClickValue; set => onClickValue = value; }

        internal void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            onClickValue.Invoke();
        }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public partial class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ToggleTransition { None, Fade }
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool isOnValue;
        [SerializeField] ToggleGroup groupValue;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        public ToggleTransition toggleTransition = ToggleTransition.Fade;

        public bool isOn { get => isOnValue; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);
        public ToggleGroup group
        {
            get => groupValue;
            set { groupValue?.toggles.Remove(this); groupValue = value; if (value != null && isActiveAndEnabled) Join(); }
        }

        void Join()
        {
            if (!groupValue.toggles.Contains(this)) groupValue.toggles.Add(this);
            if (isOnValue) groupValue.NotifyToggleOn(this, true);
        }

        void Set(bool value, bool notify)
        {
            if (isOnValue == value) return;
            isOnValue = value;
            if (groupValue != null && isActiveAndEnabled)
            {
                if (value) groupValue.NotifyToggleOn(this, notify);
                else if (!groupValue.allowSwitchOff && !groupValue.AnyTogglesOn()) isOnValue = true;
            }
            // When the group forces the toggle back on, this stub sends no event and never fades
            // graphic. Unity still invokes onValueChanged with true in that case, and plays the
            // graphic's fade.
            if (notify && isOnValue == value) onValueChanged.Invoke(value);
        }

        internal override void OnEngineEnable() { base.OnEngineEnable(); if (groupValue != null) Join(); }
        internal override void OnEngineDisable() { base.OnEngineDisable(); groupValue?.toggles.Remove(this); }

        void Flip() { if (IsActive() && IsInteractable()) isOn = !isOn; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Flip(); }
        public virtual void OnSubmit(BaseEventData eventData) => Flip();
    }

    public partial class ToggleGroup : UIBehaviour
    {
        [NonSerialized] internal readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var t in toggles.ToList())
                if (t != toggle)
                {
                    if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
                }
        }
        public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) => toggles.Remove(toggle);
        public bool AnyTogglesOn() => toggles.Any(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool old = allowSwitchOff;
            allowSwitchOff = true;
            foreach (var t in toggles.ToList()) if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            allowSwitchOff = old;
        }
    }

    public partial class Slider : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float minValueField, maxValueField = 1, valueField;
        [SerializeField] bool wholeNumbersField;
        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// fillRect and handleRect are only stored and never moved in this stub. Unity moves their
        /// anchors to show the value, and also sets the value from pointer presses and drags, which
        /// this stub does not handle.
        /// </summary>
        public RectTransform fillRect { get; set; }
        public RectTransform handleRect { get; set; }
        public Direction direction { get; set; }

        public float minValue { get => minValueField; set { minValueField = value; Set(valueField, true); } }
        public float maxValue { get => maxValueField; set { maxValueField = value; Set(valueField, true); } }
        public bool wholeNumbers { get => wholeNumbersField; set { wholeNumbersField = value; Set(valueField, true); } }
        public virtual float value { get => wholeNumbersField ? Mathf.Round(valueField) : valueField; set => Set(value, true); }
        public float normalizedValue
        {
            get => Mathf.Approximately(minValueField, maxValueField) ? 0 : Mathf.InverseLerp(minValueField, maxValueField, value);
            set => this.value = Mathf.Lerp(minValueField, maxValueField, value);
        }
        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        protected virtual void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, Mathf.Min(minValueField, maxValueField), Mathf.Max(minValueField, maxValueField));
            if (wholeNumbersField) v = Mathf.Round(v);
            if (valueField == v) return;
            valueField = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }

        bool Horizontal => direction == Direction.LeftToRight || direction == Direction.RightToLeft;
        float Step => wholeNumbersField ? 1 : (maxValueField - minValueField) * .1f;
        public override void OnMove(AxisEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) { base.OnMove(eventData); return; }
            bool reverse = direction == Direction.RightToLeft || direction == Direction.TopToBottom;
            switch (eventData.moveDir)
            {
                case MoveDirection.Left when Horizontal && FindSelectableOnLeft() == null: value += reverse ? Step : -Step; break;
                case MoveDirection.Right when Horizontal && FindSelectableOnRight() == null: value += reverse ? -Step : Step; break;
                case MoveDirection.Down when !Horizontal && FindSelectableOnDown() == null: value += reverse ? Step : -Step; break;
                case MoveDirection.Up when !Horizontal && FindSelectableOnUp() == null: value += reverse ? -Step : Step; break;
                default: base.OnMove(eventData); break;
            }
        }
    }

    public partial class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        [SerializeField] float valueField;
        public ScrollEvent onValueChanged = new ScrollEvent();
        public float size { get; set; } = .2f;
        /// <summary>
        /// numberOfSteps is ignored in this stub, so value is never rounded. Unity rounds the value
        /// to the nearest of numberOfSteps positions when there are more than one.
        /// </summary>
        public int numberOfSteps { get; set; }
        public float value
        {
            get => valueField;
            set { float v = Mathf.Clamp01(value); if (valueField == v) return; valueField = v; onValueChanged.Invoke(v); }
        }
        public void SetValueWithoutNotify(float input) => valueField = Mathf.Clamp01(input);
    }

    public partial class ScrollRect : UIBehaviour, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        /// <summary>
        /// The scroll position is a stored value in this stub, not read from where content sits in
        /// viewport as in Unity. Content and viewport are never moved or measured, velocity never
        /// decays, and the scrollbars are never updated.
        /// </summary>
        [SerializeField] Vector2 normalizedValue = new Vector2(0, 1);
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float scrollSensitivity { get; set; } = 1;
        public Vector2 velocity { get; set; }
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }

        public Vector2 normalizedPosition
        {
            get => normalizedValue;
            set { if (normalizedValue == value) return; normalizedValue = value; onValueChanged.Invoke(value); }
        }
        public float horizontalNormalizedPosition { get => normalizedValue.x; set => normalizedPosition = new Vector2(value, normalizedValue.y); }
        public float verticalNormalizedPosition { get => normalizedValue.y; set => normalizedPosition = new Vector2(normalizedValue.x, value); }
        public void StopMovement() => velocity = Vector2.zero;

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive()) return;
            // Changes the normalized position by a hundredth of the delta times the sensitivity.
            // Unity moves the content by the delta times the sensitivity in pixels.
            var d = data.scrollDelta * scrollSensitivity * .01f;
            var p = normalizedValue;
            if (vertical) p.y += d.y;
            if (horizontal) p.x += vertical ? 0 : d.y;
            if (movementType != MovementType.Unrestricted) p = new Vector2(Mathf.Clamp01(p.x), Mathf.Clamp01(p.y));
            normalizedPosition = p;
        }
    }
}
