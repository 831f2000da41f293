/*
 * A central registry for interface state. BasicUI windows register here, and static queries scan
 * that list to decide whether any window, or any core window, other than a given one is visible.
 * Focusing one window can deactivate all the others and blur the background. Player control is
 * gated by a list of requests keyed by Unity objects. The player counts as active only while no
 * live requesting object has asked for it to be off. Requests from destroyed objects are ignored
 * and later pruned.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Pairs a requesting object with its wish; the object reference is the key that identifies the
    /// entry.
    /// </summary>
    internal class PlayerActiveSetter
    {
        public Object reference = null;
        public bool playerActive = true;

        public PlayerActiveSetter(bool playerActive, Object reference)
        {
            this.playerActive = playerActive;
            this.reference = reference;
        }
    }

    private static UIManager instance = null;

    private static UIManager Instance
    {
        get
        {
            // Created on demand with a new host GameObject when none exists.
            if (instance == null)
                instance = new GameObject("user-interface-manager").AddComponent<UIManager>();

            return instance;
        }
    }

    private static BasicUI focusedElement = null;

    private static List<BasicUI> registeredUI = new List<BasicUI>();
    private static List<PlayerActiveSetter> playerActiveValues = new List<PlayerActiveSetter>();

    public static bool IsPlayerActive
    {
        get
        {
            foreach (PlayerActiveSetter setter in playerActiveValues)
            {
                // A single live object asking for false is enough to return false. Destroyed
                // objects compare equal to null under Unity's operator and are ignored, so a
                // destroyed blocker no longer holds the player.
                if (setter != null && setter.reference != null && !setter.playerActive) return false;
            }

            return true;
        }
    }

    public static bool IsAnyUIActive
    {
        get
        {
            // Hovering the quests tab counts as active UI even when no window is visible.
            if (StaticDisplay.IsQuestsTabButtonHovering) return true;
            return IsAnyUIVisible;
        }
    }

    /// <summary>
    /// Passing null excludes nothing, so any visible registered window counts.
    /// </summary>
    public static bool IsAnyUIVisible => IsAnyOtherUIActive(null);

    public static bool IsAnyCoreElementVisible => IsAnyOtherCoreElementActive(null);

    public static void Register(BasicUI element)
    {
        // There is no duplicate check. An element registered twice needs two Deregister calls,
        // because Remove drops only the first match.
        registeredUI.Add(element);
    }

    public static void Deregister(BasicUI element)
    {
        registeredUI.Remove(element);
    }

    public static bool IsAnyOtherUIActive(BasicUI element)
    {
        foreach (BasicUI registeredItem in registeredUI)
        {
            if (registeredItem != null)
            {
                if (!registeredItem.Equals(element))
                {
                    if (registeredItem.IsVisible)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public static bool IsAnyOtherCoreElementActive(BasicUI element)
    {
        foreach (BasicUI registeredItem in registeredUI)
        {
            if (registeredItem != null)
            {
                if (registeredItem.IsCoreElement)
                {
                    if (!registeredItem.Equals(element))
                    {
                        if (registeredItem.IsVisible)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    public static void SetFocused(BasicUI element, bool disableOtherRegisteredUI = false, bool blurBackground = true)
    {
        focusedElement = element;

        if (disableOtherRegisteredUI)
        {
            // focusedElement is passed as the exclusion list, so the focused window itself stays
            // active.
            SetAllActive(false, focusedElement);
        }

        if (blurBackground) BackgroundDisplay.SetBlurActive(true);
    }

    public static void SetDefocused(BasicUI element, bool deblurBackground = true)
    {
        // Only the focused element can defocus; a call from any other window leaves both focus and
        // blur alone.
        if (IsFocused(element))
        {
            if (deblurBackground) BackgroundDisplay.SetBlurActive(false);

            focusedElement = null;
        }
    }

    public static bool IsFocused(BasicUI element) => focusedElement != null && element != null && focusedElement.Equals(element);

    public static void SetAllActive(bool value, params BasicUI[] exclude)
    {
        foreach (BasicUI registeredItem in registeredUI)
        {
            if (registeredItem != null)
            {
                if (!exclude.Contains(registeredItem))
                {
                    registeredItem.SetActive(value);
                }
            }
        }
    }

    public static void SetPlayerActive(bool value, Object reference)
    {
        if (reference != null)
        {
            // A new entry starts at true and is then overwritten with the requested value.
            GetSafePlayerActiveValue(reference).playerActive = value;
        }
    }

    private static PlayerActiveSetter GetSafePlayerActiveValue(Object reference)
    {
        // The loop walks backwards so that RemoveAt does not skip entries while dead ones are
        // pruned. It stops at the first match, so entries before that match are not pruned on this
        // call.
        for (int i = playerActiveValues.Count - 1; i >= 0; i--)
        {
            if (playerActiveValues[i] == null || playerActiveValues[i].reference == null)
            {
                playerActiveValues.RemoveAt(i);
            }
            else if (playerActiveValues[i].reference.Equals(reference))
            {
                return playerActiveValues[i];
            }
        }

        PlayerActiveSetter value = new PlayerActiveSetter(true, reference);

        playerActiveValues.Add(value);

        return value;
    }
}
