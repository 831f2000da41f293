/*
 * Checks the demo time limit. playTime is set half a second short of demoLimit minutes, so one
 * second of running crosses the limit, which opens the popup and sets timeScale to zero. Escape
 * must not open the pause menu over it. After the Menu scene loads, Enter brings the popup back,
 * which shows the limit was kept.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class DemoTests
    {
        [Fact]
        public void TheDemoLimitStopsTheGameAndIsKeptInTheSaveForTheMenu()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            DemoHelper.instance.playTime = DemoHelper.demoLimit * 60 - 0.5f;
            play.Run(1);
            Assert.True(DemoHelper.popupOpen);
            Assert.Equal(0, Time.timeScale);
            play.Type("escape");
            Assert.False(PauseMenu.IsActive);

            SceneManager.LoadScene("Menu");
            play.Run(1);
            Assert.False(DemoHelper.popupOpen);
            play.Type("enter");
            play.Run(2);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.True(DemoHelper.popupOpen);
        }
    }
}
