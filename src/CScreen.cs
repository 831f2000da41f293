/*
 * Static screen helpers over Unity's Screen API: reading and changing the resolution, formatting
 * it as text, and caching the supported resolution list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class CScreen
{
    private static List<Vector2> cachedPossibleResolutions;

    public static Vector2 currentResolution
    {
        get
        {
            return new Vector2(Screen.width, Screen.height);
        }
        set
        {
            // Non-positive sizes are ignored; others are rounded up, e.g. 1280.2 becomes 1281, and
            // the earlier fullscreen flag is restored because SetResolution is called in windowed
            // mode.
            if (value.x > 0 && value.y > 0)
            {
                bool fsBefore = fullScreen;
                Screen.SetResolution(Mathf.CeilToInt(value.x), Mathf.CeilToInt(value.y), false);
                Screen.fullScreen = fsBefore;
            }
        }
    }

    public static string CurrentResolutionDisplay
    {
        get
        {
            return ((int)currentResolution.x) + "x" + ((int)currentResolution.y);
        }
    }

    public static List<Vector2> availableResolutions
    {
        get
        {
            // Built once from Screen.resolutions, dropping zero or negative sizes;
            // FlushResolutionCache makes the next read rebuild it.
            if (cachedPossibleResolutions == null)
            {
                cachedPossibleResolutions = new List<Vector2>();
                foreach (Resolution res in Screen.resolutions)
                {
                    if (res.width > 0 && res.height > 0)
                    {
                        cachedPossibleResolutions.Add(new Vector2(res.width, res.height));
                    }
                }
            }
            return cachedPossibleResolutions;
        }
    }

    public static string GetResolutionDisplayFromIndex(int index)
    {
        var resolutions = availableResolutions;
        // Out-of-range indexes clamp to the nearest end, e.g. index 9 with four entries gives the
        // fourth.
        var res = resolutions[Mathf.Clamp(index, 0, resolutions.Count - 1)];
        return ((int)res.x) + "x" + ((int)res.y);
    }

    public static void FlushResolutionCache()
    {
        cachedPossibleResolutions = null;
    }

    public static bool fullScreen
    {
        get
        {
            return Screen.fullScreen;
        }
        set
        {
            Screen.fullScreen = value;
        }
    }
}
