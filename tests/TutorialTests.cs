/*
 * Drives the Game scene with the tutorial turned on, using scripted input, and checks the popup,
 * the logged UI lines and the player and inventory state. Accepting the tutorial moves through its
 * voiced instructions one at a time. Declining it leaves movement, the inventory and the upgrade
 * menu usable at once.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialTests
    {
        /// <summary>
        /// True while an object named "Basic Popup" exists, which tells the tests whether the Play
        /// Tutorial question is still on screen.
        /// </summary>
        static bool Asked => GameObject.Find("Basic Popup") != null;

        [Fact]
        public void ANewAccountsTutorialGoesOnAsThePlayerWalksSprintsAndTakesTheHat()
        {
            using var play = new Play("Game", tutorial: true);
            play.Run(0.5f);
            Assert.True(Asked);
            Assert.Contains("[ui] Popup Text: Play Tutorial?", play.Log);

            // Yes; the inventory stays shut until the tutorial comes to it
            play.Type("point:Yes click wait:1 tab");
            Assert.False(Asked);
            Assert.False(PlayerInventory.IsActiveAndVisible);
            Assert.Contains("[ui] Subtitles: Hello, and welcome to The Adventures of Tree.", play.Log);

            // each step waits for its voice-over to end, then for what it asks
            play.Type("wait:8 d:0.3 wait:1");
            Assert.Contains("[ui] Subtitles: The bars are the top of the screen show your health, hunger, and stamina.", play.Log);
            play.Type("wait:32");
            // After 32 seconds without sprinting, the pickup instruction has still not appeared,
            // so this step is waiting for a sprint; the shift+d below then lets it go on.
            Assert.DoesNotContain("[ui] Subtitles: Good. To pick stuff up, click 'E' when standing near the object.", play.Log);
            play.Type("shift+d:0.3 wait:10");
            Assert.Contains("[ui] Subtitles: Go ahead, and take the hat.", play.Log);
            // the cap, by the start, goes to the empty head slot
            play.Type("a:0.6 e wait:1");
            Assert.True(PlayerInventory.IsAnyEquiped(VelsaVel.EasyInventory.ItemType.Head));
            Assert.Contains("[ui] Subtitles: To see all the loot you've gathered, press 'Tab', this will open your inventory.", play.Log);
        }

        [Fact]
        public void DecliningTheTutorialLeavesThePlayerFree()
        {
            using var play = new Play("Game", tutorial: true);
            play.Run(0.5f);
            Assert.True(Asked);
            play.Type("escape");
            Assert.False(Asked);

            // Holding D for half a second must carry the player more than one unit right, proving
            // movement is not held back.
            float x = Player.Position.x;
            play.Type("d:0.5");
            Assert.True(Player.Position.x > x + 1);
            play.Type("tab");
            Assert.True(PlayerInventory.IsActiveAndVisible);
            play.Type("tab c");
            Assert.True(UpgradeMenu.IsActive);
            // No subtitle beginning with "Hello" was logged, so the tutorial's first line never
            // played.
            Assert.DoesNotContain(play.Log, l => l.StartsWith("[ui] Subtitles: Hello"));
        }
    }
}
