// Stand-in for Unity's Input System devices and controls (Keyboard, Mouse, KeyControl, ...), control paths
// ("<Keyboard>/w", "<Mouse>/leftButton", "<Mouse>/scroll/y") and interactive rebinding, read from UnityStandIn.Keys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.InputSystem.Controls;
using UnityStandIn;

namespace UnityEngine.InputSystem
{
    public class InputControl
    {
        internal Func<Vector2> read = () => Vector2.zero;
        public string name { get; internal set; }
        public InputDevice device { get; internal set; }
        public string path => "/" + device?.name + (device == this ? "" : "/" + name);
        internal Vector2 Read() => read();
        public override string ToString() => path;
    }

    public class InputDevice : InputControl
    {
        public string displayName => name;
        internal InputDevice(string name) { this.name = name; device = this; }
        internal readonly Dictionary<string, InputControl> controls = new Dictionary<string, InputControl>(StringComparer.OrdinalIgnoreCase);

        internal T Add<T>(string controlName, Func<Vector2> read) where T : InputControl, new()
        {
            var c = new T { name = controlName, device = this, read = read };
            controls[controlName] = c;
            return c;
        }
        internal ButtonControl Button(string controlName, KeyCode key)
            => Add<ButtonControl>(controlName, () => new Vector2(Keys.IsHeld(key) ? 1 : 0, 0));
    }

    public class Keyboard : InputDevice
    {
        /// <summary>
        /// The keyboard always exists in this stub, so current is never null; in the Input System
        /// it is null while no keyboard is connected.
        /// </summary>
        public static Keyboard current { get; } = new Keyboard();

        Keyboard() : base("Keyboard")
        {
            foreach (var (controlName, key) in KeyNames.All)
                Add<KeyControl>(controlName, () => new Vector2(Keys.IsHeld(key) ? 1 : 0, 0));
            shiftKey = Add<ButtonControl>("shift", () => new Vector2(Keys.IsHeld(KeyCode.LeftShift) || Keys.IsHeld(KeyCode.RightShift) ? 1 : 0, 0));
        }

        /// <summary>Each character typed.</summary>
        public event Action<char> onTextInput { add => Keys.TextTyped += value; remove => Keys.TextTyped -= value; }

        public ButtonControl shiftKey { get; }
        public KeyControl hKey => (KeyControl)controls["h"];
        public KeyControl iKey => (KeyControl)controls["i"];
        public KeyControl sKey => (KeyControl)controls["s"];
    }

    public class Mouse : InputDevice
    {
        /// <summary>
        /// This is also never null here, unlike the Input System, where Mouse.current is null while
        /// no mouse is connected.
        /// </summary>
        public static Mouse current { get; } = new Mouse();

