/*
 * Tests of picking up items in the Game scene spawn a prefab at the player or use a bush near
 * them, press E through a Type script, and read PlayerInventory counts to see whether the item
 * moved into the backpack. Filling every slot first checks that a full backpack refuses the pickup
 * and leaves the item active in the world.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class InventoryTests
    {
        [Fact]
        public void HoldingInteractAtADroppedItemPutsItInTheBackpack()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            var steak = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/Items/Raw Steak"), Player.Position, Quaternion.identity);
            play.Run(0.2f);
            Assert.Equal(0, PlayerInventory.ContainsCount(93));

            play.Type("e:0.3");
            Assert.Equal(1, PlayerInventory.ContainsCount(93));
            // Either outcome counts as picked up: the object destroyed, which Unity's overloaded
            // == reports as null, or only deactivated.
            Assert.True(steak == null || !steak.activeInHierarchy);
        }
    
        [Fact]
        public void AFullBackpackLeavesTheItemLying()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // twelve backpack slots, each taken by a full stack of another item
            foreach (var id in new[] { 1, 3, 4, 5, 6, 7, 8, 15, 24, 25, 26, 27 }) PlayerInventory.Add(id, 32);
            var steak = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/Items/Raw Steak"), Player.Position, Quaternion.identity);
            play.Run(0.2f);

            // Zero capacity confirms before the key press that no slot could take the steak, so
            // the later count of 0 comes from the full backpack.
            Assert.Equal(0, PlayerInventory.CapacityFor(93));
            play.Type("e:0.3");
            Assert.Equal(0, PlayerInventory.ContainsCount(93));
            Assert.True(steak.activeInHierarchy);
        }

        /// <summary>How many of the item the player has, held or lying in the world (not counting the bush itself).</summary>
        static int Had(int id) => PlayerInventory.ContainsCount(id) + Object.FindObjectsOfType<GiveItemNew>().Count(i => i.itemId == id && i.name != "Berry Bush");

        [Fact]
        public void ABushHiddenWhenPickedStillDropsEachOfItsDropsInTurn()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            var bush = GameObject.Find("Berry Bush").GetComponent<GiveItemNew>();
            bush.setActiveFalse = true;
            bush.dropItemTime = new Vector2(0.5f, 0.5f);
            Player.GameObject.transform.position = new Vector3(221, -0.1f, 0);
            play.Run(0.2f);
            // With both drop-time values at 0.5, the 1.5-second wait leaves room for the bush's
            // drops to come out in turn after it is hidden.
            play.Type("e wait:1.5");
            Assert.False(bush.gameObject.activeSelf);
            Assert.Equal(2, Had(15));
            Assert.Equal(1, Had(197));
        }
    }
}
