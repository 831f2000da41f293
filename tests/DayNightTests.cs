using UnityEngine;
using Xunit;

namespace Tests
{
    public class DayNightTests
    {
        static readonly ColourSaveData White = new ColourSaveData(Color.white);

        [Fact]
        public void NightFallsInTheSeventhHourWithItsMusicAndDayComesBackWhenTheClockTurnsOver()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            var sun = Object.FindObjectOfType<Sun>();
            var audio = AudioHandler.instance;

            // a game saved as the seventh hour begins (150 seconds an hour): the light fades, and night falls with its music
            new Sun.SaveData(true, false, 7 * 150f, 1.2f, White, White, White).Load(sun);
            play.Run(10);
            Assert.False(Sun.IsNightTime);
            play.Run(20);
            Assert.True(Sun.IsNightTime);
            Assert.InRange(sun.thislight.intensity, 0.1f, 0.65f);
            Assert.True(Sun.DaySkyColour.r < 0.5f);
            Assert.InRange(Sun.DayCycleTime, 0.5f, 1f);
            // The clips are compared by reference.
            Assert.Same(audio.nightMusic, audio.musicTrack.clip);

            // a night saved just before the eleventh hour ends: the clock turns over to 0 and the morning light comes back
            new Sun.SaveData(true, false, 11 * 150f - 5, 0.1f, White, White, White).Load(sun);
            play.Run(10);
            Assert.True(Sun.IsNightTime);
            Assert.InRange(Sun.DayCycleTime, 0f, 0.1f);
            play.Run(30);
            Assert.False(Sun.IsNightTime);
            Assert.InRange(sun.thislight.intensity, 0.65f, 1f);
            Assert.NotSame(audio.nightMusic, audio.musicTrack.clip);
        }
    }
}
