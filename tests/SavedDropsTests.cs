/*
 * These tests check that pickups taken or dropped are remembered by the save. SaveAndReload saves,
 * boots the game again over the same data folder, and waits for loading. One test takes the sword
 * and a money bag and expects both to stay gone, with the cash and the sword kept. The other drops
 * two items, takes one after a reload, and expects only the untaken one to remain.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SavedDropsTests
    {
        static void SaveAndReload(Play play)
        {
            GameData.instance.Save();
            Start.Game.Boot(play.Data, "Game");
            // 1.5 seconds lets GameData finish loading before the asserts.
            play.Run(1.5f);
        }

        static GiveItemNew[] Lying(int id) => Object.FindObjectsOfType<GiveItemNew>().Where(i => i.itemId == id).ToArray();

        [Fact]
        public void ATakenMoneyBagAndSwordStayGoneAfterAReload()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            int cash = Dialogue.Cash;
            // the sword at x -1.5, the bag of 30 at x 3
            play.Type("a:0.3 e:0.3 d:0.85 e");
            Assert.Null(GameObject.Find("Money Bag"));
            Assert.Empty(Lying(175));

            SaveAndReload(play);
            Assert.Null(GameObject.Find("Money Bag"));
            Assert.Empty(Lying(175));
            // The bag's 30 is counted once, neither lost nor paid again by the reload.
            Assert.Equal(cash + 30, Dialogue.Cash);
            Assert.Equal(1, PlayerInventory.ContainsCount(175));
        }

        [Fact]
        public void ADroppedItemIsKeptUntilTaken()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            PlayerInventory.Add(93, 1);
            PlayerInventory.Add(5, 1);
            // both dropped from the backpack (G)
            play.Type("tab point:Slot_0 g point:Slot_1 g tab wait:2");
            Assert.Equal(0, PlayerInventory.ContainsCount(93) + PlayerInventory.ContainsCount(5));

            SaveAndReload(play);
            Assert.Single(Lying(93));
            // Single fails unless exactly one item 5 lies there, and CollectItem takes it
            // directly.
            Lying(5).Single().CollectItem();

            SaveAndReload(play);
            Assert.Single(Lying(93));
            Assert.Empty(Lying(5));
        }
    }
}
