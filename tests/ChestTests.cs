using System.Linq;
using UnityEngine;
using VelsaVel.EasyInventory;
using Xunit;

namespace Tests
{
    public class ChestTests
    {
        /// <summary>The pointer over one of the player's slots shown in an open window, as a player hovers it before pressing Use.</summary>
        static void PointAt(int itemID)
            => Object.FindObjectsOfType<Slot>().First(slot => slot.Item != null && slot.Item.ID == itemID && slot.GetComponentInParent<PlayerInventoryInstance>() != null).OnPointerEnter(null);

        /// <summary>From the menu's Play through the intro into the game, as a player comes (the windows open only once the loading screen reports the scene loaded).</summary>
        static Play IntoTheGame()
        {
            var play = new Play();
            play.Run(1);
            play.Type("enter enter");
            play.Run(Start.Assets.VideoLength + 4);
            return play;
        }

        [Fact]
        public void AnItemPutInAChestIsKeptThroughTheSave()
        {
            using var play = IntoTheGame();
            var chest = Object.FindObjectOfType<InteractableStorage>();
            PlayerInventory.Add(3, 2);

            play.Type("d:2 wait:0.3 e wait:0.3");
            Assert.True(ChestsManager.IsAnyVisible);
            Assert.Contains("[ui] Chest Name: Chest", play.Log);
            PointAt(3);
            play.Type("u");
            Assert.Equal(2, chest.Inventory.ContainsCount(3));
            Assert.Equal(0, PlayerInventory.ContainsCount(3));
            play.Type("e");
            Assert.False(ChestsManager.IsAnyVisible);

            GameData.instance.Save();
            int count = 2;
            chest.Inventory.Remove(3, ref count);
            Assert.Equal(0, chest.Inventory.ContainsCount(3));
            GameData.instance.Load();
            Assert.Equal(2, chest.Inventory.ContainsCount(3));
        }

        [Fact]
        public void AFurnaceBakesARawSteakIntoACookedSteak()
        {
            using var play = IntoTheGame();
            var furnace = Object.FindObjectOfType<InteractableFurnace>();
            PlayerInventory.Add(93, 1);
            PlayerInventory.Add(3, 1);

            play.Type("d:2.7 wait:0.3 e wait:0.3");
            Assert.True(FurnacesManager.IsAnyVisible);
            // a drumstick cannot be baked: the furnace does not take it
            PointAt(3);
            play.Type("u");
            Assert.Equal(0, furnace.InputInventory.ContainsCount(3));
            Assert.Equal(1, PlayerInventory.ContainsCount(3));
            // a raw steak is food, which Use eats: it goes across as a shift-click on its slot moves it
            Assert.True(Object.FindObjectsOfType<Slot>().First(slot => slot.Item != null && slot.Item.ID == 93).TryMove());
            Assert.Equal(1, furnace.InputInventory.ContainsCount(93));

            play.Run(2);
            Assert.Equal(0, furnace.OutputInventory.ContainsCount(102));
            play.Run(1.5f);
            Assert.Equal(0, furnace.InputInventory.ContainsCount(93));
            Assert.Equal(1, furnace.OutputInventory.ContainsCount(102));
        }
    }
}
