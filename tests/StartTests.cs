using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void TheSplashLeadsToTheMenu()
        {
            using var play = new Play();
            Assert.Equal("Splash", SceneManager.GetActiveScene().name);
            play.Run(0.1f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }
    }
}
