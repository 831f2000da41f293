/*
 * Dims and restores UI graphics as a Selectable's interactable state changes, and can also recolor
 * groups of graphics for highlight, selection and disabled states. Start subscribes each
 * configured Element to the protected delegates, which the pointer, select and interactable
 * handlers invoke, and then launches CustomUpdate. That coroutine waits for the Selectable to
 * become non-interactable and reports false. It then optionally tints the graphics, waits for
 * interactability to return, restores them, reports true and restarts itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using VelsaVel.Utilities;

using MEC;

public class SelectableRendererHelper : EventTrigger
{
    private Selectable Selectable
    {
        get
        {
            if (selectable == null)
            {
                selectable = GetComponent<Selectable>();
            }
            return selectable;
        }
    }
    private Graphic[] Graphics
    {
        get
        {
            // An inspector array with zero entries counts as unset, so every Graphic on this
            // object and its children is used and cached in the serialized field.
            if (graphics == null || graphics.Length < 1)
            {
                graphics = GetComponentsInChildren<Graphic>();
            }
            return graphics;
        }
    }

    protected CoroutineHandle customUpdateHandle;

    private Selectable selectable;

    [Tooltip("Leave this empty to automatically get all child graphics.")]
    [SerializeField]
    private Graphic[] graphics;

    [Space(10.0f)]

    [SerializeField]
    private bool advanced;

    [Space(5.0f)]

    [SerializeField]
    private bool basic = true;

    [SerializeField]
    private Button selectOnInteractableFalse;

    [SerializeField]
    private Element[] elements = new Element[0];

    protected System.Action onHighlight;
    protected System.Action onDehighlight;

    protected System.Action onSelect;
    protected System.Action onDeselect;

    protected System.Action<bool> onInteractableChanged;

    protected virtual void Start()
    {
        InitializeElements();
        RunCustomUpdate();
    }

    protected virtual void InitializeElements()
    {
        // Elements are wired only in advanced mode, and null entries are skipped by the
        // conditional call.
        if ((advanced == true) && (elements != null) && (elements.IsNullOrEmpty() == false))
        {
            foreach (Element element in elements)
            {
                element?.Initialize(this);
            }
        }
    }

    protected virtual void OnDestroy()
    {
        StopCustomUpdate();
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        onHighlight?.Invoke();
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        onDehighlight?.Invoke();
    }

    public override void OnSelect(BaseEventData data)
    {
        onSelect?.Invoke();
    }
    public override void OnDeselect(BaseEventData data)
    {
        onDeselect?.Invoke();
    }

    protected virtual void OnInteractableChanged(bool interactable)
    {
        onInteractableChanged?.Invoke(interactable);

        // When the control turns non-interactable, selection moves to the configured button if one
        // is set; regaining interactability moves nothing.
        if ((interactable == false) && (selectOnInteractableFalse != null))
        {
            selectOnInteractableFalse.SetSelected(true);
        }
    }

    protected void RunCustomUpdate()
    {
        // Overwrite replaces any coroutine still running under the stored handle, so only one
        // CustomUpdate loop runs per component, even though the loop calls this method again at
        // its end to start the next pass.
        customUpdateHandle = Timing.RunCoroutineSingleton(CustomUpdate(), customUpdateHandle, Segment.SlowUpdate, SingletonBehavior.Overwrite);
    }
    protected void StopCustomUpdate()
    {
        Timing.KillCoroutines(customUpdateHandle);
    }

    protected IEnumerator<float> CustomUpdate()
    {
        // Each pass starts at the edge to non-interactable, so OnInteractableChanged alternates
        // false, then true, once per pass.
        yield return Timing.WaitUntilFalse(IsInteractable);
        OnInteractableChanged(false);

        #region Basic
        if (basic == true)
        {
            ColorBlock colors = Selectable.colors;
            // Originals are stored by index so the second loop can restore each graphic; null
            // entries and the target graphic are never written, in either loop.
            Color[] imageColors = new Color[Graphics.Length];

            for (int i = 0, count = Graphics.Length; i < count; i++)
            {
                // The Selectable's own targetGraphic is left to the Selectable and is not dimmed
                // here.
                if ((Graphics[i] != null) && (Graphics[i].Equals(Selectable.targetGraphic) == false))
                {
                    imageColors[i] = Graphics[i].color;
                    // Multiplied rather than replaced: a red graphic (1,0,0,1) times a disabled
                    // color of (0.5,0.5,0.5,0.5) becomes (0.5,0,0,0.5), darker and faded but still
                    // red.
                    Graphics[i].color *= colors.disabledColor;
                }
            }

            yield return Timing.WaitUntilTrue(IsInteractable);

            for (int i = 0, count = Graphics.Length; i < count; i++)
            {
                if ((Graphics[i] != null) && (Graphics[i].Equals(Selectable.targetGraphic) == false))
                {
                    Graphics[i].color = imageColors[i];
                }
            }
        }
        else
        {
            yield return Timing.WaitUntilTrue(IsInteractable);
        }
        #endregion

        OnInteractableChanged(true);
        RunCustomUpdate();
    }

    private bool IsInteractable()
    {
        return Selectable.interactable;
    }

    #region Advanced
    /// <summary>
    /// One group of graphics recolored directly from its own ColorBlock; its flags start as
    /// interactable, not highlighted and not selected, and change only through the delegates
    /// Initialize subscribes to.
    /// </summary>
    [System.Serializable]
    internal class Element
    {
        internal string DisplayName
        {
            get
            {
                if ((graphics != null) && (graphics.Length > 0) && (graphics[0] != null))
                {
                    return graphics[0].name;
                }
                else
                {
                    return "EMPTY";
                }
            }
        }

        [SerializeField]
        internal Graphic[] graphics = new Graphic[1];
        [SerializeField]
        internal ColorBlock colors;

        private bool highlighted;
        private bool selected;
        private bool interactable = true;

        internal void Initialize(SelectableRendererHelper instance)
        {
            instance.onHighlight += OnHighlight;
            instance.onDehighlight += OnDehighlight;

            instance.onSelect += OnSelect;
            instance.onDeselect += OnDeselect;

            instance.onInteractableChanged += OnInteractableChanged;
        }

        internal void OnHighlight()
        {
            highlighted = true;
            UpdateGraphicsColors();
        }
        internal void OnDehighlight()
        {
            highlighted = false;
            UpdateGraphicsColors();
        }

        internal void OnSelect()
        {
            selected = true;
            UpdateGraphicsColors();
        }
        internal void OnDeselect()
        {
            selected = false;
            UpdateGraphicsColors();
        }

        internal void OnInteractableChanged(bool interactable)
        {
            this.interactable = interactable;
            UpdateGraphicsColors();
        }

        /// <summary>
        /// Priority is disabled, then selected, then highlighted, then normal: a hovered and
        /// selected element shows selectedColor, and any element shows disabledColor while not
        /// interactable.
        /// </summary>
        protected void UpdateGraphicsColors()
        {
            if (interactable == false)
            {
                SetGraphicsColor(colors.disabledColor);
            }
            else if (selected == true)
            {
                SetGraphicsColor(colors.selectedColor);
            }
            else if (highlighted == true)
            {
                SetGraphicsColor(colors.highlightedColor);
            }
            else
            {
                SetGraphicsColor(colors.normalColor);
            }
        }
        protected void SetGraphicsColor(Color value)
        {
            graphics.SetAllColors(value);
        }
    }
    #endregion
}
