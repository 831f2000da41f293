using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        static void Click(string name) => UnityStandIn.UI.Click(GameObject.Find(name).GetComponent<Button>());

        [Fact]
        public void AVolumeSetInTheSettingsComesBackInTheNextRun()
        {
            using var play = new Play("Game");
            play.Run(4);
            play.Type("escape");
            Click("Settings");
            play.Run(0.6f);
            Assert.True(SettingsMenu.IsActive);
            play.Type("enter");
            var music = GameObject.Find("Music Volume").GetComponent<Slider>();
            Assert.Equal(0.8f, music.value, 3);
            EventSystem.current.SetSelectedGameObject(music.gameObject);
            play.Type("left left");
            Assert.Equal(0.6f, Settings.musicVolume, 3);
            play.Type("escape escape");
            Assert.False(SettingsMenu.IsActive);
            Assert.True(PauseMenu.IsActive);

            // a new run starts from the field's value, then loads the saved settings
            Settings.musicVolume = 1;
            Start.Game.Boot(play.Data, "Game");
            Assert.Equal(0.6f, Settings.musicVolume, 3);
        }

        [Fact]
        public void AttackReboundToKInTheControlsActsOnKAndNoLongerOnJ()
        {
            using var play = new Play("Game");
            play.Run(4);
            var boar = GameObject.Find("Boar").GetComponent<BoarHealth>();
            play.Type("a:0.3 e:0.3 escape");
            Click("Settings");
            Click("Controls");
            Click("Rebind Attack");
            Assert.Contains("[ui] Waiting For Input: Press a key for Attack", play.Log);
            play.Type("k escape escape");
            Assert.False(PauseMenu.IsActive);

            play.Type("a:0.1 j wait:0.5");
            Assert.Equal(50, boar.currentHealth);
            play.Type("k wait:0.5");
            Assert.Equal(40, boar.currentHealth);

            // the bindings live as long as the game runs: back to J for the next test
            play.Type("escape");
            Click("Settings");
            Click("Controls");
            Click("Rebind Attack");
            play.Type("j");
        }
    }
}
