/*
 * Drives the development console and a typed cheat through Play in the "Game" scene. Console
 * commands are typed as a backtick, a short wait, the text and Enter, with underscores in the text
 * logged as spaces. The tests check the inventory, the console's open state and the "[ui] Command"
 * log lines. Commands checked are add, repeated with Up, clear over several items, and an unknown
 * command. Typing "fish" outside the console drops one Fish Sword.
 */
using System.Linq;
using UnityEngine;
using VelsaVel.EasyInventory;
using Xunit;

namespace Tests
{
    public class ConsoleTests
    {
        [Fact]
        public void TypingAddWithAnItemAndCountInTheConsolePutsThemInTheBackpack()
        {
            using var play = new Play("Game");
            play.Run(1.5f);

            play.Type("`");
            Assert.True(DevelopmentConsole.IsActive);
            // the field takes typing a tenth of a second after the console opens
            play.Type("wait:0.2 text:add_hatchet_2 enter");

            Assert.Equal(2, PlayerInventory.ContainsCount((int)ItemNameID.Hatchet));
            // The typed underscores show up as spaces in the logged command.
            Assert.Contains("[ui] Command: add hatchet 2", play.Log);
            // The last Command line is empty, so the field is emptied after the command runs.
            Assert.Equal("[ui] Command: ", play.Log.Last(l => l.StartsWith("[ui] Command")));
            Assert.False(DevelopmentConsole.IsActive);

            // Up brings back the command, which Enter runs again; the interface behind the field is not moved or pressed
            play.Type("` wait:0.2 up enter");
            // Running the recalled command again adds two more hatchets: 2 + 2 = 4.
            Assert.Equal(4, PlayerInventory.ContainsCount((int)ItemNameID.Hatchet));
            // An Intro line would mean Enter had also pressed the book behind the field.
            Assert.DoesNotContain("[ui] Current Movie: Intro", play.Log);
        }

        [Fact]
        public void ClearEmptiesABackpackWithEmptySlotsBetweenItsItems()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // The two adds leave items in separate slots, then clear runs over the gap between
            // them.
            play.Type("` wait:0.2 text:add_hatchet_2 enter ` wait:0.2 text:add_apple_3 enter ` wait:0.2 text:clear enter");

            Assert.Equal(0, PlayerInventory.ContainsCount((int)ItemNameID.Hatchet) + PlayerInventory.ContainsCount((int)ItemNameID.Apple));
            Assert.DoesNotContain(play.Log, l => l.Contains("Exception"));
        }

        [Fact]
        public void TypingFishDropsAFishSwordByThePlayerOnce()
        {
            using var play = new Play("Game");
            play.Run(1.5f);

            play.Type("text:f i s h wait:0.5 text:f i s h wait:2.5");
            Assert.True(FishSwordHack.Used);
            // Single fails on no sword or on two, so typing "fish" twice still drops exactly one.
            var sword = Object.FindObjectsOfType<GiveItemNew>().Single(item => item.itemId == (int)ItemNameID.FishSword);
            // The sword lies within 6 units either side of x = 0, by the player.
            Assert.InRange(sword.transform.position.x, -6, 6);
        }

        [Fact]
        public void AnUnknownCommandClosesTheConsoleAndChangesNothing()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            PlayerInventory.Add((int)ItemNameID.Hatchet, 2);
            var at = Player.Position;

            play.Type("` wait:0.2 text:fly_away enter");

            Assert.False(DevelopmentConsole.IsActive);
            Assert.Equal(2, PlayerInventory.ContainsCount((int)ItemNameID.Hatchet));
            Assert.Equal(at, Player.Position);
            Assert.Contains("[ui] Command: fly away", play.Log);
            // "fly away" may show only in "[ui]" lines, the console's own echo of the command.
            Assert.DoesNotContain(play.Log, l => !l.StartsWith("[ui]") && l.Contains("fly away"));
        }
    }
}
