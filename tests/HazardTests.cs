using UnityEngine;
using VelsaVel.EasyInventory;
using Xunit;

namespace Tests
{
    public class HazardTests
    {
        static void PutPlayerAt(float x) => Player.GameObject.transform.position = new Vector3(x, -0.1f, 0);

        [Fact]
        public void TheWaterSlowsThePlayerWalkingThroughIt()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            PutPlayerAt(55);
            play.Run(0.5f);
            float x = Player.Position.x;
            play.Type("d:0.5");
            // The distance walked on dry ground in half a second is the baseline.
            float dry = Player.Position.x - x;

            PutPlayerAt(61);
            play.Run(0.5f);
            Assert.True(GameInfo.playerScript.semiInWater);
            x = Player.Position.x;
            play.Type("d:0.5");
            // In the water it must be at least 0.3 and at most 80% of the dry distance.
            Assert.InRange(Player.Position.x - x, 0.3f, dry * 0.8f);

            // a creature that falls into the water floats down, and falls as before once out, the player still in it
            var boar = GameObject.Find("Boar").GetComponent<Rigidbody2D>();
            boar.transform.position = new Vector3(Player.Position.x + 1, 1, 0);
            play.Run(0.5f);
            // 0.25 in the water and 1 out of it, while the player stays in, so the scale follows
            // the boar's own place.
            Assert.Equal(0.25f, boar.gravityScale);
            boar.transform.position = new Vector3(55, 1, 0);
            play.Run(0.5f);
            Assert.True(GameInfo.playerScript.semiInWater);
            Assert.Equal(1f, boar.gravityScale);
        }

        [Fact]
        public void TheColdHurtsAfterFifteenSecondsInTheZoneAndLaterWithAWarmHat()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            PutPlayerAt(71);
            // No harm after fifteen seconds; by seventeen one hit has taken 7, so 100 becomes 93.
            play.Run(15);
            Assert.Equal(100, Player.Health);
            play.Run(2);
            Assert.Equal(93, Player.Health);

            // out of the zone the cold wears off; back in with the winter hat on, it hurts twenty seconds later
            PutPlayerAt(67);
            // Seven seconds out of the zone let the cold wear off before the player goes back in.
            play.Run(7);
            PlayerInventory.Add((int)ItemNameID.WinterHat, 1);
            PutPlayerAt(71);
            // With the hat there is still no hit after seventeen seconds, and one by thirty-seven:
            // 93 − 7 = 86.
            play.Run(17);
            Assert.Equal(93, Player.Health);
            play.Run(20);
            Assert.Equal(86, Player.Health);
        }
    }
}
