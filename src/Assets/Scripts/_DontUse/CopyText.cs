/*
 * Every frame, copies text, colour and enabled state from the master Text to each follower, with
 * each part switchable by its own flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CopyText : MonoBehaviour
{
    public Text master;
    public Text[] followers;
    [Space(6)] public bool copyString = true;
    public bool copyColour = true;
    public bool copyEnabled = true;
    void Start()
    {
        if(followers == null || followers.Length == 0) 
        {
            // With no followers set, all child Text components become followers, inactive ones
            // included. That also takes in a Text on this object, or the master if it is a child.
            followers = GetComponentsInChildren<Text>(true);
        }
    }
    void Update()
    {
        foreach (Text t in followers)
        {
            if (t != null)
            {
                if (master != null)
                {
                    if (copyString && t.text != master.text)
                    {
                        t.text = master.text;
                    }
                    if (copyColour && t.color != master.color)
                    {
                        t.color = master.color;
                    }
                    if (copyEnabled && t.enabled != master.enabled)
                    {
                        t.enabled = master.enabled;
                    }
                }
                else 
                {
                    // A missing master logs one error per frame and stops the loop.
                    Debug.LogError("Master " + CPrimatives.Colour("'Text'", CColor.redBonus) + CPrimatives.BCS(" is unassigned!", CColor.lowestPriorityTrello));
                    break;
                }
            }
        }
    }
}
