using UnityEngine;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        [Fact]
        public void AVolumeSetInTheSettingsComesBackInTheNextRun()
        {
            using var play = new Play("Game");
            play.Run(4);
            // pause, Settings, Audio, right to the music's slider, two steps to the left
            play.Type("escape down enter wait:0.5 enter right left left");
            // Two steps left land the music volume on 0.6.
            Assert.Equal(0.6f, Settings.musicVolume, 3);
            play.Type("escape escape");
            Assert.False(SettingsMenu.IsActive);
            Assert.True(PauseMenu.IsActive);

            // a new run starts from the field's value, then loads the saved settings
            Settings.musicVolume = 1;
            Start.Game.Boot(play.Data, "Game");
            // The value reads back 0.6 straight after Boot, so the saved settings are loaded then.
            Assert.Equal(0.6f, Settings.musicVolume, 3);
        }

        [Fact]
        public void AttackReboundToKInTheControlsActsOnKAndNoLongerOnJ()
        {
            using var play = new Play("Game");
            play.Run(4);
            var boar = GameObject.Find("Boar").GetComponent<BoarHealth>();
            // take the sword; pause, Settings, Controls, Rebind Attack, K
            play.Type("a:0.3 e:0.3 escape down enter wait:0.5 down down down enter right enter");
            Assert.Contains("[ui] Waiting For Input: Press a key for Attack", play.Log);
            play.Type("k escape escape");
            Assert.False(PauseMenu.IsActive);

            play.Type("a:0.1 j wait:0.5");
            // J no longer attacks, so the boar keeps its 50.
            Assert.Equal(50, boar.currentHealth);
            play.Type("k wait:0.5");
            // K now attacks, and one blow takes 10.
            Assert.Equal(40, boar.currentHealth);

            // the bindings last as long as the game runs: back to J for the next test
            play.Type("escape down enter wait:0.5 down down down enter right enter j escape escape");
        }
    }
}
