/*
 * Collects small Unity helpers. UniqueIdentifier is a component that holds a GUID string and
 * pushes new values to sibling components. There are Gizmos drawing shortcuts that optionally set
 * the color first, and RectTransform helpers that turn offsets into anchors or test whether
 * InputInfo's pointer lies inside a rect. BasicButtonDetails is a serializable name-plus-action
 * pair for simple buttons.
 */
using VelsaVel.Utilities;
using System;
using UnityEngine;

#region COMPONENTS

public class UniqueIdentifier : MonoBehaviour
{
    /// <summary>
    /// Each new component starts with a fresh GUID string from the field initializer.
    /// </summary>
    [SerializeField] private string value = GetNewGUID();

    #region PROPERTIES

    public string Value { get => value; }

    #endregion

    #region METHODS

    /// <summary>
    /// Replaces the GUID and copies the same value into any GiveItemNew, BaseCreature or SaveObject
    /// on this GameObject. An editor undo step is recorded before each change, so the IDs stay in
    /// step and can be reverted together.
    /// </summary>
    public void GenerateNewValue()
    {
        EditorUndo.RecordUndo(this, $"Generated a new GUID value on {name}");

        value = GetNewGUID();

        // Find if any component identifies instances based on GUID values.
        GiveItemNew act = GetComponent<GiveItemNew>();
        if (act != null)
        {
            EditorUndo.RecordUndo(act, $"Updated GUID value on {act.name}");
            act.guid = value;
        }

        BaseCreature creature = GetComponent<BaseCreature>();
        if (creature != null)
        {
            EditorUndo.RecordUndo(creature, $"Updated GUID value on {creature.name}");
            creature.UniqueIdentifier = value;
        }

        SaveObject so = GetComponent<SaveObject>();
        if (so != null)
        {
            EditorUndo.RecordUndo(so, $"Updated GUID value on {so.name}");
            so.guid = value;
        }
    }

    void CheckForConflicts()
    {
        // FindObjectsOfTypeAll also returns inactive objects and loaded assets such as prefabs, so
        // a prefab and one of its instances can show up as a duplicate pair.
        UniqueIdentifier[] all = Resources.FindObjectsOfTypeAll<UniqueIdentifier>();
        foreach (UniqueIdentifier u in all)
        {
            // Each matching pair produces two warnings, each pinged on one of the objects, so both
            // can be selected from the console.
            if (u != this && u.ValueEquals(this))
            {
                Debug.LogWarning($"Duplicate GUID (obj 1 of 2) found on: {u.name}", u);
                Debug.LogWarning($"Duplicate GUID (obj 2 of 2) found on: {name}", this);
            }
        }
    }

    public bool ValueEquals(UniqueIdentifier compare)
    {
        // Case-sensitive string equality of the two GUID texts.
        return value.Equals(compare.value);
    }

    static string GetNewGUID()
    {
        return System.Guid.NewGuid().ToString();
    }

    #endregion
}

#endregion

#region UNITY STATIC

public static class GizmosExtras
{
    #region DRAWER

    public static void DrawFilledWireSphere(Vector3 position, float radius, Color? color = null, float spacing = 0.1f)
    {
        // Gizmos.color is global, so when color is null the drawing uses whatever color was set
        // last.
        if (color != null) Gizmos.color = (Color)color;

        // Draws concentric spheres at radius times spacing, times 2·spacing, and so on while the
        // factor stays below 1. Spacing must be positive or the loop never ends. Example: radius 2
        // with spacing 0.25 gives radii 0.5, 1 and 1.5.
        for (float i = spacing; i < 1f; i += spacing)
            Gizmos.DrawWireSphere(position, radius * i);
    }

    public static void DrawCube(Bounds bounds, Color? color = null)
    {
        DrawCube(bounds.center, bounds.size, color);
    }

    public static void DrawCube(BoxCollider2D collider, Color? color = null)
    {
        // The box is centred on the transform position rather than on the collider's offset
        // centre. It is sized by the collider size times the lossy scale.
        DrawCube(collider.transform.position, collider.transform.lossyScale * collider.size, color);
    }

