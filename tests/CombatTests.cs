using System.Linq;
using UnityEngine;
using VelsaVel.EasyInventory;
using Xunit;

namespace Tests
{
    public class CombatTests
    {
        [Fact]
        public void TheAttackKeySwingsTheEquippedSwordUntilTheBoarDiesAndDropsSteaksAndAPelt()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            var boar = GameObject.Find("Boar").GetComponent<BoarHealth>();

            // empty-handed, the attack key does nothing even beside the boar
            play.Type("a:0.3 j");
            play.Run(0.6f);
            // The boar's full health is 50.
            Assert.Equal(50, boar.currentHealth);

            // the sword lying there goes into the empty Weapon slot; one swing is one blow of its damage
            play.Type("e:0.3");
            Assert.True(PlayerInventory.IsEquipedWeapon(ItemNameID.WoodenSword));
            play.Type("a:0.1 j wait:0.5");
            // 50 less one blow gives 40, so the sword deals 10.
            Assert.Equal(40, boar.currentHealth);

            // the boar runs from each blow: walk after it, turn to it and swing again
            for (int i = 0; i < 300 && !boar.isDead; i++)
            {
                float dx = boar.transform.position.x - Player.Position.x;
                string toward = dx > 0 ? "d" : "a";
                // Beyond 1.2 it only walks; within reach it turns toward the boar and swings.
                if (Mathf.Abs(dx) > 1.2f) play.Type(toward + ":0.1");
                else play.Type(toward + " j wait:0.5");
            }
            // Leaves time for the drops to appear before the scene is searched by object name.
            play.Run(0.2f);

            var names = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject.name).ToList();
            Assert.True(boar.isDead);
            // Two to four steaks are accepted, but exactly one pelt.
            Assert.InRange(names.Count(n => n.StartsWith("Raw Steak")), 2, 4);
            Assert.Equal(1, names.Count(n => n.StartsWith("Boar Pelt")));
        }

        [Fact]
        public void AHitOnThePlayerLowersItsHealthAndAtNoneLeftTheDeadMenuOpens()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            var player = Player.instance;
            float health = player.health;

            player.TakeDamage(30, true);
            play.Run(0.5f);
            Assert.Equal(health - 30, player.health);
            Assert.False(PauseMenu.IsActive);

            // the last blow: the player dies and the dead menu opens two seconds later
            player.TakeDamage((int)player.health, true);
            // After one second the menu is still shut; by two and a half it is open.
            play.Run(1);
            Assert.False(PauseMenu.IsActive);
            play.Run(1.5f);
            Assert.True(PauseMenu.IsActive);
        }
    }
}