        Mouse() : base("Mouse")
        {
            leftButton = Button("leftButton", KeyCode.Mouse0);
            rightButton = Button("rightButton", KeyCode.Mouse1);
            middleButton = Button("middleButton", KeyCode.Mouse2);
            // a wheel notch is 120, as Windows and macOS report it
            scroll = Add<Vector2Control>("scroll", () => new Vector2(0, Keys.Scroll * 120));
            Add<InputControl>("scroll/y", () => new Vector2(Keys.Scroll * 120, 0));
            Add<InputControl>("scroll/up", () => new Vector2(Mathf.Max(Keys.Scroll, 0), 0));
            Add<InputControl>("scroll/down", () => new Vector2(Mathf.Max(-Keys.Scroll, 0), 0));
        }

        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }
        public ButtonControl middleButton { get; }
        public Vector2Control scroll { get; }
    }

    /// <summary>The Input System's control names of keyboard keys, and the KeyCode each stands for.</summary>
    static class KeyNames
    {
        public static readonly (string, KeyCode)[] All = Build();

        static (string, KeyCode)[] Build()
        {
            var list = new List<(string, KeyCode)>();
            for (var k = KeyCode.A; k <= KeyCode.Z; k++) list.Add((((char)k).ToString(), k));
            for (var k = KeyCode.Alpha0; k <= KeyCode.Alpha9; k++) list.Add((((char)k).ToString(), k));
            for (var k = KeyCode.F1; k <= KeyCode.F12; k++) list.Add(("f" + (k - KeyCode.F1 + 1), k));
            list.AddRange(new[]
            {
                ("space", KeyCode.Space), ("enter", KeyCode.Return), ("escape", KeyCode.Escape), ("tab", KeyCode.Tab),
                ("backspace", KeyCode.Backspace), ("delete", KeyCode.Delete), ("backquote", KeyCode.BackQuote),
                ("minus", KeyCode.Minus), ("equals", KeyCode.Equals), ("quote", KeyCode.Quote), ("comma", KeyCode.Comma),
                ("period", KeyCode.Period), ("slash", KeyCode.Slash), ("backslash", KeyCode.Backslash), ("semicolon", KeyCode.Semicolon),
                ("leftBracket", KeyCode.LeftBracket), ("rightBracket", KeyCode.RightBracket),
                ("upArrow", KeyCode.UpArrow), ("downArrow", KeyCode.DownArrow), ("leftArrow", KeyCode.LeftArrow), ("rightArrow", KeyCode.RightArrow),
                ("insert", KeyCode.Insert), ("home", KeyCode.Home), ("end", KeyCode.End), ("pageUp", KeyCode.PageUp), ("pageDown", KeyCode.PageDown),
                ("leftShift", KeyCode.LeftShift), ("rightShift", KeyCode.RightShift), ("leftCtrl", KeyCode.LeftControl),
                ("rightCtrl", KeyCode.RightControl), ("leftAlt", KeyCode.LeftAlt), ("rightAlt", KeyCode.RightAlt),
            });
            return list.ToArray();
        }

        /// <summary>The control path of a typed key or mouse button.</summary>
        public static string PathOf(KeyCode key)
        {
            switch (key)
            {
                case KeyCode.Mouse0: return "<Mouse>/leftButton";
                case KeyCode.Mouse1: return "<Mouse>/rightButton";
                case KeyCode.Mouse2: return "<Mouse>/middleButton";
            }
            foreach (var (name, k) in All) if (k == key) return "<Keyboard>/" + name;
            return null;
        }
    }

    public static class InputControlPath
    {
        public enum HumanReadableStringOptions { None = 0, OmitDevice = 2 }

        /// <summary>"&lt;Keyboard&gt;/leftShift" reads "Left Shift [Keyboard]" ("Left Shift" without the device).</summary>
        public static string ToHumanReadableString(string path, HumanReadableStringOptions options = HumanReadableStringOptions.None)
        {
            if (string.IsNullOrEmpty(path) || !path.StartsWith("<")) return path;
            int close = path.IndexOf('>');
            string device = path.Substring(1, close - 1);
            string control = string.Join("/", path.Substring(close + 1).Trim('/').Split('/').Select(Words));
            return (options & HumanReadableStringOptions.OmitDevice) != 0 ? control : control + " [" + device + "]";
        }

        static string Words(string name)
        {
            var text = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i])) text.Append(' ');
                text.Append(i == 0 ? char.ToUpperInvariant(name[i]) : name[i]);
            }
            return text.ToString();
        }

        /// <summary>The control a binding path names, or null.</summary>
        internal static InputControl Resolve(string path)
        {
            if (string.IsNullOrEmpty(path) || !path.StartsWith("<")) return null;
            int close = path.IndexOf('>');
            if (close < 0) return null;
            InputDevice device;
            switch (path.Substring(1, close - 1))
            {
                case "Keyboard": device = Keyboard.current; break;
                case "Mouse": case "Pointer": device = Mouse.current; break;
                // Any other device layout gives null in this stub, so a binding such as
                // "<Gamepad>/buttonSouth" never resolves; the Input System resolves any layout it
                // knows.
                default: return null;
            }
            return device.controls.TryGetValue(path.Substring(close + 1).Trim('/'), out var c) ? c : null;
        }
    }

    public static class InputActionRebindingExtensions
    {
        public static RebindingOperation PerformInteractiveRebinding(this InputAction action) => new RebindingOperation(action);

        /// <summary>Waits for the next typed key (or mouse button) and binds the action to it.</summary>
        public sealed class RebindingOperation : IDisposable
        {
            readonly InputAction target;
            readonly List<string> excluded = new List<string>();
            Action<RebindingOperation> onComplete;
            float waitForAnother;
            bool started;

            internal RebindingOperation(InputAction action) { target = action; }

            public RebindingOperation WithControlsExcluding(string path) { excluded.Add(path); return this; }
            /// <summary>Kept; a typed key is a whole match, so the rebinding completes at once.</summary>
            public RebindingOperation OnMatchWaitForAnother(float seconds) { waitForAnother = seconds; return this; }
            public RebindingOperation OnComplete(Action<RebindingOperation> callback) { onComplete = callback; return this; }

            public RebindingOperation Start()
            {
                if (!started) Keys.KeyWentDown += OnKey;
                started = true;
                return this;
            }

            void OnKey(KeyCode key)
            {
                // Only a key listed in KeyNames or one of the three mouse buttons is picked up
                // here; the Input System's rebinding listens to any actuated control, such as
                // pointer motion or a gamepad stick.
                string path = KeyNames.PathOf(key);
                // An exclusion here matches any path that contains it as text, ignoring case; the
                // Input System matches it as a control path instead.
                if (path == null || excluded.Any(e => path.IndexOf(e, StringComparison.OrdinalIgnoreCase) >= 0)) return;
                // the first plain binding on a device that is not excluded gets the override
                var bindings = target.bindingList;
                int index = bindings.FindIndex(b => !b.isComposite && !b.isPartOfComposite && !excluded.Any(e => (b.path ?? "").IndexOf(e, StringComparison.OrdinalIgnoreCase) >= 0));
                if (index < 0) { index = bindings.Count; bindings.Add(new InputBinding()); }
                var binding = bindings[index];
                binding.overridePath = path;
                bindings[index] = binding;
                Keys.KeyWentDown -= OnKey;
                started = false;
                onComplete?.Invoke(this);
            }

            public void Dispose()
            {
                if (started) Keys.KeyWentDown -= OnKey;
                started = false;
            }
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl : InputControl
    {
        public bool isPressed => Read().x >= 0.5f;
    }

    public class KeyControl : ButtonControl { }

    public class Vector2Control : InputControl
    {
        public Vector2 ReadValue() => Read();
    }
}
