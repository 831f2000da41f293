/*
 * Adds items through the console and uses them from backpack slots to check health, experience
 * level, regeneration and death. Bar and interface text are read from the lines captured in
 * play.Log. play.Log.Last picks the latest bar line whenever several were written.
 */
using System.Linq;
using UnityEngine;
using VelsaVel.EasyInventory;
using Xunit;

namespace Tests
{
    public class HudTests
    {
        [Fact]
        public void EatingAnAppleRaisesHealthOnTheBarAndAGingerbreadLevelsUp()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            Player.instance.health = 50;
            // an f typed starts the fish sword cheat, which holds the interface for two seconds while it listens for "ish"
            play.Type("` wait:0.2 text:add_apple_1 enter ` wait:0.2 text:add_gingerbreadformonger_1 enter wait:2 tab");

            // Eating the apple in slot 0 takes health from 50 to 60, so one apple is worth 10
            // here.
            play.Type("point:Slot_0 u wait:0.2");
            Assert.Equal(0, PlayerInventory.ContainsCount((int)ItemNameID.Apple));
            Assert.Equal(60, Player.Health);
            Assert.Contains("[bar] Health Bar: 60/100", play.Log);

            // ExperienceManager is found by its type name among all MonoBehaviours, and
            // Start.Wiring.Get then reads its level field by name.
            var experience = Object.FindObjectsOfType<MonoBehaviour>().First(m => m.GetType().Name == "ExperienceManager");
            Assert.Equal(0, Start.Wiring.Get(experience, "level"));
            play.Type("point:Slot_1 u wait:0.2");
            Assert.Equal(0, PlayerInventory.ContainsCount((int)ItemNameID.GingerbreadFormonger));
            Assert.Equal(1, Start.Wiring.Get(experience, "level"));
            Assert.Contains("[ui] Level Up Text: Level up", play.Log);
            // The level up refills health, so the last bar line reads 100 even though the apple
            // left 60.
            Assert.Equal("[bar] Health Bar: 100/100", play.Log.Last(l => l.StartsWith("[bar] Health Bar")));
        }

        [Fact]
        public void AHealthPotionsTenMinutesOfRegenerationRunDown()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            play.Type("` wait:0.2 text:add_health_potion_1 enter wait:2 tab point:Slot_0 u tab");
            Assert.Equal(0, PlayerInventory.ContainsCount((int)ItemNameID.HealthPotion));
            play.Run(3);
            // A 600-second timer would stand near 597 three seconds after drinking. The range
            // allows for frame steps and for the time the typed script takes.
            Assert.InRange(Player.instance.healthPotionTimer, 590, 598);
        }

        [Fact]
        public void APlayerPoisonedToDeathRespawnsStandingAtTheLastCheckpoint()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // walking right, the player passes the airship's checkpoint, which says where a respawn puts it
            play.Type("d:1 ` wait:0.2 text:add_poisonfruit_7 enter wait:2 tab");

            // each poison fruit takes 15 health: the seventh kills, and the dead menu opens two seconds later
            play.Type("point:Slot_0 u u u u u u u wait:2.5");
            // Seven fruits at 15 each would take 105 from 100, so the bar stops at 0.
            Assert.Contains("[bar] Health Bar: 0/100", play.Log);
            Assert.True(PauseMenu.IsActive);
            Assert.Contains("[ui] Pause Title: Dead", play.Log);
            Assert.Contains("[ui] Resume Or Respawn Label: Respawn", play.Log);

            play.Type("point:Resume_Or_Respawn click wait:2");
            Assert.False(PauseMenu.IsActive);
            // The respawn gives 85 health rather than full and stands the player on the ground at
            // x 30, y scale 2.5.
            Assert.Equal("[bar] Health Bar: 85/100", play.Log.Last(l => l.StartsWith("[bar] Health Bar")));
            Assert.Equal(2.5f, Player.Transform.localScale.y);
            Assert.True(Player.instance.grounded);
            Assert.Equal(new Vector2(30, -0.1f), Player.Position);
        }
    }
}
