using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class PauseMenuTests
    {
        [Fact]
        public void ResumeClosesThePauseMenuAndMainMenuAsksFirstEscapeClosingTheQuestionAloneAndYesLoadingTheMenu()
        {
            // The game runs four seconds before Escape is pressed, so the pause menu opens on a
            // running game.
            using var play = new Play("Game");
            play.Run(4);

            // the pause menu opens on Resume: Enter presses it
            play.Type("escape enter");
            Assert.False(PauseMenu.IsActive);
            Assert.Equal(1, Time.timeScale);

            // Main Menu asks first, on No; Escape closes the question alone
            play.Type("escape down down enter");
            Assert.True(PauseMenu.Instance.IsToMenuPromptVisible);
            play.Type("escape");
            Assert.False(PauseMenu.Instance.IsToMenuPromptVisible);
            Assert.True(PauseMenu.IsActive);

            // Enter asks again, Left moves to Yes and Enter agrees.
            play.Type("enter left enter");
            // Three seconds are given for the menu scene to load before its name is read.
            play.Run(3);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            // Leaving through the menu must leave time running, not stopped at the pause menu's
            // timeScale.
            Assert.Equal(1, Time.timeScale);

            // and Play goes on from there, the loading screen kept from the game loading it
            play.Type("enter");
            // The wait covers the whole start video and four seconds more, so the game scene has
            // loaded.
            play.Run(Start.Assets.VideoLength + 4);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.DoesNotContain(play.Log, l => l.Contains("Coroutine couldn't be started"));
            // the menu's accounts keep which account played, once the menu is left
            Assert.True(System.IO.File.Exists(SData.rootDataPath + "accounts.secure"));
        }
    }
}
