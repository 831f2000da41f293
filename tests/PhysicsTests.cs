using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class PhysicsTests
    {
        [Fact]
        public void PlayerPassingThroughTheTriggerShowsTheTrainWhileInside()
        {
            using var play = new Play("Game");
            GameObject train = null;
            Rigidbody2D body = null;
            // built as a scene is: Awake comes once every field is set
            Engine.Deferred(() =>
            {
                train = new GameObject("Train");
                var player = new GameObject("Player") { tag = "Player" };
                player.AddComponent<BoxCollider2D>();
                body = player.AddComponent<Rigidbody2D>();
                body.gravityScale = 0;
                player.transform.position = new Vector3(-3, 0, 0);
                var zone = new GameObject("Zone");
                zone.AddComponent<BoxCollider2D>().isTrigger = true;
                zone.AddComponent<WhileInTriggerEnable>().Train = train;
            });
            // Awake hid the train; the player walks right, into the zone and out again
            Assert.False(train.activeSelf);
            body.velocity = new Vector2(4, 0);
            play.Run(0.75f);
            Assert.True(train.activeSelf);
            play.Run(0.75f);
            Assert.False(train.activeSelf);
        }
    }
}
