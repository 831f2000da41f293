/*
 * Sets the interactable flag on every button in a list or array, skipping null buttons and
 * ignoring null or empty collections.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace VelsaVel.Utilities
{
    public static class ButtonExtensions
    {
        public static void SetAllInteractable(this List<Button> buttons, bool value)
        {
            if (!buttons.IsNullOrEmpty())
            {
                foreach (Button button in buttons)
                {
                    // Assigns only when the value differs, so buttons already in the requested
                    // state are left untouched.
                    if (button != null && button.interactable != value)
                    {
                        button.interactable = value;
                    }
                }
            }
        }
        public static void SetAllInteractable(this Button[] buttons, bool value)
        {
            if (!buttons.IsNullOrEmpty())
            {
                foreach (Button button in buttons)
                {
                    if (button != null && button.interactable != value)
                    {
                        button.interactable = value;
                    }
                }
            }
        }
    }
}
