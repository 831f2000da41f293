using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BedTests
    {
        /// <summary>
        /// One white is used for all three colours of the save data.
        /// </summary>
        static readonly ColourSaveData White = new ColourSaveData(Color.white);

        [Fact]
        public void ZAtTheBedrollAtNightSleepsToMorningAndSaves()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // a game saved at night, by the bedroll
            new Sun.SaveData(true, false, 8 * 150f, 0.1f, White, White, White).Load(Object.FindObjectOfType<Sun>());
            // A little short of the bedroll: the first z here must not sleep, and d:0.6 then walks
            // onto it.
            GameInfo.player.transform.position = new Vector3(152, -0.1f, 0);
            play.Run(1);
            Assert.True(Sun.IsNightTime);
            string save = SData.CurrentAccountPath() + "Data.secure";
            // Deleted so that the File.Exists check at the end shows that the sleep wrote the
            // save.
            File.Delete(save);

            // not away from the bedroll
            play.Type("z");
            Assert.False(Sun.IsSleeping);
            play.Type("d:0.6 z");
            Assert.True(Sun.IsSleeping);
            // While asleep the player has no control.
            Assert.False(GameInfo.playerScript.allowed);
            play.Run(5);
            Assert.False(Sun.IsSleeping);
            Assert.False(Sun.IsNightTime);
            // Morning means the day cycle starts again near zero.
            Assert.InRange(Sun.DayCycleTime, 0f, 0.01f);
            Assert.True(File.Exists(save));
        }

        [Fact]
        public void AfterTheCrumpetWeedSleepBringsTheDreamWhoseWayOutLeadsBackToTheBedrollAndSaves()
        {
            using var play = new Play("Game");
            // past the first 3 seconds, in which the game takes the pointer for active and selects no option
            play.Run(3.5f);
            GameInfo.player.transform.position = new Vector3(152, -0.1f, 0);
            // eaten (as eating it does) 29 seconds ago: it works after 30
            DreamHandler.instance.ateCrumpetWeed = true;
            // 29 plus the 1.5 s run below is 30.5, past the 30 it needs.
            DreamHandler.instance.timeSinceCrumpetWeedEaten = 29;
            play.Run(1.5f);

            // the bedroll's Sleep option, which sleeps by day too
            play.Type("d:0.6 e wait:0.5 enter wait:7");
            Assert.True(GameInfo.dreaming);
            // The dream is at a height of 40, compared to one decimal place.
            Assert.Equal(40, Player.Position.y, 1);
            string save = SData.CurrentAccountPath() + "Data.secure";
            // Deleted so that its return at the end shows that leaving the dream saved.
            File.Delete(save);

            play.Type("d:3 wait:7");
            Assert.False(GameInfo.dreaming);
            Assert.InRange(Player.Position.x, 155, 157);
            Assert.InRange(Player.Position.y, -0.2f, 0);
            Assert.True(File.Exists(save));
            // The dream is spent once its way out is taken.
            Assert.False(DreamHandler.instance.canHaveCrumpetDream);
        }
    }
}
