/*
 * On each physics step, checks whether this Image's pivot lies inside each listed image and stores
 * the answers in inTrigger, which IsInTrigger reads by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomImageCheck : MonoBehaviour
{
    private Image thisImage;
    public List<Image> images = new List<Image>();
    /// <summary>
    /// Index-matched with images and filled with false in Start. A null image keeps its last flag.
    /// </summary>
    public List<bool> inTrigger = new List<bool>();

    private void Start()
    {
        thisImage = GetComponent<Image>();

        foreach (var image in images)
        {
            inTrigger.Add(false);
        }
    }
    private void FixedUpdate()
    {
        for (int i = 0; i < images.Count; i++)
        {
            if(images[i] != null)
            {
                inTrigger[i] = CMath.Contains(images[i], CMath.Center(thisImage));
            }
        }
    }

    public bool IsInTrigger(int triggerIndex)
    {
        // An out-of-range index returns false instead of throwing.
        return triggerIndex >= 0 && triggerIndex < inTrigger.Count && inTrigger[triggerIndex];
    }
}
