using UnityEngine;
using UnityStandIn;

namespace Start
{
    /// <summary>The scenes that the game loads by name, each built in code from the game's own components.</summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("Splash", Splash);
        }

        static void Splash()
        {
            new GameObject("Main Camera") { tag = "MainCamera" };
        }
    }
}
