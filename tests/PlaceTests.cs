/*
 * These tests move the player between the overworld and the Mountain Mines through the Play
 * harness, which types key scripts and advances game time. AtTheMinesDoor places the player by the
 * mines door and enters, then checks that the mines scene is loaded and the player is at its
 * depth. The tests check that pickups taken or dropped in the mines persist across an engine reset
 * and a reboot over the same data folder. They also check that the house door and the shaft change
 * the player's height, and that the map refuses Mountain Village until a console command unlocks
 * it.
 */
using System.Linq;
using UnityEngine;
using UnityStandIn;
using VelsaVel.EasyInventory;
using Xunit;

namespace Tests
{
    public class PlaceTests
    {
        /// <summary>
        /// Every GiveItemNew pickup in the loaded scenes whose itemId equals the enum value cast to
        /// int, used to count items lying on the ground.
        /// </summary>
        static GiveItemNew[] Lying(ItemNameID item) => Object.FindObjectsOfType<GiveItemNew>().Where(give => give.itemId == (int)item).ToArray();

        /// <summary>The game started straight into its scene, the player put beside the mines door (x 100, past the hazards).</summary>
        static void AtTheMinesDoor(Play play)
        {
            play.Run(1.5f);
            GameInfo.player.transform.position = new Vector3(99.5f, -0.1f, 0);
            // F uses the door, and the waits let the transition finish before the asserts.
            play.Type("wait:0.3 f wait:1.5");
            Assert.True(SceneManager.IsLoaded("Mountain Mines"));
            // Overworld ground is at y -0.1 and the mines floor is near y -40, so the y range
            // shows which level the player is on.
            Assert.InRange(Player.Position.y, -41, -39);
        }

        [Fact]
        public void WhatIsDroppedOrTakenInTheMinesStaysSoWhenTheGameIsRunAgain()
        {
            using var play = new Play("Game");
            AtTheMinesDoor(play);
            // Walks right for 0.8 seconds and presses E, taking the one iron clump there.
            play.Type("d:0.8 e wait:0.3");
            Assert.Equal(1, PlayerInventory.ContainsCount((int)ItemNameID.IronClump));
            PlayerInventory.Add((int)ItemNameID.Pumpkin, 1);
            play.Type("tab");
            // Hovering the pumpkin's slot makes it the slot that G acts on.
            Object.FindObjectsOfType<Slot>().First(slot => slot.Item != null && slot.Item.ID == (int)ItemNameID.Pumpkin).OnPointerEnter(null);
            play.Type("g tab wait:1 a:0.8 f wait:1.5");
            Assert.False(SceneManager.IsLoaded("Mountain Mines"));
            Assert.InRange(Player.Position.y, -1, 1);
            // A pumpkin dropped in the mines is not found among the overworld's pickups after
            // leaving.
            Assert.Empty(Lying(ItemNameID.Pumpkin));

            // quit, and run the game again over the same data
            Engine.Reset();
            // A reset followed by a boot over play.Data runs the game again against the same saved
            // files.
            Start.Game.Boot(play.Data, "Game");
            AtTheMinesDoor(play);
            Assert.Single(Lying(ItemNameID.Pumpkin));
            // The taken clump is not respawned, and the dropped pumpkin is still lying there.
            Assert.Empty(Lying(ItemNameID.IronClump));
            Assert.DoesNotContain(play.Log, line => line.Contains("Exception"));
        }

        [Fact]
        public void TheHouseDoorLeadsInAndOutAndTheMineShaftDropsThePlayerIntoTheMines()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            GameInfo.player.transform.position = new Vector3(105.5f, -0.1f, 0);
            play.Type("wait:0.3 f wait:1.5");
            // The door at x 105.5 leads to the house interior near y -20.1, and a second F brings
            // the player back to y -0.1.
            Assert.Equal(-20.1f, Player.Position.y, 0.2f);
            play.Type("f wait:1.5");
            Assert.Equal(-0.1f, Player.Position.y, 0.2f);
            // Walking right into the shaft drops the player to the mines floor, landing between x
            // 100 and 110.
            play.Type("d:2.5 wait:0.5");
            Assert.True(SceneManager.IsLoaded("Mountain Mines"));
            Assert.InRange(Player.Position.x, 100, 110);
            Assert.InRange(Player.Position.y, -41, -39);
        }

        [Fact]
        public void TheMapRefusesALockedPlaceAndTravelsToItOnceUnlocked()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // M opens the map only when a Map item is held, so one is added first.
            PlayerInventory.Add((int)ItemNameID.Map, 1);
            // Home is unlocked, the player standing at its checkpoint; Mountain Village, to its right, is not
            play.Type("wait:0.3 m right enter wait:0.5");
            Assert.True(WorldMap.IsActive);
            Assert.DoesNotContain(play.Log, line => line.Contains("Travel to:"));
            // Escape closes the map, and the backtick console runs unlockmap. The second Enter
            // confirms the travel prompt.
            play.Type("escape ` wait:0.2 text:unlockmap enter m right enter enter wait:1");
            Assert.Contains("[ui] Fast Travel Prompt Text: Travel to:\nMountain Village?", play.Log);
            Assert.Equal(100, Player.Position.x, 0.5f);
            // at the player's own size, standing on the ground
            Assert.Equal(-0.1f, Player.Position.y, 0.1f);
        }
    }
}
