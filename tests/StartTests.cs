/*
 * This test runs the game from boot with no scene named. It checks the splash leading to the menu,
 * Enter's Play starting the intro movie, and the movie handing over to the Game scene. It then
 * checks that the player moves, and that Tab and Escape open and close the inventory and the pause
 * menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void FromTheSplashThroughPlayToTheGameWhereThePlayerMovesAndOpensTheInventoryAndPause()
        {
            using var play = new Play();
            play.Run(1);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);

            // Enter presses Play, which the menu selects first; a new account starts with the intro
            play.Type("enter");
            play.Run(2);
            Assert.Equal("IntroMovie", SceneManager.GetActiveScene().name);
            // The movie's length plus two seconds covers its playback and the scene change.
            play.Run(Start.Assets.VideoLength + 2);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Contains("[ui] Subtitle Text: Once there lived a peaceful species called, Formongers.", play.Log);

            float x = Player.Position.x;
            play.Type("d:1");
            // One second of holding D must carry the player more than three units right.
            Assert.True(Player.Position.x > x + 3);

            play.Type("tab");
            Assert.True(PlayerInventory.IsActiveAndVisible);
            play.Type("tab");
            Assert.False(PlayerInventory.IsActiveAndVisible);

            play.Type("escape");
            Assert.True(PauseMenu.IsActive);
            Assert.Contains("[ui] Pause Title: Paused", play.Log);
            // Pausing sets timeScale to 0, and unpausing restores it to 1.
            Assert.Equal(0, Time.timeScale);
            play.Type("escape");
            Assert.False(PauseMenu.IsActive);
            Assert.Equal(1, Time.timeScale);
        }
    }
}
