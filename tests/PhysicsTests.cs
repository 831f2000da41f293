/*
 * Checks physical behaviour in the game scene: a trigger zone toggling an object, the player
 * sliding off a round collider, walking past the scene's characters, dropped items settling,
 * riding the airship's deck, and an item pushed out of the ground. Most tests place objects or the
 * player directly, run time forward, then assert positions within small tolerances.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using VelsaVel.EasyInventory;
using Xunit;

namespace Tests
{
    public class PhysicsTests
    {
        [Fact]
        public void ThePlayerWalkingThroughATriggerShowsTheTrainOnlyWhileInside()
        {
            using var play = new Play("Game");
            // Declared outside the callback so the deferred block can assign it and the asserts
            // can read it.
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
            // The train starts inactive while the player is outside the zone.
            Assert.False(train.activeSelf);
            play.Type("d:0.5");
            // A default BoxCollider2D is one unit square, so the zone centred at x 3 spans 2.5 to
            // 3.5, and the player must be inside it here.
            Assert.InRange(Player.Position.x, 2.5f, 3.5f);
            Assert.True(train.activeSelf);
            // Another second right carries the player out of the zone, and the train turns off
            // again.
            play.Type("d:1");
            Assert.False(train.activeSelf);
        }

        [Fact]
        public void ThePlayerLandingOnTheShoulderOfARoundBodySlidesOffItAndWalksOn()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // a round body on the ground, as a creature's is; the player falls onto its east shoulder
            var round = new GameObject("Round").AddComponent<CircleCollider2D>();
            // A default CircleCollider2D has radius 0.5, so its top sits at y -0.1, the ground
            // height used elsewhere. x 5.8 drops the player east of the centre.
            round.transform.position = new Vector3(5, -0.6f, 0);
            GameInfo.player.transform.position = new Vector3(5.8f, 2, 0);
            play.Run(1);
            // The player ends on the ground just east of the circle rather than resting on top of
            // it.
            Assert.InRange(Player.Position.x, 5.9f, 6.2f);
            Assert.InRange(Player.Position.y, -0.15f, -0.05f);
            // from the ground it jumps over it
            play.Type("space+a:0.3 a:0.3");
            // Passing x 4 means the player cleared the circle, whose west edge is at 4.5.
            Assert.True(Player.Position.x < 4);
        }

        [Fact]
        public void ThePlayerWalksThroughThePeopleToTheWheelManAndPastTheDog()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // Walking right for 7.3 seconds reaches about x 40, where the wheel man is expected to
            // be at the player.
            play.Type("d:7.3");
            Assert.InRange(Player.Position.x, 39, 41);
            Assert.True(WheelMan.instance.AtPlayer);
            // Ten seconds left must carry the player past the start to below -10. It fails if the
            // people or the dog block the way.
            play.Type("a:10");
            Assert.True(Player.Position.x < -10);
        }

        [Fact]
        public void AnItemDroppedFromTheBackpackComesToRestOnTheGround()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            PlayerInventory.Add((int)ItemNameID.Pumpkin, 1);
            play.Type("tab");
            // OnPointerEnter with null marks the pumpkin's slot as hovered, in place of pointing
            // at it, before g drops it.
            Object.FindObjectsOfType<Slot>().First(slot => slot.Item != null && slot.Item.ID == (int)ItemNameID.Pumpkin).OnPointerEnter(null);
            play.Type("g");
            // Single also checks that exactly one pumpkin lies in the world.
            var pumpkin = Object.FindObjectsOfType<GiveItemNew>().Single(item => item.itemId == (int)ItemNameID.Pumpkin);

            play.Run(2);
            // Two seconds to settle. An unchanged position after one more second shows it is at
            // rest, and it must lie within five units of the player.
            var resting = pumpkin.transform.position;
            play.Run(1);
            Assert.Equal(resting, pumpkin.transform.position);
            Assert.InRange(resting.x, Player.Position.x - 5, Player.Position.x + 5);
        }

        [Fact]
        public void ThePlayerOnTheFlyingAirshipsDeckRidesWithIt()
        {
            using var play = new Play("Game");
            play.Run(1);
            var ship = Airship.instance.transform;
            var player = GameInfo.player.transform;
            // aboard as McLean's word puts the player: the deck on, the player at his place in it
            Airship.instance.airshipColliders.SetActive(true);
            player.position = ship.position + new Vector3(0.14f, 2.72f, 0);
            play.Run(0.5f);
            // The player's offset from the ship after settling is the reference the ride is
            // compared against.
            var aboard = player.position - ship.position;

            // up and to the right, as its own code flies it
            Airship.instance.toBuildingSitePoints = new List<Vector2> { new Vector2(40, 2), new Vector2(50, 2), new Vector2(60, 2) };
            Airship.instance.GoBuildingSite();
            play.Run(0.6f);
            Assert.InRange(ship.position.x, 32, 40);
            var now = player.position - ship.position;
            // The player's offset from the ship may drift by no more than 0.05 on either axis.
            Assert.InRange(now.x, aboard.x - 0.05f, aboard.x + 0.05f);
            Assert.InRange(now.y, aboard.y - 0.05f, aboard.y + 0.05f);
        }

        [Fact]
        public void AnItemDroppedHalfInsideTheGroundIsPushedUpToRestOnIt()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // Top of the ground collider's bounds. The knife is dropped with its position at that
            // height, so part of it starts inside the ground.
            var top = GameObject.Find("Ground").GetComponent<Collider2D>().bounds.max.y;
            var knife = (GameObject)ExtraFunctions.DropItem(new Vector2(5, top), (int)ItemNameID.Knife);
            knife.GetComponent<Rigidbody2D>().velocity = Vector2.zero;   // not tossed up out of it
            play.Run(2);
            // After two seconds the bottom of its collider must sit within 0.02 of the ground top,
            // neither sunk nor floating.
            Assert.InRange(knife.GetComponent<Collider2D>().bounds.min.y, top - 0.02f, top + 0.02f);
        }
    }
}
