// Stand-in for UnityEngine's legacy Input, fed by the keys that the start reads from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static partial class Input
    {
        public static Vector3 mousePosition => Keys.MousePosition;
        public static Vector2 mouseScrollDelta => new Vector2(0, Keys.Scroll);
        public static bool anyKey => Keys.Held.Count > 0;
        public static bool anyKeyDown => Keys.Down.Count > 0;
        public static string inputString => Keys.Text;
        public static bool mousePresent => true;
        public static bool GetKey(KeyCode k) => Keys.Held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => Keys.Down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => Keys.Up.Contains(k);
        /// <summary>
        /// An unknown key name gives false here, while Unity throws an ArgumentException for a key
        /// name it does not know.
        /// </summary>
        public static bool GetKey(string name) => Keys.TryParse(name, out var k) && GetKey(k);
        public static bool GetKeyDown(string name) => Keys.TryParse(name, out var k) && GetKeyDown(k);
        public static bool GetKeyUp(string name) => Keys.TryParse(name, out var k) && GetKeyUp(k);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        /// <summary>
        /// GetAxis returns the raw value, so a held key jumps straight to 1 or -1 in one frame,
        /// while Unity's GetAxis eases keyboard axes toward that value over several frames.
        /// </summary>
        public static float GetAxis(string axis) => GetAxisRaw(axis);
        public static float GetAxisRaw(string axis)
        {
            switch (axis)
            {
                case "Horizontal": return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
                case "Vertical": return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1 : 0);
                case "Mouse ScrollWheel": return Keys.Scroll;
                // Any other axis name, "Mouse X" included, gives 0 here, while Unity throws for an
                // axis name its input settings do not define.
                default: return 0;
            }
        }
        /// <summary>
        /// Only "Jump" (space) and "Fire1" (left mouse button) are known here, and any other name
        /// gives false, while Unity throws for a button name its input settings do not define.
        /// </summary>
        public static bool GetButton(string b) => b == "Jump" ? GetKey(KeyCode.Space) : b == "Fire1" && GetKey(KeyCode.Mouse0);
        public static bool GetButtonDown(string b) => b == "Jump" ? GetKeyDown(KeyCode.Space) : b == "Fire1" && GetKeyDown(KeyCode.Mouse0);
        public static bool GetButtonUp(string b) => b == "Jump" ? GetKeyUp(KeyCode.Space) : b == "Fire1" && GetKeyUp(KeyCode.Mouse0);
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    /// <summary>The keyboard and mouse state that the start's typed input sets, shared by both input systems.</summary>
    public static class Keys
    {
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>(), Down = new HashSet<KeyCode>(), Up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressQueue = new HashSet<KeyCode>(), releaseQueue = new HashSet<KeyCode>();
        static string pendingText = "";
        internal static string Text = "";
        internal static float Scroll, pendingScroll;
        public static Vector3 MousePosition;
        /// <summary>Characters typed this frame, for text fields.</summary>
        public static event Action<char> TextTyped;
        /// <summary>Each key that goes down, before the frame's messages.</summary>
        public static event Action<KeyCode> KeyWentDown;
        public static event Action FrameStarted;

        static Keys()
        {
            Engine.BeforeFrame += BeginFrame;
            Engine.ResetHooks += () => { Held.Clear(); Down.Clear(); Up.Clear(); pressQueue.Clear(); releaseQueue.Clear(); pendingText = Text = ""; MousePosition = Vector3.zero; };
        }

        public static void Press(KeyCode k) { pressQueue.Add(k); releaseQueue.Remove(k); }
        public static void Release(KeyCode k) => releaseQueue.Add(k);
        public static void Type(string text) => pendingText += text;
        public static void ScrollBy(float amount) => pendingScroll += amount;
        public static bool IsHeld(KeyCode k) => Held.Contains(k);
        public static bool WentDown(KeyCode k) => Down.Contains(k);
        public static bool WentUp(KeyCode k) => Up.Contains(k);

        static void BeginFrame()
        {
            Down.Clear(); Up.Clear();
            foreach (var k in pressQueue) if (Held.Add(k)) Down.Add(k);
            foreach (var k in releaseQueue) if (!pressQueue.Contains(k) && Held.Remove(k)) Up.Add(k);
            pressQueue.Clear(); releaseQueue.Clear();
            Text = pendingText; pendingText = "";
            Scroll = pendingScroll; pendingScroll = 0;
            FrameStarted?.Invoke();
            foreach (var k in Down) KeyWentDown?.Invoke(k);
            foreach (var c in Text) TextTyped?.Invoke(c);
        }

        /// <summary>Reads a typed key name: a letter or digit, or a name such as space, escape, tab, enter, up, left, shift, mouse0.</summary>
        public static bool TryParse(string name, out KeyCode key)
        {
            name = name.Trim().ToLowerInvariant();
            key = KeyCode.None;
            if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') { key = KeyCode.A + (name[0] - 'a'); return true; }
            if (name.Length == 1 && name[0] >= '0' && name[0] <= '9') { key = KeyCode.Alpha0 + (name[0] - '0'); return true; }
            switch (name)
            {
                case "enter": case "return": key = KeyCode.Return; return true;
                case "esc": key = KeyCode.Escape; return true;
                case "up": key = KeyCode.UpArrow; return true;
                case "down": key = KeyCode.DownArrow; return true;
                case "left": key = KeyCode.LeftArrow; return true;
                case "right": key = KeyCode.RightArrow; return true;
                case "shift": key = KeyCode.LeftShift; return true;
                case "ctrl": key = KeyCode.LeftControl; return true;
                case "alt": key = KeyCode.LeftAlt; return true;
                case "click": key = KeyCode.Mouse0; return true;
                case "rightclick": key = KeyCode.Mouse1; return true;
                case "`": case "backquote": key = KeyCode.BackQuote; return true;
                case "/": key = KeyCode.Slash; return true;
                case "=": key = KeyCode.Equals; return true;
                case "-": key = KeyCode.Minus; return true;
            }
            return Enum.TryParse(name, true, out key) && Enum.IsDefined(typeof(KeyCode), key);
        }
    }
}
