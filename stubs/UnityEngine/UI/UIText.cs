// Stand-in support for the start: the texts that uGUI and TextMeshPro show, a way to click a button, and the object
// the pointer rests on.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandIn
{
    public static class UIText
    {
        /// <summary>Raised when a Text or TMP_Text on an active object gets a new text, or becomes shown with a text.</summary>
        public static event Action<Component, string> Changed;
        internal static void Raise(Component c, string text) => Changed?.Invoke(c, text);
    }

    public static class UI
    {
        static UI() { Engine.ResetHooks += () => Pointed = null; }

        /// <summary>The interface object the pointer was moved onto; the event system sends it the pointer's events.</summary>
        public static GameObject Pointed { get; private set; }

        /// <summary>Moves the pointer to the centre of an object's rectangle (null: off the interface, to the screen's corner).</summary>
        public static void PointAt(GameObject target)
        {
            Pointed = target;
            var rect = target != null ? target.transform as RectTransform : null;
            Keys.MousePosition = rect != null ? rect.TransformPoint(rect.rect.center) : Vector3.zero;
        }

        /// <summary>Clicks a button as a left mouse click would: its onClick runs when it is active and interactable.</summary>
        public static void Click(UnityEngine.UI.Button button)
        {
            if (button != null) Click(button.gameObject);
        }

        /// <summary>Sends a left click to the object's pointer-click handlers.</summary>
        public static void Click(GameObject target)
        {
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, clickCount = 1, pointerPress = target };
            ExecuteEvents.Execute<IPointerClickHandler>(target, data, (h, d) => h.OnPointerClick((PointerEventData)d));
        }
    }
}
