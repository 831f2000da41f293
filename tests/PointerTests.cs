using UnityEngine;
using VelsaVel.EasyInventory;
using Xunit;

namespace Tests
{
    public class PointerTests
    {
        static Slot Slot(string name) => GameObject.Find(name).GetComponent<Slot>();

        /// <summary>A wooden sword in the weapon slot, two raw steaks in the backpack's first slot and a second sword in its next.</summary>
        static Play WithABackpack()
        {
            var play = new Play("Game");
            play.Run(1.5f);
            // Item 175 goes to the backpack, because the Weapon slot already holds a sword.
            PlayerInventory.Add(175, 1);
            play.Type("tab");
            Slot("Slot 0").SetItem(93, 2);
            Slot("Slot 1").SetItem(175, 1);
            return play;
        }

        [Fact]
        public void APointedSlotIsTheOneThatUseUses()
        {
            using var play = WithABackpack();
            // a steak cannot be equipped: Use leaves the sword beside it where it is
            play.Type("point:Slot_0 u");
            Assert.Equal(175, Slot("Slot 1").Item.ID);
            play.Type("point:Slot_1 u");
            // Use on the pointed sword moves it onto the one in the Weapon slot, making a stack of
            // two.
            Assert.True(Slot("Slot 1").IsNullOrEmpty());
            Assert.Equal(2, Slot("Weapon Slot").Item.Count);
        }

        [Fact]
        public void AClickReachesOnlyThePointedSlot()
        {
            using var play = WithABackpack();
            play.Type("point:Slot_0 click");
            // The click lifts the whole stack of steaks onto the pointer.
            Assert.Equal(93, SlotsManager.ActiveMoveItem.ID);
            Assert.True(Slot("Slot 0").IsNullOrEmpty());
            // Clicking the empty Slot 5 puts the steaks down there. Slot 1 was not pointed at, so
            // it stays untouched.
            play.Type("point:Slot_5 click");
            Assert.True(SlotsManager.ActiveMoveItem.IsNullOrEmpty());
            Assert.Equal(2, Slot("Slot 5").Item.Count);
            Assert.Equal(175, Slot("Slot 1").Item.ID);
        }
    }
}
