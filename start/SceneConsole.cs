using TMPro;
using UnityEngine;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The development console on the interface canvas: its command field, whose text shows what is typed.
        /// It hides itself on Awake and opens with the backquote key. And the fish sword cheat, on the scene's scripts.</summary>
        static partial void Console()
        {
            var canvas = GameObject.Find("Interface");
            var console = Make("Development Console", canvas.transform, typeof(DevelopmentConsole));
            var field = Add<TMP_InputField>("Command Field", console.transform);
            field.textComponent = Add<TextMeshProUGUI>("Command", field.transform);
            Set(console.GetComponent<DevelopmentConsole>(), "inputField", field);
            Fill(console);
            // the fish sword cheat: typing "fish" drops a fish sword by the player, once (GameData keeps that it was used)
            GameObject.FindGameObjectWithTag("Scripts").AddComponent<FishSwordHack>();
        }
    }
}
