using UnityEngine;
using VelsaVel.EasyInventory;
using Xunit;

namespace Tests
{
    public class ChestTests
    {
        /// <summary>From the menu's Play through the intro into the game, as a player comes (the windows open only once the loading screen reports the scene loaded).</summary>
        static Play IntoTheGame()
        {
            var play = new Play();
            play.Run(1);
            play.Type("enter");
            // The whole intro video plus four seconds, so the loading screen has reported the
            // scene loaded before the test looks for the chest.
            play.Run(Start.Assets.VideoLength + 4);
            return play;
        }

        [Fact]
        public void AnItemPutInAChestIsKeptThroughTheSave()
        {
            using var play = IntoTheGame();
            var chest = Object.FindObjectOfType<InteractableStorage>();
            PlayerInventory.Add(3, 2);

            // Two seconds right brings the player to the chest, and Interact opens it.
            play.Type("d:2 wait:0.3 e wait:0.3");
            Assert.True(ChestsManager.IsAnyVisible);
            Assert.Contains("[ui] Chest Name: Chest", play.Log);
            // the player's slots shown beside the chest's: the drumsticks lie in the backpack's first
            play.Type("point:Player_Slots/Slot_0 u");
            Assert.Equal(2, chest.Inventory.ContainsCount(3));
            Assert.Equal(0, PlayerInventory.ContainsCount(3));
            play.Type("e");
            Assert.False(ChestsManager.IsAnyVisible);

            // The chest is emptied between Save and Load, so the final count can only come from
            // the save.
            GameData.instance.Save();
            int count = 2;
            // Remove takes the count by reference.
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
            // The steak is added first so it lands in Slot_0 and the drumstick in Slot_1.
            PlayerInventory.Add(93, 1);
            PlayerInventory.Add(3, 1);

            play.Type("d:2.7 wait:0.3 e wait:0.3");
            Assert.True(FurnacesManager.IsAnyVisible);
            // a drumstick (in the backpack's second slot) cannot be baked: the furnace does not take it
            play.Type("point:Slot_1 u");
            Assert.Equal(0, furnace.InputInventory.ContainsCount(3));
            Assert.Equal(1, PlayerInventory.ContainsCount(3));
            // a raw steak (in the first slot) is food, which Use eats: a shift-click moves it across
            play.Type("point:Slot_0 shift+click");
            Assert.Equal(1, furnace.InputInventory.ContainsCount(93));

            // Not baked after two seconds but baked by three and a half, so the bake time lies
            // between them.
            play.Run(2);
            Assert.Equal(0, furnace.OutputInventory.ContainsCount(102));
            play.Run(1.5f);
            Assert.Equal(0, furnace.InputInventory.ContainsCount(93));
            Assert.Equal(1, furnace.OutputInventory.ContainsCount(102));
        }
    }
}
