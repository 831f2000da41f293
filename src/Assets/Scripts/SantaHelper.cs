/*
 * Keeps lists of the cookie and milk items that have entered this object's trigger and exposes
 * them through static accessors for the Santa visitor. OnTriggerEnter2D adds each item once to the
 * list matching its id. Check prunes destroyed entries every 0.1 s, and foodItems builds a fresh
 * combined list with cookies first.
 */
using System.Collections.Generic;
using UnityEngine;

public class SantaHelper : MonoBehaviour
{
    public static SantaHelper instance;

    public List<GiveItemNew> cookies = new List<GiveItemNew>();
    public List<GiveItemNew> milk = new List<GiveItemNew>();

    void Awake()
    {
        instance = this;

        InvokeRepeating("Check", 0.1f, 0.1f);
    }

    /// <summary>
    /// Both report false when no helper instance exists, which stops Santa's ActiveCheck from
    /// starting a visit.
    /// </summary>
    public static bool cookiesLeft { get { return instance != null && !instance.cookies.NullOrEmpty(); } }
    public static bool milkLeft { get { return instance != null && !instance.milk.NullOrEmpty(); } }

    public static List<GiveItemNew> foodItems
    {
        get
        {
            var returnThing = new List<GiveItemNew>();
            // Entries that Unity reports as destroyed are skipped, so callers get only live items
            // even between Check runs.
            if (instance != null && !instance.cookies.NullOrEmpty())
            {
                foreach (var item in instance.cookies)
                {
                    if (item != null)
                    {
                        returnThing.Add(item);
                    }
                }
            }
            if (instance != null && !instance.milk.NullOrEmpty())
            {
                foreach (var item in instance.milk)
                {
                    if (item != null)
                    {
                        returnThing.Add(item);
                    }
                }
            }
            return returnThing;
        }
    }

    void Check()
    {
        for (int i = 0; i < cookies.Count; i++)
        {
            // Unity's null comparison is true for destroyed objects, so eaten or removed items
            // drop out here.
            if (cookies[i] == null)
            {
                cookies.RemoveAt(i);
            }
        }

        for (int i = 0; i < milk.Count; i++)
        {
            if (milk[i] == null)
            {
                milk.RemoveAt(i);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<GiveItemNew>() != null)
        {
            var nextItem = other.gameObject.GetComponent<GiveItemNew>();
            // Contains keeps an item that re-enters the trigger from being listed twice.
            if (nextItem.itemId == ItemID.Cookie && !cookies.Contains(nextItem))
            {
                cookies.Add(nextItem);
            }
            if (nextItem.itemId == ItemID.Milk && !milk.Contains(nextItem))
            {
                milk.Add(nextItem);
            }
        }
    }
}