    public static void DrawCube(Vector3 position, Vector3 scale, Color? color = null)
    {
        if (color != null) Gizmos.color = (Color)color;
        Gizmos.DrawCube(position, scale);
    }

    public static void DrawWireCube(Bounds bounds, Color? color = null)
    {
        DrawWireCube(bounds.center, bounds.size, color);
    }

    public static void DrawWireCube(BoxCollider2D collider, Color? color = null)
    {
        DrawWireCube(collider.transform.position, collider.transform.lossyScale * collider.size, color);
    }

    public static void DrawWireCube(Vector3 position, Vector3 scale, Color? color = null)
    {
        if (color != null) Gizmos.color = (Color)color;
        Gizmos.DrawWireCube(position, scale);
    }
 
    public static void DrawFilledWireCube(Vector3 position, Vector3 size, Color? color = null, float spacing = 0.1f)
    {
        if (color != null) Gizmos.color = (Color)color;

        // Same layering as DrawFilledWireSphere, but a factor of exactly 1 is also drawn. Example:
        // spacing 0.25 draws factors 0.25, 0.5, 0.75 and 1.
        for (float i = spacing; i <= 1f; i += spacing)
            Gizmos.DrawWireCube(position, size * i);
    }

    #endregion
}

public static class RectTransformExtensions
{
    #region ANCHORS

    /// <summary>
    /// Moves the current offsets into the anchors so the rect keeps its place while stretching with
    /// its parent. Example: parent width 200, anchorMin.x 0 and offsetMin.x 20 give anchorMin.x
    /// 0.1, and the offset becomes 0. Does nothing without a parent.
    /// </summary>
    public static void SetAnchorsToCorners(this RectTransform t)
    {
        if (t == null || t.parent == null) return;

        RectTransform parent = t.parent as RectTransform;
        Vector2 newAnchorsMin = new(t.anchorMin.x + t.offsetMin.x / parent.rect.width,
                                                   t.anchorMin.y + t.offsetMin.y / parent.rect.height);
        Vector2 newAnchorsMax = new(t.anchorMax.x + t.offsetMax.x / parent.rect.width,
                                                   t.anchorMax.y + t.offsetMax.y / parent.rect.height);

        t.anchorMin = newAnchorsMin;
        t.anchorMax = newAnchorsMax;
        t.offsetMin = t.offsetMax = new(0f, 0f);
    }

    /// <summary>
    /// Zeroes the offsets so the rect's edges snap onto its current anchors.
    /// </summary>
    public static void SetCornersToAnchors(this RectTransform t)
    {
        if (t == null) return;

        t.offsetMin = t.offsetMax = new(0f, 0f);
    }

    #endregion

    #region POINTER

    public static bool ContainsPointer(this RectTransform transform)
    {
        // The pointer position is converted into the rect's local space and tested against its
        // local rect.
        return transform.rect.Contains(transform.InverseTransformPoint(InputInfo.PointerPosition));
    }

    public static bool AnyContainsPointer(this RectTransform[] transforms)
    {
        if (transforms == null || transforms.Length == 0)
        {
            return false;
        }

        foreach (RectTransform t in transforms)
        {
            if (ContainsPointer(t))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A null or empty array gives false here, not true. Otherwise every rect must contain the
    /// pointer.
    /// </summary>
    public static bool AllContainPointer(this RectTransform[] transforms)
    {
        if (transforms == null || transforms.Length == 0)
        {
            return false;
        }

        foreach (RectTransform t in transforms)
        {
            if (!ContainsPointer(t))
            {
                return false;
            }
        }

        return true;
    }

    #endregion
}

#endregion

#region DATA

/// <summary> An object containing the name of a basic button, and an action to run when it is pressed by the player. </summary>
[Serializable]
public class BasicButtonDetails
{
    public BasicButtonDetails(string name, Action onPress)
    {
        this.name = name;
        this.onPress = onPress;
    }

    public string name;
    public Action onPress;
}

#endregion
