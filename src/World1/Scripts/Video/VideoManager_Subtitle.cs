/*
 * Holds one timed subtitle script per video, each run as a coroutine started by StartSubtitles
 * right after playback begins. Every script waits in unscaled seconds through
 * WaitForUnscaledSeconds, since time scale is zero during videos. Before each line it checks
 * areSubtitlesVisible, so nothing is shown once stopping has cleared subtitlesAllowed. Each script
 * then clears the text on its own after the last wait. A skipped video kills the running script
 * through StopSubtitles instead.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MEC;
using UnityEngine.InputSystem;

public partial class VideoManager : MonoBehaviour {

    /// <summary>
    /// Run for id 0. The waits add up, so the first line appears 1.8 s after playback starts, the
    /// second at 7.0 s and the third at 10.25 s. Changing one wait shifts every later line.
    /// </summary>
    private IEnumerator<float> ShowIntroSubtitles() {

        //subtitles for video: World1: Intro

        yield return WaitForUnscaledSeconds(1.8f);
        
        // The same guard comes before every line and skips only the SetText call. The timing keeps
        // running whether or not a line is shown.
        if (areSubtitlesVisible) {
            subtitleText.SetText("Once there lived a peaceful species called, Formongers.");
        }

        yield return WaitForUnscaledSeconds(5.2f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("They lived happily on the island of Formagetus,");
        }

        yield return WaitForUnscaledSeconds(3.25f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Farming, fishing, and building their villages.");
        }

        yield return WaitForUnscaledSeconds(4.45f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("But one day, everything changed...");
        }

        yield return WaitForUnscaledSeconds(3.8f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Driven from the core of Formagetus, in search of food.");
        }

        yield return WaitForUnscaledSeconds(4.4f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("The evil Florps made their way to the surface,");
        }

        yield return WaitForUnscaledSeconds(5.3f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("They terrorized the land; leaving many Formongers dead and wounded.");
        }

        yield return WaitForUnscaledSeconds(5.45f);
            
        if (areSubtitlesVisible) {
            subtitleText.SetText("The surviving Formongers fled into the wilderness to survive.");
        }

        yield return WaitForUnscaledSeconds(4.8f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("You must take charge of a Formonger, named Tree.");
        }

        yield return WaitForUnscaledSeconds(5f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Will he fight the Florps, and drive them back to the core?");
        }

        yield return WaitForUnscaledSeconds(3.95f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Will he explore the island, and find a new place for the Formongers' village?");
        }

        yield return WaitForUnscaledSeconds(4.55f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Will he team up with other species to destroy the Florps?");
        }

        yield return WaitForUnscaledSeconds(4.15f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Or, will he do something completely random?");
        }

        yield return WaitForUnscaledSeconds(4.8f);

        if (areSubtitlesVisible) {
            // Shown 60.9 s after the script starts.
            subtitleText.SetText("You decide...");
        }
        // Ends the intro script at 62.3 s. This clear is not guarded, so the box is emptied even
        // if subtitles were turned off by then.
        yield return WaitForUnscaledSeconds(1.4f);
        subtitleText.DisableSubtitle();
    }
    
    /// <summary>
    /// Run for id 1. Its waits place the lines at 3.3, 6.0, 10.0 and 13.9 s and so on, up to 40.4 s
    /// for the last one.
    /// </summary>
    private IEnumerator<float> SubtitlesMovieEnding1() {

        //subtitles for video: Ending 1 (Tree)
        //"Fighter Tree"

        yield return WaitForUnscaledSeconds(3.3f);
        
        if (areSubtitlesVisible) {
            subtitleText.SetText("With a final blow to the head,");
        }

        yield return WaitForUnscaledSeconds(2.7f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("The Florp General fell to the ground, dead.");
        }

        yield return WaitForUnscaledSeconds(4f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("The remaining enemy Florps, seeing their general slain,");
        }

        yield return WaitForUnscaledSeconds(3.9f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Fled back to the caves,");
        }

        yield return WaitForUnscaledSeconds(2.05f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("And made their way back to the core.");
        }

        yield return WaitForUnscaledSeconds(2.85f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("It was over...");
        }

        yield return WaitForUnscaledSeconds(1.7f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("The Florps no longer had their fortress,");
        }

        yield return WaitForUnscaledSeconds(3.1f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("And the Formongers were free to move back into their villages.");
        }

        yield return WaitForUnscaledSeconds(4.4f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Needless to say, the cave entrance was barricaded,");
        }

        yield return WaitForUnscaledSeconds(4.1f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("So the Florps couldn't escape again.");
        }

        yield return WaitForUnscaledSeconds(3.4f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("The Florps were gone,");
        }

        yield return WaitForUnscaledSeconds(2.4f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Tree had done it.");
        }

        yield return WaitForUnscaledSeconds(2.5f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Formagetus was safe again...");
        }
        // The last wait ends the script at 43.1 s in total, and the clear that follows runs
        // without the visibility guard.
        yield return WaitForUnscaledSeconds(2.7f);
        subtitleText.DisableSubtitle();
    }
    /// <summary>
    /// Run for id 2. The first line appears 3.95 s in and the second at 7.35 s, and the last line
    /// shows at 42.0 s.
    /// </summary>
    private IEnumerator<float> SubtitlesMovieEnding2() {

        //subtitles for video: Ending 2 (Florp)
        //"The Isolationist"

        yield return WaitForUnscaledSeconds(3.95f);
        
        if (areSubtitlesVisible) {
            subtitleText.SetText("And so the Florp General took his crystals,");
        }

        yield return WaitForUnscaledSeconds(3.4f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("And moved into a large beach hut on the ocean shore.");
        }

        yield return WaitForUnscaledSeconds(4.5f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("And that is where he stayed, resting in the sun, and sipping on drinks.");
        }

        yield return WaitForUnscaledSeconds(5.95f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("As for the rest of the Florps, with no general to lead them,");
        }

        yield return WaitForUnscaledSeconds(4.4f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("They fled back to the caves, and made their way back to the core.");
        }

        yield return WaitForUnscaledSeconds(5.3f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("The cave entrance was then barricaded,");
        }

        yield return WaitForUnscaledSeconds(3f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("So the Florps couldn't escape again.");
        }

        yield return WaitForUnscaledSeconds(3.3f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Tree had done it, the Florps were gone for good.");
        }

        yield return WaitForUnscaledSeconds(5.5f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Well, most of them anyway.");
        }

        yield return WaitForUnscaledSeconds(2.7f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Formagetus was safe again...");
        }
        // The script ends at 45.9 s, and its final clear is unconditional.
        yield return WaitForUnscaledSeconds(3.9f);
        subtitleText.DisableSubtitle();
    }
    /// <summary>
    /// Run for id 3. The lines appear at 3.4, 8.1 and 13.15 s and onward, and the last one shows at
    /// 46.8 s.
    /// </summary>
    private IEnumerator<float> SubtitlesMovieEnding3() {

        //subtitles for video: Ending 3 (Rokzin)
        //"The Pacifist"

        yield return WaitForUnscaledSeconds(3.4f);
        
        if (areSubtitlesVisible) {
            subtitleText.SetText("In a large blast, the townhall was blown apart.");
        }

        yield return WaitForUnscaledSeconds(4.7f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("The Florp General fell to the ground, shocked and in a daze.");
        }

        yield return WaitForUnscaledSeconds(5.05f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("The Florps, overwhelmed and unprepared, were driven back by the Rokzin army,");
        }

        yield return WaitForUnscaledSeconds(6f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("And the Florp General was taken captive.");
        }

        yield return WaitForUnscaledSeconds(3.1f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("The remaining Florps, with no general to lead them, were scattered and confused,");
        }

        yield return WaitForUnscaledSeconds(5.5f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("They ran back to the caves and fled back to the core.");
        }

        yield return WaitForUnscaledSeconds(4.65f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("It was over, the Florps army was gone for good.");
        }

        yield return WaitForUnscaledSeconds(4.6f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("With the Florps gone, and the Rokzins on their side.");
        }

        yield return WaitForUnscaledSeconds(3.75f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("The Formongers were finally safe.");
        }

        yield return WaitForUnscaledSeconds(3.5f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Tree had done it.");
        }

        yield return WaitForUnscaledSeconds(2.55f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Formagetus was safe again...");
        }
        // The script ends at 50.8 s with an unconditional clear.
        yield return WaitForUnscaledSeconds(4f);
        subtitleText.DisableSubtitle();
    }
    /// <summary>
    /// Run for id 4. The first two lines appear at 3.6 and 9.3 s, and the two 7.1 s waits hold
    /// those longer lines on screen longest.
    /// </summary>
    private IEnumerator<float> SubtitlesMovieEnding4() {

        //subtitles for video: Ending 4 (Florp retreat)
        //"Fisherman Tree"

        yield return WaitForUnscaledSeconds(3.6f);
        
        if (areSubtitlesVisible) {
            subtitleText.SetText("And so, the new vilage was constructed, and ready for use.");
        }

        yield return WaitForUnscaledSeconds(5.7f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("With a little help from the old fishermen,");
        }

        yield return WaitForUnscaledSeconds(2.5f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("All the Formongers were brought safely to their new homes.");
        }

        yield return WaitForUnscaledSeconds(4.6f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("And, to top everything off, Tree was the mayor of the new village.");
        }

        yield return WaitForUnscaledSeconds(6f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Who says great power means great responsibility?");
        }

        yield return WaitForUnscaledSeconds(5.6f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("It just means great fun!");
        }

        yield return WaitForUnscaledSeconds(3.7f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("On a more serious note; the Florps did manage to take over Formagetus,");
        }

        yield return WaitForUnscaledSeconds(7.1f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("But could not continue their conquest, due to their irrational fear of water.");
        }

        yield return WaitForUnscaledSeconds(7.1f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Tree had done it.");
        }

        yield return WaitForUnscaledSeconds(1.7f);

        if (areSubtitlesVisible) {
            subtitleText.SetText("Formagetus was lost, but the Formongers were finally safe.");
        }
        // The last line shows at 47.6 s, and the script ends at 53.1 s with an unconditional
        // clear.
        yield return WaitForUnscaledSeconds(5.5f);
        subtitleText.DisableSubtitle();
    }
}
