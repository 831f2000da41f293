/*
 * Drives the running "Game" scene through Play to check achievements. One test unlocks Passcode
 * directly, sees it reported, and gets it back from the stats file after clearing it. The other
 * adds the three butterflies through the console and expects Flying Colours with its popup logged.
 */
using Xunit;

namespace Tests
{
    public class AchievementTests
    {
        [Fact]
        public void AnUnlockedAchievementIsReportedAndKept()
        {
            using var play = new Play("Game");
            play.Run(0.1f);
            // Checking that Passcode starts locked shows the later true comes from the unlock
            // below.
            Assert.False(StatsAndAchievements.AchievementUnlocked(InGameAchievementID.Passcode));

            AchievementsManager.UnlockLegacyAchievement(InGameAchievementID.Passcode);
            play.Run(0.1f);

            Assert.True(StatsAndAchievements.AchievementUnlocked(InGameAchievementID.Passcode));
            Assert.True(StatsAndAchievements.AnyAchievementsUnlocked(InGameAchievementID.Passcode));

            // It was saved: forgetting it and loading the stats file brings it back.
            StatsAndAchievements.GetAchievement(InGameAchievementID.Passcode).Achieved = false;
            // The flag was cleared just above, so only the stored stats can set it true again.
            StatsAndAchievements.LoadStatic();
            Assert.True(StatsAndAchievements.AchievementUnlocked(InGameAchievementID.Passcode));
        }

        [Fact]
        public void HavingTheThreeButterfliesUnlocksFlyingColoursAndShowsItsPopup()
        {
            using var play = new Play("Game");
            play.Run(2);
            foreach (var butterfly in new[] { "butterfly", "blue_butterfly", "red_butterfly" })
                play.Type("` wait:0.2 text:add_" + butterfly + " enter");
            play.Run(0.1f);

            Assert.True(StatsAndAchievements.AchievementUnlocked(InGameAchievementID.FlyingColours));
            // The popup title reaches the log with the "[ui]" prefix.
            Assert.Contains("[ui] Achievement Title: Achievement unlocked!", play.Log);
        }
    }
}
