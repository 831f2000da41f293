// Stand-in for Unity's Input System (UnityEngine.InputSystem): actions and maps whose bindings are read each frame
// against the keyboard and mouse state that the start's typed keys set (UnityStandIn.Keys).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Utilities;
using UnityStandIn;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }

    /// <summary>
    /// Only the three phase changes exist here. The Input System's enum also reports actions and
    /// maps being enabled or disabled and bound controls changing, and this stub raises none of
    /// those.
    /// </summary>
    public enum InputActionChange { ActionStarted, ActionPerformed, ActionCanceled }

    public static class InputSystem
    {
        /// <summary>Raised with the action each time one starts, performs or is canceled.</summary>
        public static event Action<object, InputActionChange> onActionChange;

        internal static readonly List<InputAction> enabledActions = new List<InputAction>();

        static InputSystem()
        {
            Keys.FrameStarted += () => { foreach (var a in enabledActions.ToList()) a.Update(); };
            // a reset is a new start: the frame count starts again, so what an action did in the last run's frames
            // is forgotten, and so are its rebound keys (the new run's settings file gives them again)
            Engine.ResetHooks += () => { foreach (var a in enabledActions) a.Forget(); };
        }

        internal static void Changed(InputAction action, InputActionChange change) => onActionChange?.Invoke(action, change);
    }

    public struct InputBinding
    {
        public string name { get; set; }
        public string path { get; set; }
        public string overridePath { get; set; }
        public string effectivePath => overridePath ?? path;
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }
    }

    public class InputAction
    {
        public struct CallbackContext
        {
            internal CallbackContext(InputAction action) { this.action = action; }
            public InputAction action { get; }
        }

        internal readonly List<InputBinding> bindingList = new List<InputBinding>();
        Vector2 value;
        bool pressed;
        int triggeredFrame = -1;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            this.type = type;
            if (binding != null) bindingList.Add(new InputBinding { path = binding });
        }

        public string name { get; }
        public InputActionType type { get; }
        public InputActionMap actionMap { get; internal set; }
        public ReadOnlyArray<InputBinding> bindings => new ReadOnlyArray<InputBinding>(bindingList.ToArray());
        /// <summary>The control whose input drives the action now (null when none does).</summary>
        public InputControl activeControl { get; private set; }
        public bool enabled { get; private set; }
        /// <summary>Whether the action performed in this frame.</summary>
        public bool triggered => enabled && triggeredFrame == Time.frameCount;

        public event Action<CallbackContext> started, performed, canceled;

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            InputSystem.enabledActions.Add(this);
        }

        public void Disable()
        {
            if (!enabled) return;
            enabled = false;
            InputSystem.enabledActions.Remove(this);
            if (pressed || value != Vector2.zero) Raise(canceled, InputActionChange.ActionCanceled);
            pressed = false;
            value = Vector2.zero;
            activeControl = null;
        }

        internal void Forget()
        {
            pressed = false;
            value = Vector2.zero;
            activeControl = null;
            triggeredFrame = -1;
            for (int i = 0; i < bindingList.Count; i++) { var b = bindingList[i]; b.overridePath = null; bindingList[i] = b; }
        }

        /// <summary>The value as float (a 2D value gives its length) or Vector2.</summary>
        public T ReadValue<T>() where T : struct
        {
            if (typeof(T) == typeof(Vector2)) return (T)(object)value;
            // Here a 2D value read as float gives its length, and a bool read gives pressed; the
            // Input System throws when T does not match the bound control's value type.
            if (typeof(T) == typeof(float)) return (T)(object)(value.y == 0 ? value.x : value.magnitude);
            if (typeof(T) == typeof(bool)) return (T)(object)pressed;
            throw new InvalidOperationException("Cannot read value of type '" + typeof(T).Name + "' from action '" + name + "'");
        }

        /// <summary>Reads the bindings (the strongest control wins) and raises started/performed/canceled.</summary>
        internal void Update()
        {
            Vector2 now = Vector2.zero;
            InputControl control = null;
            for (int i = 0; i < bindingList.Count; i++)
            {
                var b = bindingList[i];
                if (b.isPartOfComposite) continue;
                Vector2 v;
                InputControl c;
                if (b.isComposite) (v, c) = ReadComposite(b.path, i);
                else { c = InputControlPath.Resolve(b.effectivePath); v = c?.Read() ?? Vector2.zero; }
                if (c != null && v.magnitude > now.magnitude) { now = v; control = c; }
            }
            var before = value;
            bool wasPressed = pressed;
            value = now;
            pressed = now.magnitude >= 0.5f;
            if (control != null) activeControl = control;

            switch (type)
            {
                case InputActionType.Button:
                    if (pressed && !wasPressed) { Raise(started, InputActionChange.ActionStarted); Perform(); }
                    else if (!pressed && wasPressed) Raise(canceled, InputActionChange.ActionCanceled);
                    break;
                case InputActionType.Value:
                    if (now != Vector2.zero && before == Vector2.zero) { Raise(started, InputActionChange.ActionStarted); Perform(); }
                    else if (now != Vector2.zero && now != before) Perform();
                    else if (now == Vector2.zero && before != Vector2.zero) Raise(canceled, InputActionChange.ActionCanceled);
                    break;
                default:
                    // A pass-through action here performs in every frame its value is non-zero,
                    // and once more as it drops to zero. The Input System performs it only when a
                    // bound control's value changes, and it does not pick the strongest control.
                    if (now != before || now != Vector2.zero) Perform();
                    break;
            }
            if (now == Vector2.zero) activeControl = null;
        }

        (Vector2, InputControl) ReadComposite(string composite, int index)
        {
            Vector2 v = Vector2.zero;
            InputControl strongest = null;
            float most = 0;
            for (int i = index + 1; i < bindingList.Count && bindingList[i].isPartOfComposite; i++)
            {
                var c = InputControlPath.Resolve(bindingList[i].effectivePath);
                float amount = c?.Read().magnitude ?? 0;
                if (amount <= 0) continue;
                if (amount > most) { most = amount; strongest = c; }
                switch (bindingList[i].name.ToLowerInvariant())
                {
                    case "up": v.y += amount; break;
                    case "down": v.y -= amount; break;
                    case "left": case "negative": v.x -= amount; break;
                    case "right": case "positive": v.x += amount; break;
                }
            }
            v = new Vector2(Mathf.Clamp(v.x, -1, 1), Mathf.Clamp(v.y, -1, 1));
            if (composite == "2DVector" && v.magnitude > 1) v = v.normalized;
            return (v, strongest);
        }

        void Perform()
        {
            triggeredFrame = Time.frameCount;
            Raise(performed, InputActionChange.ActionPerformed);
        }

        void Raise(Action<CallbackContext> handlers, InputActionChange change)
        {
            InputSystem.Changed(this, change);
            if (handlers == null) return;
            foreach (Action<CallbackContext> h in handlers.GetInvocationList())
            {
                try { h(new CallbackContext(this)); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public override string ToString() => (actionMap != null ? actionMap.name + "/" : "") + name;
    }

    public class InputActionMap
    {
        readonly List<InputAction> actionList = new List<InputAction>();

        public InputActionMap(string name = null) { this.name = name; }

        public string name { get; }
        public ReadOnlyArray<InputAction> actions => new ReadOnlyArray<InputAction>(actionList.ToArray());
        public bool enabled => actionList.Any(a => a.enabled);

        public void Enable() { foreach (var a in actionList) a.Enable(); }
        public void Disable() { foreach (var a in actionList) a.Disable(); }
        /// <summary>
        /// Only names match here, ignoring case; the Input System also accepts an action's ID or a
        /// "map/action" name.
        /// </summary>
        public InputAction FindAction(string actionNameOrId) => actionList.FirstOrDefault(a => string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase));

        internal InputAction Add(InputAction action)
        {
            action.actionMap = this;
            actionList.Add(action);
            return action;
        }
    }

    /// <summary>Building maps, actions and bindings in code.</summary>
    public static class InputActionSetupExtensions
    {
        public static InputAction AddAction(this InputActionMap map, string name, InputActionType type = default, string binding = null)
            => map.Add(new InputAction(name, type, binding));

        public static void AddBinding(this InputAction action, string path)
            => action.bindingList.Add(new InputBinding { path = path });

        /// <summary>A composite ("2DVector" with up/down/left/right parts, "1DAxis" with negative/positive parts).</summary>
        public static CompositeSyntax AddCompositeBinding(this InputAction action, string composite)
        {
            action.bindingList.Add(new InputBinding { name = composite, path = composite, isComposite = true });
            return new CompositeSyntax(action);
        }

        public struct CompositeSyntax
        {
            readonly InputAction action;
            internal CompositeSyntax(InputAction action) { this.action = action; }

            public CompositeSyntax With(string name, string binding)
            {
                action.bindingList.Add(new InputBinding { name = name, path = binding, isPartOfComposite = true });
                return this;
            }
        }
    }
}

namespace UnityEngine.InputSystem.Utilities
{
    using System.Collections;

    public struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        readonly TValue[] array;
        public ReadOnlyArray(TValue[] array) { this.array = array ?? new TValue[0]; }
        public int Count => array?.Length ?? 0;
        public TValue this[int index] => array[index];
        public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)(array ?? new TValue[0])).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
