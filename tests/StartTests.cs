using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void BootLoadsTheSplashScene()
        {
            using var play = new Play();
            play.Run(0.1f);
            Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        }
    }
}
