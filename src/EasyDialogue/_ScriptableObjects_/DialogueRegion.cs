/*
 * Defines a serializable region entry with an id, name and icon, passed to the base constructor
 * and also assigned to the inherited fields.
 */
namespace VelsaVel.EasyDialogue
{
    using System;

    using Utilities;

    [Serializable]
    public class DialogueRegion : DialogueVisual, IEnumCodeValue
    {
        public DialogueRegion(int id, string name, UnityEngine.Sprite icon) : base(id, name, icon)
        {
            this.id = id;
            this.name = name;
            this.icon = icon;
        }
    }
}
