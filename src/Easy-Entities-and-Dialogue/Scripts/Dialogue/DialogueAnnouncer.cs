/*
 * A dialogue visual with an added audio pitch; the constructor hands id, name and icon to the base
 * constructor and sets the pitch back to 1.
 */
using VelsaVel.Utilities;
using UnityEngine;

namespace VelsaVel.EasyDialogue
{
    [System.Serializable]
    public class DialogueAnnouncer : DialogueVisual, IEnumCodeValue
    {
        /// <summary>
        /// Range only limits editing in the Inspector; code can still assign any value.
        /// </summary>
        [Range(0.2f, 3f)]
        [Tooltip("The audio pitch (smaller = deeper, bigger = higher pitched) that is played when dialogue is shown from this announcer.")]
        public float audioPitch = 1f;


        public DialogueAnnouncer(int id, string name, Sprite icon) : base(id, name, icon)
        {
            this.id = id;
            this.name = name;
            this.icon = icon;
            audioPitch = 1f;
        }
    }
}
