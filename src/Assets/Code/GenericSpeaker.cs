/*
 * Steps through the dialogue array one entry each time SwitchDialogue is set, and after the last
 * entry it closes the bar and starts again from the first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Generic speaker for giving info
/// </summary>
public class GenericSpeaker : Dialogue
{

    #region Variables
    public DContent[] dialogue;

    #endregion
    private void Update()
    {
        if (SwitchDialogue)
        {
            if (d >= dialogue.Length)
            {
                EnableBar(false);
                d = 0;
            }
            else
            {
                ChangeDialogue(dialogue[d]);
                d++;
            }
        }
    }
}
