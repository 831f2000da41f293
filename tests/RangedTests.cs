using UnityEngine;
using VelsaVel.EasyInventory;
using Xunit;

namespace Tests
{
    public class RangedTests
    {
        [Fact]
        public void TheBowShootsAnArrowFromTheToolSlotAtEachAttackUntilTheBoarDies()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            var boar = GameObject.Find("Boar").GetComponent<BoarHealth>();

            // the console's items go to the empty equipment slots: the bow to the Weapon slot, the arrows to the Tool slot
            play.Type("` wait:0.2 text:add_bow_1 enter ` wait:0.2 text:add_wooden_arrow_10 enter");
            // The bow is equipped as a weapon.
            Assert.True(PlayerInventory.IsEquipedWeapon(ItemNameID.Bow));
            play.Type("j wait:0.5");
            // One arrow takes the boar to 30 health and uses one of the ten arrows.
            Assert.Equal(30, boar.currentHealth);
            Assert.Equal(9, PlayerInventory.ContainsCount((int)ItemNameID.WoodenArrow));

            // the boar runs from each arrow: follow it within a bowshot, turn to it and shoot again
            for (int i = 0; i < 200 && !boar.isDead; i++)
            {
                float dx = boar.transform.position.x - Player.Position.x;
                string toward = dx > 0 ? "d" : "a";
                // A positive x scale faces left. The player faces the boar when it is to the left
                // and the scale is positive, or to the right and the scale is not.
                bool facing = dx < 0 == Player.GameObject.transform.localScale.x > 0;
                // Beyond 4 units the player steps toward the boar for 0.1 s. Within that range it
                // first turns toward the boar if facing away, then attacks.
                if (Mathf.Abs(dx) > 4) play.Type(toward + ":0.1");
                else play.Type((facing ? "" : toward + " ") + "j wait:0.5");
            }
            Assert.True(boar.isDead);
        }

        [Fact]
        public void AThrownKnifeHurtsTheBoarAndFallsAsAKnifeAndATomahawkHurtsItToo()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            var boar = GameObject.Find("Boar").GetComponent<BoarHealth>();

            // the knife fills the Weapon slot, so the sword lying in its way goes to the backpack
            play.Type("` wait:0.2 text:add_knife_1 enter a:0.3 e:0.3 d:0.3 a:0.05");
            play.Type("j wait:0.5");
            Assert.Equal(35, boar.currentHealth);
            // A thrown knife leaves the Weapon slot and lies in the world as an item.
            Assert.False(PlayerInventory.IsEquipedWeapon(ItemNameID.Knife));
            Assert.Contains(Object.FindObjectsOfType<GiveItemNew>(), item => item.itemId == (int)ItemNameID.Knife);

            // the tomahawk takes the emptied Weapon slot; the boar, back in front of the player, takes its blow
            play.Type("` wait:0.2 text:add_tomahawk_1 enter");
            // The boar is put 2.5 units to the left, the way the player last faced.
            boar.transform.position = new Vector3(Player.Position.x - 2.5f, -0.7f, 0);
            play.Type("j wait:0.5");
            Assert.Equal(20, boar.currentHealth);
            Assert.False(PlayerInventory.IsEquipedWeapon(ItemNameID.Tomahawk));
        }

        [Fact]
        public void TheTomahawkFliesPastTheSwordLyingBetweenThePlayerAndTheBoar()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            var boar = GameObject.Find("Boar").GetComponent<BoarHealth>();

            play.Type("` wait:0.2 text:add_tomahawk_1 enter a:0.05 j wait:0.5");
            // The tomahawk hits: the sword lying between the player and the boar does not stop it.
            Assert.Equal(35, boar.currentHealth);
        }
    }
}
