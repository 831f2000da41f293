using UnityEngine;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        static void IntroMovie()
        {
            Camera();
            EventSystem();
            Make("Intro", null, typeof(IntroScene));
        }

        static void Game()
        {
            Camera();
            EventSystem();
        }
    }
}
