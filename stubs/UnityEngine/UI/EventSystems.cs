// Stand-in for UnityEngine.EventSystems: the EventSystem (selection, plain keyboard navigation: arrows move,
// Return submits, Escape cancels; and the pointer: the object it rests on is entered and left, and takes the
// mouse buttons' down, up and click), event data, the handler interfaces and EventTrigger.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityStandIn;

namespace UnityEngine.EventSystems
{
    public enum MoveDirection { Left, Up, Right, Down, None }
    public enum EventTriggerType
    {
        PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected,
        Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel
    }

    public abstract partial class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public abstract partial class BaseRaycaster : UIBehaviour { }
    public abstract partial class BaseInputModule : UIBehaviour { }
    public partial class StandaloneInputModule : BaseInputModule { }

    public partial class BaseEventData
    {
        readonly EventSystem system;
        public BaseEventData(EventSystem eventSystem) { system = eventSystem; }
        public bool used { get; private set; }
        public void Use() => used = true;
        public void Reset() => used = false;
        public GameObject selectedObject { get => system?.currentSelectedGameObject; set => system?.SetSelectedGameObject(value, this); }
    }

    public partial class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 moveVector { get; set; }
        public MoveDirection moveDir { get; set; }
    }

    public partial class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 scrollDelta { get; set; }
        public int clickCount { get; set; }
        public int pointerId { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

    public static partial class ExecuteEvents
    {
        /// <summary>Calls the handler on each active, enabled component of the object that has it; true if any did.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, Action<T, BaseEventData> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in target.GetComponents<T>())
            {
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                functor(c, eventData);
                any = true;
            }
            return any;
        }
        /// <summary>Finds the object itself or its nearest ancestor that handles T, and calls it there.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, Action<T, BaseEventData> functor) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, functor)) return t.gameObject;
            return null;
        }
        /// <summary>The object itself or its nearest ancestor that handles T.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.GetComponents<T>().Any(c => !(c is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
            return null;
        }
    }

    public partial class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        static EventSystem() { Engine.ResetHooks += () => systems.Clear(); }

        public static EventSystem current
        {
            get => systems.Count > 0 ? systems[0] : null;
            set { if (value == null) return; systems.Remove(value); systems.Insert(0, value); }
        }

        [SerializeField] GameObject firstSelected;
        [NonSerialized] GameObject selected;
        [NonSerialized] GameObject over;
        [NonSerialized] readonly GameObject[] pressed = new GameObject[3];
        public GameObject firstSelectedGameObject { get => firstSelected; set => firstSelected = value; }
        public bool sendNavigationEvents { get; set; } = true;
        /// <summary>
        /// The value is stored but never read, because this stub sends no drag events.
        /// </summary>
        public int pixelDragThreshold { get; set; } = 10;
        public bool alreadySelecting { get; private set; }
        public GameObject currentSelectedGameObject => selected;

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting) { Debug.LogError("Attempting to select " + selected + "while already selecting an object."); return; }
            alreadySelecting = true;
            if (selected != this.selected)
            {
                ExecuteEvents.Execute<IDeselectHandler>(this.selected, pointer, (h, d) => h.OnDeselect(d));
                this.selected = selected;
                ExecuteEvents.Execute<ISelectHandler>(selected, pointer, (h, d) => h.OnSelect(d));
            }
            alreadySelecting = false;
        }

        /// <summary>
        /// Both overloads always return false here, whatever the pointer rests on. Unity returns
        /// true when the pointer is over an object its raycasters hit.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;

        internal override void OnEngineEnable() { if (!systems.Contains(this)) systems.Add(this); }
        internal override void OnEngineDisable() => systems.Remove(this);

        void Start()
        {
            if (firstSelected != null && selected == null) SetSelectedGameObject(firstSelected);
        }

        void Update()
        {
            if (current == this) ProcessPointer();
            if (current != this || !sendNavigationEvents || selected == null || !selected.activeInHierarchy) return;
            var data = new BaseEventData(this);
            ExecuteEvents.Execute<IUpdateSelectedHandler>(selected, data, (h, d) => h.OnUpdateSelected(d));
            // what the selected object used (a focused text field's keys) moves, submits and cancels nothing
            if (data.used) return;
            var dir = Keys.WentDown(KeyCode.UpArrow) ? MoveDirection.Up : Keys.WentDown(KeyCode.DownArrow) ? MoveDirection.Down
                    : Keys.WentDown(KeyCode.LeftArrow) ? MoveDirection.Left : Keys.WentDown(KeyCode.RightArrow) ? MoveDirection.Right : MoveDirection.None;
            if (dir != MoveDirection.None)
            {
                var axis = new AxisEventData(this) { moveDir = dir, moveVector = dir == MoveDirection.Up ? Vector2.up : dir == MoveDirection.Down ? Vector2.down : dir == MoveDirection.Left ? Vector2.left : Vector2.right };
                ExecuteEvents.Execute<IMoveHandler>(selected, axis, (h, d) => h.OnMove((AxisEventData)d));
            }
            if (selected != null && Keys.WentDown(KeyCode.Return)) ExecuteEvents.Execute<ISubmitHandler>(selected, data, (h, d) => h.OnSubmit(d));
            if (selected != null && Keys.WentDown(KeyCode.Escape)) ExecuteEvents.Execute<ICancelHandler>(selected, data, (h, d) => h.OnCancel(d));
        }
    }

    public partial class EventSystem
    {
        /// <summary>The object under the pointer: the one the start points at (UI.Pointed), while it is active and holds the
        /// pointer in its rectangle.</summary>
        static GameObject UnderPointer()
        {
            var target = UnityStandIn.UI.Pointed;
            if (target == null || !target.activeInHierarchy || !(target.transform is RectTransform rect)) return null;
            return rect.rect.Contains(rect.InverseTransformPoint(Keys.MousePosition)) ? target : null;
        }

        /// <summary>As the input module does: the objects the pointer leaves and enters (up to their common parent), then each
        /// mouse button's down to the object under the pointer (or its nearest ancestor that takes it), up to the same object,
        /// and a click when it is released over the object that took the down.</summary>
        void ProcessPointer()
        {
            var now = UnderPointer();
            var data = new PointerEventData(this) { position = Keys.MousePosition, pointerEnter = now };
            if (now != over)
            {
                var common = over == null || now == null ? null : over.transform.GetComponentsInParent<Transform>(true).Intersect(now.transform.GetComponentsInParent<Transform>(true)).FirstOrDefault();
                for (var t = over != null ? over.transform : null; t != null && t != common; t = t.parent)
                    ExecuteEvents.Execute<IPointerExitHandler>(t.gameObject, data, (h, d) => h.OnPointerExit((PointerEventData)d));
                over = now;
                for (var t = now != null ? now.transform : null; t != null && t != common; t = t.parent)
                    ExecuteEvents.Execute<IPointerEnterHandler>(t.gameObject, data, (h, d) => h.OnPointerEnter((PointerEventData)d));
            }
            // Only the three mouse buttons' down, up and click are sent. Unlike Unity's
            // StandaloneInputModule, this stub sends no scroll, initialize-potential-drag,
            // begin-drag, drag, end-drag or drop events.
            for (int i = 0; i < 3; i++)
            {
                data.button = (PointerEventData.InputButton)i;
                var key = i == 0 ? KeyCode.Mouse0 : i == 1 ? KeyCode.Mouse1 : KeyCode.Mouse2;
                if (Keys.WentDown(key) && now != null)
                {
                    // clickCount is always 1 here. In Unity, quick repeated clicks raise it, so
                    // handlers that look for a double click never see one in this stub.
                    data.clickCount = 1;
                    pressed[i] = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(now, data, (h, d) => h.OnPointerDown((PointerEventData)d))
                                 ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(now);
                }
                if (Keys.WentUp(key) && pressed[i] != null)
                {
                    var press = pressed[i];
                    pressed[i] = null;
                    data.pointerPress = press;
                    ExecuteEvents.Execute<IPointerUpHandler>(press, data, (h, d) => h.OnPointerUp((PointerEventData)d));
                    if (press == ExecuteEvents.GetEventHandler<IPointerClickHandler>(now))
                        ExecuteEvents.Execute<IPointerClickHandler>(press, data, (h, d) => h.OnPointerClick((PointerEventData)d));
                }
            }
        }
    }

    public partial class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, IBeginDragHandler, IInitializePotentialDragHandler, IDragHandler, IEndDragHandler, IDropHandler,
        IScrollHandler, IUpdateSelectedHandler, ISelectHandler, IDeselectHandler, IMoveHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> delegates;
        public List<Entry> triggers { get => delegates ??= new List<Entry>(); set => delegates = value; }

        void Fire(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in triggers.ToList()) if (e.eventID == id) e.callback?.Invoke(data);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) => Fire(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Fire(EventTriggerType.PointerExit, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Fire(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Fire(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Fire(EventTriggerType.PointerClick, eventData);
        public virtual void OnBeginDrag(PointerEventData eventData) => Fire(EventTriggerType.BeginDrag, eventData);
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => Fire(EventTriggerType.InitializePotentialDrag, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Fire(EventTriggerType.Drag, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Fire(EventTriggerType.EndDrag, eventData);
        public virtual void OnDrop(PointerEventData eventData) => Fire(EventTriggerType.Drop, eventData);
        public virtual void OnScroll(PointerEventData eventData) => Fire(EventTriggerType.Scroll, eventData);
        public virtual void OnUpdateSelected(BaseEventData eventData) => Fire(EventTriggerType.UpdateSelected, eventData);
        public virtual void OnSelect(BaseEventData eventData) => Fire(EventTriggerType.Select, eventData);
        public virtual void OnDeselect(BaseEventData eventData) => Fire(EventTriggerType.Deselect, eventData);
        public virtual void OnMove(AxisEventData eventData) => Fire(EventTriggerType.Move, eventData);
        public virtual void OnSubmit(BaseEventData eventData) => Fire(EventTriggerType.Submit, eventData);
        public virtual void OnCancel(BaseEventData eventData) => Fire(EventTriggerType.Cancel, eventData);
    }
}
