/*
 * Checks the book and the sepia key across game boots, and F12 screenshots. Start.Game.Boot reuses
 * the same data folder (play.Data), so a later boot reads what an earlier run saved. The book test
 * saves, reboots, then clicks named interface objects to play or refuse movies and page through
 * achievements. It reads the "[ui]" lines in play.Log. The last test reboots twice to show an
 * achievement and the sepia flag outlast more than one load.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BookTests
    {
        [Fact]
        public void TheBookPlaysAnUnlockedMovieRefusesALockedOneAndPagesToTheLastAchievement()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // Saving before the reboot is what gives the account a save.
            GameData.instance.Save();
            // the next run: an account with a save has the intro unlocked in the book
            Start.Game.Boot(play.Data, "Game");
            play.Run(1);
            // Loading that save must not fail while deserialising.
            Assert.DoesNotContain(play.Log, l => l.Contains("SerializationException"));

            play.Type("point:Open_Book click");
            Assert.Contains("[ui] Current Movie: Intro", play.Log);
            play.Type("point:Intro click");
            Assert.True(VideoManager.isPlaying);
            Assert.Equal("0-intro", VideoManager.ActiveVideoClipName);
            // Running one second past the clip's length lets the movie end and the player hide.
            play.Run(Start.Assets.VideoLength + 1);
            Assert.False(VideoManager.isVisible);
            // its sound faded out at the end, and is back for the next movie
            Assert.True(((AudioSource)Start.Wiring.Get(Object.FindObjectOfType<VideoManager>(), "audioSource")).volume > 0);

            play.Type("point:Movie_Right click");
            Assert.Contains("[ui] Current Movie: Fighter Tree", play.Log);
            play.Type("point:Fighter_Tree click");
            // Fighter Tree is still locked, so clicking it starts no video.
            Assert.False(VideoManager.isPlaying);

            play.Type("point:Page_Right click");
            Assert.Contains("[ui] Achievement 1 Name: Chef's Helper", play.Log);
            // A hundred clicks are far more than the list needs, so it is scrolled to its end.
            play.Type("point:Achievements_Down " + string.Concat(Enumerable.Repeat("click ", 100)));
            Assert.Contains("[ui] Achievement 5 Name: Apple Collector", play.Log);
        }

        [Fact]
        public void F12WritesTheNextScreenshotUnderTheDataFolder()
        {
            using var play = new Play("Game");
            play.Run(0.5f);
            play.Type("f12 wait:1 f12");
            // The second press, a second after the first, writes "Screenshot 2.png" under
            // Data/Screenshots in the data folder.
            Assert.True(File.Exists(Path.Combine(play.Data, "Data", "Screenshots", "Screenshot 2.png")));
        }

        [Fact]
        public void AnAchievementUnlockedInOneRunIsStillUnlockedTwoRunsLater()
        {
            using var play = new Play("Game");
            play.Type("o");     // the sepia key: discovering it unlocks Old Timer
            Assert.True(StatsAndAchievements.AchievementUnlocked(InGameAchievementID.OldTimer));
            Assert.True(StatsAndAchievements.sepiaOn);

            // Two boots, each run for half a second, so the unlock and sepia state must survive
            // being loaded twice.
            for (int run = 0; run < 2; run++)
            {
                Start.Game.Boot(play.Data, "Game");
                play.Run(0.5f);
            }
            Assert.True(StatsAndAchievements.AchievementUnlocked(InGameAchievementID.OldTimer));
            Assert.True(StatsAndAchievements.sepiaOn);
        }
    }
}
