/*
 * Checks which music and ambience clips AudioHandler plays as the player is moved between zones,
 * into the house and the mines, and through night and morning, and how the settings slider changes
 * volume. Music and Ambience read the clip names of the two tracks and are null when no clip is
 * set. MoveTo moves the player directly and then runs 0.3 seconds so the zones can react.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class MusicTests
    {
        static string Music => AudioHandler.instance.musicTrack.clip?.name;
        static string Ambience => AudioHandler.instance.ambTrack1.clip?.name;

        static void MoveTo(Play play, float x)
        {
            GameInfo.player.transform.position = new Vector3(x, -0.1f, 0);
            play.Run(0.3f);
        }

        [Fact]
        public void EachZoneOnTheWayHasItsOwnMusicAndAmbience()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // Comparing tuples keeps music and ambience in one assert, so a mismatch shows both
            // names.
            Assert.Equal(("home-music", "home-ambient"), (Music, Ambience));
            MoveTo(play, 55);
            Assert.Equal(("mountain-village-music", "mountain-village-ambient"), (Music, Ambience));
            // Going back to x 45 checks that a zone's clips are restored on leaving, not only set
            // on entry.
            MoveTo(play, 45);
            Assert.Equal(("home-music", "home-ambient"), (Music, Ambience));
            // the hazards' water has its own
            MoveTo(play, 63);
            Assert.Equal(("under-water-music", "under-water-ambient"), (Music, Ambience));
        }

        [Fact]
        public void TheHouseAndTheMinesHaveTheirOwnMusicWhichASavedGameBringsBack()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            MoveTo(play, 105.5f);
            play.Type("f wait:1.5");
            Assert.Equal(("house-music", "house-ambient"), (Music, Ambience));
            GameData.instance.Save();
            // Clearing every track with nulls before Load means the house clips asserted next can
            // only come from the saved game.
            AudioHandler.instance.ChangeAudio(null, null, null, null, null);
            GameData.instance.Load();
            Assert.Equal(("house-music", "house-ambient"), (Music, Ambience));

            play.Type("f wait:1.5");
            Assert.Equal("mountain-village-music", Music);
            // down the mine shaft at x 118
            play.Type("d:2.5 wait:0.5");
            Assert.True(SceneManager.IsLoaded("Mountain Mines"));
            Assert.Equal(("mountain-mines-music", "mountain-mines-ambient"), (Music, Ambience));
        }

        [Fact]
        public void AZoneEnteredAtNightKeepsTheNightMusicAndTheMorningBringsItsOwn()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            var sun = Object.FindObjectOfType<Sun>();
            var white = new ColourSaveData(Color.white);
            // A save at the start of the seventh hour, at 150 seconds an hour. Thirty seconds
            // later night has fallen, before the village zone is entered.
            new Sun.SaveData(true, false, 7 * 150f, 1.2f, white, white, white).Load(sun);
            play.Run(30);
            MoveTo(play, 55);
            Assert.Equal(("night-music", "night-ambient"), (Music, Ambience));
            // Five seconds before the eleventh hour ends. Forty seconds lets the clock turn over
            // and morning return, after which the village's own clips play again.
            new Sun.SaveData(true, false, 11 * 150f - 5, 0.1f, white, white, white).Load(sun);
            play.Run(40);
            Assert.Equal(("mountain-village-music", "mountain-village-ambient"), (Music, Ambience));
        }

        [Fact]
        public void TheSettingsMusicSliderMovesTheMusicTrackAlone()
        {
            using var play = new Play("Game");
            play.Run(4);
            var audio = AudioHandler.instance;
            // each track heard at its clip's volume times the settings' (0.8 by default)
            Assert.Equal(0.7f * 0.8f, audio.musicTrack.volume, 3);
            Assert.Equal(0.6f * 0.8f, audio.ambTrack1.volume, 3);
            // Escape, down and enter reach the settings. Right then left twice moves the music
            // slider from 0.8 to 1.0, then back to 0.8, then to 0.6, a step of 0.2 per press.
            play.Type("escape down enter wait:0.5 enter right left left wait:0.2");
            Assert.Equal(0.7f * 0.6f, audio.musicTrack.volume, 3);
            // Ambience stays at 0.6 × 0.8, so the slider moves the music track alone.
            Assert.Equal(0.6f * 0.8f, audio.ambTrack1.volume, 3);
        }
    }
}
