/*
 * Plays the intro video one frame after wake and loads the "Game" level when the clip nears its
 * end or the player skips it. The coroutine is tagged with this game object so OnDestroy can stop
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using MEC;

public class IntroScene : MonoBehaviour
{
    #region Functions|Private|MonoBehaviour
        private void Awake() { Timing.RunCoroutine(CustomUpdate(), gameObject); }

        private void OnDestroy() { Timing.KillCoroutines(gameObject); }
    #endregion

    #region Functions|Private|Coroutine
        private IEnumerator<float> CustomUpdate()
        {
            yield return Timing.WaitForOneFrame;

            VideoManager.PlayVideo("intro", false);

            float elapsedTime = 0;
            float stopTime = VideoManager.ActiveVideoClipLength - 1;
            // The loop always runs at least 0.5 s and keeps going while a level load is in
            // progress; after that it ends on the Exit action or 1 s before the clip ends, so a 10
            // s clip stops at 9 s.
            while (elapsedTime < 0.5f || !IsSkipAllowed || (elapsedTime < stopTime && !InputManager.System.Actions.Exit.triggered))
            {
                elapsedTime += Time.unscaledDeltaTime;
                yield return Timing.WaitForOneFrame;
            }
            VideoManager.StopVideo();

            LoadGame();
        }
    #endregion


    private bool IsSkipAllowed { get { return !LoadingScreen.isLoading; } }

    #region Functions|Private
        private void LoadGame() { LoadingScreen.instance.LoadLevel("Game"); }
    #endregion
}
