/*
 * Keeps a static registry of umbees and sorts them by colour. Awake builds two child group objects
 * and publishes the instance; Register adds umbees and shares plums with them. Move reparents an
 * umbee by its original colour, and Enemies returns the umbees of other colours. Before Awake has
 * run, each static call does nothing or returns an empty array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UmbeeManager : MonoBehaviour
{
    public static UmbeeManager instance;

    private GameObject purple;
    private GameObject orange;
    List<Umbee> umbees = new();

    public static void Move(Umbee umbee)
    {
        if (instance == null) return;

        // A colour within 0.05 of the first reference goes under the "Purple Umbees" group, and
        // one within 0.05 of the second goes under "Orange Umbees"; any other colour leaves the
        // parent unchanged.
        if(CColor.Diff(umbee.origColour, new Color(0.882f, 0.456f, 0, 1)) <= 0.05f)
        {
            umbee.transform.SetParent(instance.purple.transform);
        }
        else if (CColor.Diff(umbee.origColour, new Color(0.591f, 0.204f, 0.794f, 1)) <= 0.05f)
        {
            umbee.transform.SetParent(instance.orange.transform);
        }
    }

    public static Umbee[] Enemies(Umbee umbee)
    {
        List<Umbee> umbees = new();

        if(instance != null)
        {
            foreach(Umbee otherUmbee in instance.umbees)
            {
                if (otherUmbee == umbee) continue;
                // Umbees within 0.05 of this colour count as the same side and are skipped.
                if (CColor.Diff(umbee.origColour, otherUmbee.origColour) <= 0.05f) continue;

                umbees.Add(otherUmbee);
            }
        }

        return umbees.ToArray();
    }

    public static void Register(Umbee umbee)
    {
        if(instance != null)
        {
            if (!instance.umbees.Contains(umbee))
            {
                instance.umbees.Add(umbee);
            }
        }
    }

    public static void Register(GiveItemNew plum)
    {
        if(instance != null && plum != null)
        {
            // Only umbees already registered get the plum; umbees registered later do not receive
            // it here.
            foreach(Umbee umbee in instance.umbees)
            {
                if(umbee != null)
                {
                    if (!umbee.plums.Contains(plum)) umbee.plums.Add(plum);
                }
            }
        }
    }

    void Awake()
    {
        purple = new GameObject("Purple Umbees");
        orange = new GameObject("Orange Umbees");
        purple.transform.parent = transform;
        orange.transform.parent = transform;
        purple.transform.SetAsFirstSibling();
        orange.transform.SetAsLastSibling();
        instance = this;
    }
}
