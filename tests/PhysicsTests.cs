using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class PhysicsTests
    {
        [Fact]
        public void ThePlayerWalkingThroughATriggerShowsTheTrainOnlyWhileInside()
        {
            using var play = new Play("Game");
            GameObject train = null;
            // placed as a scene object is: Awake comes once every field is set
            Engine.Deferred(() =>
            {
                train = new GameObject("Train");
                var zone = new GameObject("Zone");
                zone.transform.position = new Vector3(3, 0, 0);
                zone.AddComponent<BoxCollider2D>().isTrigger = true;
                zone.AddComponent<WhileInTriggerEnable>().Train = train;
            });
            play.Run(0.5f);
            Assert.False(train.activeSelf);
            play.Type("d:0.5");
            Assert.InRange(Player.Position.x, 2.5f, 3.5f);
            Assert.True(train.activeSelf);
            play.Type("d:1");
            Assert.False(train.activeSelf);
        }
    }
}
