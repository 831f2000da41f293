using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class BookTests
    {
        static void Click(string button) => UI.Click(Object.FindObjectsOfType<Button>(true).First(b => b.name == button));

        [Fact]
        public void TheBookPlaysAnUnlockedMovieRefusesALockedOneAndPagesToTheLastAchievement()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            GameData.instance.Save();
            // the next run: an account with a save has the intro unlocked in the book
            Start.Game.Boot(play.Data, "Game");
            play.Run(1);
            Assert.DoesNotContain(play.Log, l => l.Contains("SerializationException"));

            Click("Open Book");
            Assert.Contains("[ui] Current Movie: Intro", play.Log);
            Click("Intro");
            Assert.True(VideoManager.isPlaying);
            Assert.Equal("0-intro", VideoManager.ActiveVideoClipName);
            play.Run(Start.Assets.VideoLength + 1);
            Assert.False(VideoManager.isVisible);

            Click("Movie Right");
            Assert.Contains("[ui] Current Movie: Fighter Tree", play.Log);
            Click("Fighter Tree");
            Assert.False(VideoManager.isPlaying);

            Click("Page Right");
            Assert.Contains("[ui] Achievement 1 Name: Chef's Helper", play.Log);
            for (int i = 0; i < 100; i++) Click("Achievements Down");
            Assert.Equal("Apple Collector", Object.FindObjectsOfType<Text>().First(t => t.name == "Achievement 5 Name").text);
        }

        [Fact]
        public void F12WritesTheNextScreenshotUnderTheDataFolder()
        {
            using var play = new Play("Game");
            play.Run(0.5f);
            play.Type("f12 wait:1 f12");
            Assert.True(File.Exists(Path.Combine(play.Data, "Data", "Screenshots", "Screenshot 2.png")));
        }

        [Fact]
        public void AnAchievementUnlockedInOneRunIsStillUnlockedTwoRunsLater()
        {
            using var play = new Play("Game");
            play.Type("o");     // the sepia key: discovering it unlocks Old Timer
            Assert.True(StatsAndAchievements.AchievementUnlocked(InGameAchievementID.OldTimer));

            for (int run = 0; run < 2; run++)
            {
                Start.Game.Boot(play.Data, "Game");
                play.Run(0.5f);
            }
            Assert.True(StatsAndAchievements.AchievementUnlocked(InGameAchievementID.OldTimer));
        }
    }
}
