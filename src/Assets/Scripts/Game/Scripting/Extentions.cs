using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Extensions
{
    /// <summary>
    /// Only horizontal velocity is replaced, so vertical velocity from gravity or jumps carries on.
    /// The speed is scaled by direction, so a direction of 2 moves twice as fast. A direction of 0
    /// leaves velocity and facing alone.
    /// </summary>
    public static void Walk(this Rigidbody2D rigidbody, float speed, int direction, ref bool facingRight)
    {
        if (rigidbody == null) { return; }

        if (direction != 0) { rigidbody.velocity = new Vector2(speed * direction, rigidbody.velocity.y); }

        // Flips only when the direction disagrees with facingRight. This keeps the sign of the x
        // scale and the flag in step.
        if (direction > 0 && !facingRight) { rigidbody.gameObject.Flip(); facingRight = !facingRight; }
        if (direction < 0) { if (facingRight) { rigidbody.gameObject.Flip(); facingRight = !facingRight; } }
    }

    /// <summary>
    /// Same thing as modifying Velocity on rigidbody, just more simplified.
    /// </summary>
    public static void Jump(this Rigidbody2D rigidbody, float jumpForce)
    {
        // Impulse applies the whole force in one step and adds to the current velocity rather than
        // replacing it.
        rigidbody.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
    }

    /// <summary>
    /// Sets the active state of a GameObject, ensuring the object is not null, and the value is changing.
    /// </summary>
    public static void SetActiveSafe(this GameObject obj, bool value)
    {
        if (obj == null) { return; }

        // Calls SetActive only when the state actually changes.
        if (obj.activeSelf != value) { obj.SetActive(value); }
    }

    /// <summary>
    /// SAFELY set the parent of a GameObject, this will set the local position relative to the parent.
    /// </summary>
    public static void SetParent(this GameObject obj, GameObject parent)
    {
        // A null parent detaches the object to the scene root.
        if (parent != null) { obj.transform.parent = parent.transform; }
        else { obj.transform.parent = null; }
    }

    /// <summary>
    /// Get a scale that includes relativity of all GameObject parents. 
    /// </summary>
    public static float TotalScale(this GameObject obj)
    {
        // Multiplies the average of the x and y local scale at each level, from this object up to
        // the root. For example, a (2, 2) child under a (0.5, 1.5) parent gives 2 * 1 = 2.
        Transform current = obj.transform; int layers = 0; float size = 1;
        while (current != null)
        {
            layers += 1; size *= (current.localScale.x + current.localScale.y) / 2f;
            if (current.parent != null) { current = current.parent; } else { current = null; }
        }
        return size;
    }

    /// <summary>
    /// Returns TRUE if a GameObject has a parent.
    /// </summary>
    public static bool HasParent(this GameObject obj)
    {
        if (obj.transform.parent != null)
        {
            return true;
        }
        else { return false; }
    }

    /// <summary>
    /// Whether or not an object should be put underwater.
    /// </summary>
    public static bool AllowedToUseWater(this GameObject obj)
    {
        // The name markers are matched case-sensitively and only in the spellings listed.
        string name = obj.name;

        if (name.Contains("No Water") ||
            name.Contains("NoWater") ||
            name.Contains("NOWATER") ||
            name.Contains("nowater") ||
            name.Contains("no water") ||
            name.Contains("|NW|"))
        {
            return false;
        }

        // The tag is checked against the same markers as the name.
        name = obj.tag;
        if (name.Contains("No Water") ||
            name.Contains("NoWater") ||
            name.Contains("NOWATER") ||
            name.Contains("nowater") ||
            name.Contains("no water") ||
            name.Contains("|NW|"))
        {
            return false;
        }

        if (obj.GetComponent<IgnoreWater>() != null) { return false; }

        // Past the water vetoes, only objects that may switch scenes are allowed underwater.
        return AllowedToSwitchScenes(obj);
    }

    /// <summary>
    /// Whether or not an object can transfer between scenes without being destroyed.
    /// </summary>
    public static bool AllowedToSwitchScenes(this GameObject obj)
    {
        // Anything under the player's root is refused first, before any rule below can allow it.
        if (obj.transform.root.gameObject == GameInfo.player) { return false; }

        // Both strings are lowercased, so the tag and name checks below ignore case.
        string tag = obj.tag.ToLower();
        string name = obj.name.ToLower();
        // An "@" in the name refuses the object before any allowing rule is reached.
        if (name.Contains("@")) { return false; }

        if (tag.Contains("screen") || tag.Contains("loader") || tag.Contains("newmonkey") || tag.Contains("loadercollidersonly")) { return true; }

        // Failsafes for incorrectly applied tags.
        if (name.Contains("loader") || name.Contains("crow") || name.Contains("clone") ||
            name.Contains("florp") || name.Contains("gweed") || name.Contains("waterboy") || name.Contains("hobo") ||
            name.Contains("frog") || name.Contains("morphus") || name.Contains("twig")) { return true; }

        // Objects on layer 23 are allowed whatever their name or tag.
        if (obj.layer == 23) { return true; }

        // Having any one of these components is enough.
        if (obj.GetComponent<Creature>() != null || obj.GetComponent<BaseController>() != null || obj.GetComponent<BaseHealth>() != null) { return true; }

        if (obj.GetComponent<SceneLoader>() != null) { return true; }

        return false;
    }

    /// <summary>
    /// Flip a GameObject visually on the X axis. Note this will not update your personal check for flip.
    /// <para> ---------- BEST USED ALONGSIDE Walk(..)  ---------- </para>
    /// NOTE: Same as Flip(ref facingRight) but doesn't do flip updates.
    /// </summary>
    public static void Flip(this GameObject obj)
    {
        // Negating the x scale mirrors the object and all its children. Flipping twice restores
        // the original.
        Vector3 theScale = obj.transform.localScale;
        theScale.x *= -1;
        obj.transform.localScale = theScale;
    }
    /// <summary>
    /// Flip a GameObject visually on the X axis. Also flip the current facingState bool variable.
    /// <para> ---------- BEST USED ALONGSIDE Walk(..) ----------  </para>
    /// NOTE: Same as Flip() old method, but passes a bool and flips it at the end of calculations.
    /// </summary>
    /// <param name="facingRight"></param> A boolean value that can be taken and flipped. Take the value and returns in one.
    /// <returns></returns>
    public static bool Flip(this GameObject obj, bool facingRight) { Vector3 theScale = obj.transform.localScale; theScale.x *= -1; obj.transform.localScale = theScale; return !facingRight; }
    /// <summary>
    /// Same as the bool-returning overload, but updates the caller's flag in place.
    /// </summary>
    public static void Flip(this GameObject obj, ref bool facingRight) { Vector3 theScale = obj.transform.localScale; theScale.x *= -1; obj.transform.localScale = theScale; facingRight = !facingRight; }
    /// <summary>
    /// Flip a GameObject visually on the X axis and feed the new facingState bool memory.
    /// <para> ---------- BEST USED ALONGSIDE Walk(..)  ---------- </para>
    /// </summary>
    public static void FlipCheck(this GameObject obj, ref bool facingRight, float speed)
    {
        // A speed of 0 never flips. A flip happens only when the sign of the speed disagrees with
        // the current facing.
        if (!facingRight && speed > 0) { obj.Flip(ref facingRight); }
        else if (facingRight && speed < 0) { obj.Flip(ref facingRight); }
    }

    /// <summary>
    /// Get the parent of a GameObject if it has one. If not it returns itself.
    /// </summary>
    public static GameObject GetParent(this GameObject obj)
    {
        // At the root this returns the object itself, so use HasParent to tell the two cases
        // apart.
        if (obj.transform.parent != null)
        {
            return obj.transform.parent.gameObject;
        }
        else return obj;
    }

    /// <summary>
    /// Get all the children of a GameObject that contains children.
    /// </summary>
    public static List<GameObject> GetAllChildren(this GameObject obj)
    {
        List<GameObject> kids = new List<GameObject>();
        // Passing true includes inactive descendants at every depth. The results include the
        // object's own Transform, which is skipped below.
        foreach (var child in obj.GetComponentsInChildren<Transform>(true))
        {
            if (child != null && child != obj.transform)
            {
                kids.Add(child.gameObject);
            }
        }
        return kids;
    }

    /// <summary>
    /// Gets the children of this game object.
    /// </summary>
    public static List<GameObject> GetChildren(this GameObject obj)
    {
        List<GameObject> kids = new List<GameObject>();
        // Only direct children are returned, inactive ones included.
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            if (obj.transform.GetChild(i) != null)
            {
                kids.Add(obj.transform.GetChild(i).gameObject);
            }
        }
        return kids;
    }

    /// <summary>
    /// Returns true if the game object's name contains any of the string values.
    /// </summary>
    public static bool NameContains(this GameObject obj, params string[] contains)
    {
        // Null entries are skipped, and an empty argument list gives false.
        foreach (var c in contains)
        {
            if (c != null)
            {
                if (obj.name.Contains(c))
                {
                    return true;
                }
            }
        }
        return false;
    }    

    /// <summary>
    /// Sets all the GameObjects in this array to active, also ensures they are not null and the state is changing.
    /// </summary>
    /// <param name="array"></param> The array of GameObjects to change active state.
    /// <param name="value"></param> The active state of all objects in the array.
    public static void SetActiveSafe(this GameObject[] array, bool value)
    {
        // Null entries are skipped, and SetActive is called only when the state changes.
        foreach (GameObject obj in array)
        {
            if (obj != null) { if (obj.activeSelf != value) { obj.SetActive(value); } }
        }
    }

    /// <summary>
    /// Sets all the GameObjects in this list to active, also ensures they are not null and the state is changing.
    /// </summary>
    /// <param name="list"></param> The list of GameObjects to change active state.
    /// <param name="value"></param> The active state of all objects in the list.
    public static void SetActiveSafe(this List<GameObject> list, bool value)
    {
        foreach (GameObject obj in list)
        {
            if (obj != null) { if (obj.activeSelf != value) { obj.SetActive(value); } }
        }
    }

    /// <summary>
    /// Returns true if any GameObject in the array is active.
    /// </summary>
    public static bool AnyActive(this GameObject[] array)
    {
        // Null entries are ignored, so an empty or all-null array gives false.
        foreach (GameObject obj in array)
        {
            if (obj != null) { if (obj.activeSelf) { return true; } }
        }
        return false;
    }

    /// <summary>
    /// Returns true if any GameObject in the array is active.
    /// </summary>
    public static bool AnyActive(this GameObject[] array, ActiveType type)
    {
        foreach (GameObject obj in array)
        {
            if (obj != null)
            {
                if (type == ActiveType.ActiveSelf && obj.activeSelf) { return true; }
                else if (type == ActiveType.ActiveInHierarchy && obj.activeInHierarchy) { return true; }
            }
        }
        return false;
    }

    /// <summary>
    /// Checks if all the GameObjects in the array are active.
    /// </summary>
    public static bool AllActive(this GameObject[] array)
    {
        // Null entries are ignored, so an empty or all-null array counts as all active.
        foreach (GameObject obj in array)
        {
            if (obj != null) { if (!obj.activeSelf) { return false; } }
        }
        return true;
    }

    /// <summary>
    /// Checks if all the GameObjects in the array are active.
    /// </summary>
    public static bool AllActive(this GameObject[] array, ActiveType type)
    {
        foreach (GameObject obj in array)
        {
            if (obj != null)
            {
                if (type == ActiveType.ActiveSelf && !obj.activeSelf) { return false; }
                else if (type == ActiveType.ActiveInHierarchy && !obj.activeInHierarchy) { return false; }
            }
        }
        return true;
    }


    /// <summary>
    /// Returns true if any GameObject in the list is active.
    /// </summary>
    public static bool AnyActive(this List<GameObject> list)
    {
        foreach (GameObject obj in list)
        {
            if (obj != null) { if (obj.activeSelf) { return true; } }
        }
        return false;
    }

    /// <summary>
    /// Returns true if any GameObject in the array is active.
    /// </summary>
    public static bool AnyActive(this List<GameObject> list, ActiveType type)
    {
        foreach (GameObject obj in list)
        {
            if (obj != null)
            {
                if (type == ActiveType.ActiveSelf && obj.activeSelf) { return true; }
                else if (type == ActiveType.ActiveInHierarchy && obj.activeInHierarchy) { return true; }
            }
        }
        return false;
    }

    /// <summary>
    /// Checks if all the GameObjects in the list are active.
    /// </summary>
    public static bool AllActive(this List<GameObject> list)
    {
        // Null entries are ignored, so an empty or all-null list counts as all active.
        foreach (GameObject obj in list)
        {
            if (obj != null) { if (!obj.activeSelf) { return false; } }
        }
        return true;
    }

    /// <summary>
    /// Checks if all the GameObjects in the list are active.
    /// </summary>
    public static bool AllActive(this List<GameObject> list, ActiveType type)
    {
        foreach (GameObject obj in list)
        {
            if (obj != null)
            {
                if (type == ActiveType.ActiveSelf && !obj.activeSelf) { return false; }
                else if (type == ActiveType.ActiveInHierarchy && !obj.activeInHierarchy) { return false; }
            }
        }
        return true;
    }

    /// <summary>
    /// Returns true if any bool is true in the array.
    /// </summary>
    public static bool AnyTrue(this List<bool> list)
    {
        // An empty list gives false.
        foreach (bool value in list)
        {
            if (value) { return true; }
        }
        return false;
    }

    /// <summary>
    /// Returns true if all bools are true in the array.
    /// </summary>
    public static bool AllTrue(this List<bool> list)
    {
        // An empty list gives true.
        foreach (bool value in list)
        {
            if (!value) { return false; }
        }
        return true;
    }

    /// <summary>
    /// Returns true if any bool is false in the array.
    /// </summary>
    public static bool AnyFalse(this List<bool> list)
    {
        foreach (bool value in list)
        {
            if (!value) { return true; }
        }
        return false;
    }

    /// <summary>
    /// Returns true if all bools are false in the array.
    /// </summary>
    public static bool AllFalse(this List<bool> list)
    {
        // An empty list gives true.
        foreach (bool value in list)
        {
            if (value) { return false; }
        }
        return true;
    }

    /// <summary>
    /// Sees if a list is null or the list has no active values in it.
    /// </summary>
    public static bool NullOrEmpty<T>(this List<T> list)
    {
        // Gives true when the list is null, empty, or holds only nulls. A single non-null element
        // gives false. For value types no element is ever null, so any non-empty list gives false.
        if (list == null || (list != null && list.Count <= 0)) { return true; }
        else if (list != null && list.Count >= 1)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    { return false; }
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Equals is called on each element in turn, so every element before the match must be
    /// non-null.
    /// </summary>
    public static int GetIndex<T>(this List<T> list, T item)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Equals(item))
            {
                return i;
            }
        }
        // Not found is reported as -100, not -1, so callers must test for this value or for any
        // negative.
        return -100;
    }
    public static T RandomItem<T>(this List<T> list)
    {
        return list[CRandom.Range(0, list.Count)];
    }
    /// <summary>
    /// Returns true if any bool is true in the array.
    /// </summary>
    public static bool AnyTrue(this bool[] array)
    {
        foreach (bool value in array)
        {
            if (value) { return true; }
        }
        return false;
    }

    /// <summary>
    /// Returns true if all bools are true in the array.
    /// </summary>
    public static bool AllTrue(this bool[] array)
    {
        foreach (bool value in array)
        {
            if (!value) { return false; }
        }
        return true;
    }

    /// <summary>
    /// Returns true if any bool is false in the array.
    /// </summary>
    public static bool AnyFalse(this bool[] array)
    {
        foreach (bool value in array)
        {
            if (!value) { return true; }
        }
        return false;
    }

    /// <summary>
    /// Returns true if all bools are false in the array.
    /// </summary>
    public static bool AllFalse(this bool[] array)
    {
        foreach (bool value in array)
        {
            if (value) { return false; }
        }
        return true;
    }
    /// <summary>
    /// Returns a random value from the array.
    /// </summary>
    public static T RandomItem<T>(this T[] array)
    {
        return array[CRandom.Range(0, array.Length)];
    }

    /// <summary>
    /// Returns true if the string is null or empty.
    /// </summary>
    public static bool Null(this string s) { return (s == null || s == ""); }

    /// <summary>
    /// Returns only values that are numerics from your string, parsed as an int.
    /// </summary>
    public static int ToInt(this string s) { string val = ""; foreach (char c in s.ToCharArray()) { if (Char.IsDigit(c)) { val += c.ToString(); } } return int.Parse(val); }
    /// <summary>
    /// Char.IsDigit accepts any Unicode decimal digit, not only 0 to 9.
    /// </summary>
    public static bool ContainsNumber(this string s) { foreach (char c in s.ToCharArray()) { if (Char.IsDigit(c)) { return true; } } return false; }

    /// <summary>
    /// A formatter for colouring your string depending on a bool state. *If using multiple colour tags, this will not work properly!
    /// </summary>
    /// <param name="stateTrue"></param> Colour of the state of the small string when TRUE.
    /// <param name="stateFalse"></param> Colour of the state of the small string when FALSE.
    public static string ShowState(this string s, bool active, Color stateFalse, Color stateTrue) { if (active) { return s.Colour(stateTrue); } return s.Colour(stateFalse); }

    /// <summary>
    /// <para><color=#5BE300>!CTC WILL DETECT BOOL COLOURS IGNORE IN SCRIPTING, ITS FOR WHEN YOU REPORT SOURCE!</color></para>
    /// </summary>
    public static string BSS(this string s, bool active, Color stateFalse, Color stateTrue) { if (active) { return s.BC(stateTrue); } return s.BC(stateFalse); }

    /// <summary>
    /// A formatter for colouring your string depending on a bool state.
    /// </summary>
    public static string ShowState(this string s, bool active) { if (active) { return s.Colour(CColor.highPriorityTrello); } return s.Colour(CColor.lowestPriorityTrello); }

    /// <summary>
    /// <para><color=#5BE300>!CTC WILL DETECT BOOL COLOURS IGNORE IN SCRIPTING, ITS FOR WHEN YOU REPORT SOURCE!</color></para>
    /// </summary>
    public static string BSS(this string s, bool active) { if (active) { return s.BC(CColor.highPriorityTrello); } return s.BC(CColor.lowestPriorityTrello); }
    /// <summary>
    /// Returns true if the string you're testing is a hex value.
    /// </summary>
    public static bool IsHex(this string s) { return Regex.IsMatch(s, @"\A\b[0-9a-fA-F]+\b\Z"); }
    /// <summary>
    /// Returns true if the string looks like comma separated rgba values.
    /// </summary>
    public static bool IsRGBA(this string s) { return (s.ContainsNumber() && s.Contains("f") && s.Contains(",")); }
    /// <summary>
    /// Returns a colour from a hex colour string or from comma separated rgba values like "1f,0.5f,0.25f,1f". Defaults to white.
    /// </summary>
    public static Color ToColour(this string s) { Color col = CColor.white; if (s.IsHex()) { if (!ColorUtility.TryParseHtmlString("#" + s, out col)) { col = CColor.white; } } else if (s.IsRGBA()) { string[] dividedColor = s.Replace("f", "").Split(",".ToCharArray(), 4); if (dividedColor.Length == 4) { col.r = float.Parse(dividedColor[0], CultureInfo.InvariantCulture); col.g = float.Parse(dividedColor[1], CultureInfo.InvariantCulture); col.b = float.Parse(dividedColor[2], CultureInfo.InvariantCulture); col.a = float.Parse(dividedColor[3], CultureInfo.InvariantCulture); } } return col; }
    /// <summary>
    /// Returns true of all the strings are equal.
    /// </summary>
    public static bool AllEqual(this List<string> strings, string value) { foreach (string str in strings) { if (str != value) { return false; } } return true; }

    /// <summary>
    /// Subtracts the same amount from r, g and b and keeps alpha. Color does not clamp, so (0.5,
    /// 0.5, 0.5) darkened by 0.2 gives 0.3 each, and larger amounts go below 0.
    /// </summary>
    public static Color Darken(this Color c, float darkenBy)
    {
        return new Color(c.r - darkenBy, c.g - darkenBy, c.b - darkenBy, c.a);
    }
    public static Color Lighten(this Color c, float by)
    {
        // c is a copy of the caller's struct, so += changes only this copy. Alpha is kept, and
        // results above 1 are not clamped.
        return new Color((c.r += by), (c.g += by), (c.b += by), c.a);
    }

    /// <summary>
    /// Plays or stops the audio source depending on the given state.
    /// </summary>
    public static void Play(this AudioSource audioSource, bool play)
    {
        // False stops playback rather than pausing it, so the next Play starts from the beginning.
        if (play) { audioSource.Play(); }
        else { audioSource.Stop(); }
    }

    public static string ToFormattedString(this Resolution res)
    {
        // For example, a 1920 by 1080 resolution gives "1920x1080".
        return (res.width.ToString() + "x" + res.height.ToString());
    }

    /// <summary>
    /// Change the text of the Text object (safely WITHOUT changing any vertices unless it's different.)
    /// </summary>
    public static void SetText(this Text text, string newText)
    {
        // Assigning text marks the graphic for rebuild, so equal strings are skipped.
        if (text.text != newText) { text.text = newText; }
    }

    /// <summary>
    /// Shortcut for converting from bool to int.
    /// </summary>
    public static int ToInt(this bool s) { if (!s) { return 0; } return 1; }
    /// <summary>
    /// Returns a randomized value of SELF
    /// </summary>
    public static bool Randomize(this bool s) { return CRandom.Bool; }
    /// <summary>
    /// Tries to randomize the state of this boolean.
    /// </summary>
    public static bool Randomize(this bool s, int chance, int chances) { return CRandom.Boolean(chance, chances); }
    /// <summary>
    /// Shortcut for converting from int to bool. Will convert to true if 1 or greater.
    /// </summary>
    public static bool ToBool(this int i) { if (i >= 1) { return true; } return false; }
    /// <summary>
    /// Checks if INT is equal to any value.
    /// </summary>
    public static bool EqualsAny(this int i, params int[] ints) { foreach (int val in ints) { if (val == i) { return true; } } return false; }
    /// <summary>
    /// Equal to a Percent % chance, 50% chance = A or B based on coinflip bool internally.
    /// </summary>
    public static int Randomize(this int i, int a, int b) { if (CRandom.Range(0, 2) == 1) { return a; } return b; }
    /// <summary>
    /// Check if an INT is EVEN or ODD.
    /// </summary>
    public static string ToOddEvenString(this int integer) { if ((integer / 2f) != (integer / 2)) { return "odd"; } return "even"; }

    /// <summary>
    /// Null and destroyed entries fail Unity's null check and are skipped, so a null a never
    /// matches.
    /// </summary>
    public static bool EqualsAny(this UnityEngine.Object a, params UnityEngine.Object[] b)
    {
        foreach (UnityEngine.Object value in b)
        {
            if (value != null)
            {
                if (a == value)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the next value of this enum, wrapping around to the first.
    /// </summary>
    public static T Next<T>(this T src) where T : struct { if (!typeof(T).IsEnum) throw new ArgumentException(String.Format("Argumnent {0} is not an Enum", typeof(T).FullName)); T[] Arr = (T[])Enum.GetValues(src.GetType()); int j = Array.IndexOf<T>(Arr, src) + 1; return (Arr.Length == j) ? Arr[0] : Arr[j]; }
    /// <summary>
    /// Returns the previous value of this enum, wrapping around to the last.
    /// </summary>
    public static T Previous<T>(this T src) where T : struct { if (!typeof(T).IsEnum) throw new ArgumentException(String.Format("Argumnent {0} is not an Enum", typeof(T).FullName)); T[] Arr = (T[])Enum.GetValues(src.GetType()); int j = Array.IndexOf<T>(Arr, src) - 1; if (j < 0) { j = Arr.Length - 1; } return (Arr.Length == j) ? Arr[0] : Arr[j]; }

    /// <summary>
    /// Converts a Texture2D to a Sprite, assuming the Texture2D is not null. Sprites default to the pivot in the sprite's center.
    /// </summary>
    public static Sprite ToSprite(this Texture2D tex)
    {
        if(tex != null)
        {
            // A pivot of (0.5, 0.5) is the centre, because the pivot is normalised to the sprite
            // rect.
            return tex.ToSprite(0.5f,0.5f);
        }
        return null;
    }
    /// <summary>
    /// Converts a Texture2D to a Sprite with the given pivot, assuming the Texture2D is not null.
    /// </summary>
    public static Sprite ToSprite(this Texture2D tex, Vector2 pivot)
    {
        if (tex != null)
        {
            return tex.ToSprite(pivot.x, pivot.y);
        }
        return null;
    } 
    /// <summary>
    /// Converts a Texture2D to a Sprite, assuming the Texture2D is not null.
    /// </summary>
    public static Sprite ToSprite(this Texture2D tex, float pivotX, float pivotY)
    {
        if (tex != null)
            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(pivotX, pivotY));
        return null;
    }

    public static Vector2 RandomPoint(this SpriteRenderer sprite)
    {
        // A null renderer gives the world origin.
        if (sprite == null) { return new Vector2(0, 0); }
        // The point is offset from the bottom-left of the world-space bounds, with x and y picked
        // separately. It may fall on transparent pixels.
        return new Vector2(sprite.bounds.min.x + CRandom.Range(0f, CMath.Diff(sprite.bounds.min.x, sprite.bounds.max.x)), sprite.bounds.min.y + CRandom.Range(0f, CMath.Diff(sprite.bounds.min.y, sprite.bounds.max.y)));
    }
    public static bool Contains(this SpriteRenderer rend, Vector2 pos)
    {
        // Z is taken from the renderer itself, so only x and y decide the result.
        return rend.bounds.Contains(new Vector3(pos.x, pos.y, rend.transform.position.z));
    }
    public static void EnabledSafe(this Image image, bool enabled)
    {
        // The assignment is skipped when the state already matches.
        if (image.enabled != enabled) { image.enabled = enabled; }
    }

    public static Vector2 ClosestPoint(this Bounds bounds, GameObject obj)
    {
        // Z is dropped in the Vector2 result. Each axis is clamped to the bounds on its own, so a
        // position inside is returned unchanged. For example, bounds x 0 to 10 with the object at
        // x 15 gives x 10.
        Vector2 newPos = obj.transform.position;
        if(obj.transform.position.x > bounds.center.x &&  obj.transform.position.x > bounds.max.x)
        {
            newPos.x = bounds.max.x;
        } else if(obj.transform.position.x < bounds.center.x && obj.transform.position.x < bounds.min.x) {
            newPos.x = bounds.min.x;
        }
        if (obj.transform.position.y > bounds.center.y && obj.transform.position.y > bounds.max.y)
        {
            newPos.y = bounds.max.y;
        }
        else if (obj.transform.position.y < bounds.center.y && obj.transform.position.y < bounds.min.y)
        {
            newPos.y = bounds.min.y;
        }
        return newPos;
    }
    
    public static bool Contains(this Vector2 vec, Vector2 pos)
    {
        // vec is read as a range from x to y, excluding both ends. With (2, 5), a pos.x of 3 is
        // inside and 2 or 5 are not.
        return pos.x > vec.x && pos.x < vec.y ? true : false;
    }
    public static int Direction(this Vector2 vec, Vector2 pos)
    {
        // Gives 1 when left of the range, -1 when right of it, and 0 within. With (2, 5), a pos.x
        // of 1 gives 1, 6 gives -1, and 2 gives 0 even though Contains gives false there.
        if (pos.x < vec.x) { return 1; }
        if (pos.x > vec.y) { return -1; }
        return 0;
    }
}
