/*
 * Shortcuts over the current EventSystem for reading the selected object and for selecting a
 * GameObject or a Button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace VelsaVel.Utilities
{
    public static class EventSystemExtras
    {
        private static EventSystem current => EventSystem.current;

        public static GameObject Selected => current.currentSelectedGameObject;

        //  SETTINGS
        public static void SetSelected(this GameObject gameObject) => current.SetSelectedGameObject(gameObject);
        public static void SetSelected(this Button button, bool highlight = true)
        {
            if (button != null)
            {
                button.Select();
                // Sends OnSelect directly so the button enters its selected visual state; a null
                // button is skipped entirely.
                if (highlight) button.OnSelect(new BaseEventData(current));
            }
        }
    }
}
