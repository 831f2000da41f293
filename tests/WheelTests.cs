/*
 * Tests the wheel man's ticket shop and wheel of fortune by driving the Game scene with scripted
 * input. AtTheWheelMan is the shared setup: it zeroes a non-public static Balance on MoneyManager
 * through reflection, runs any extra input it is given, picks up the bag of 30 and talks to the
 * wheel man, leaving his answers open. Said reads his current line through Get, and WheelShown
 * checks for the wheel object. The tests cover buying tickets and spinning until a prize, leaving
 * at the ticket choice and coming back after a reboot, and asking for a spin without tickets.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using VelsaVel.EasyInventory;
using Xunit;
using static Start.Wiring;

namespace Tests
{
    public class WheelTests
    {
        /// <summary>At the wheel man (x 40), talked to: his answers Buy tickets, Spin the wheel and Leave.</summary>
        static Play AtTheWheelMan(string first = "")
        {
            var play = new Play("Game");
            // Starting from 0 means the only cash is the bag of 30, so later checks can expect
            // exactly 20 or 30.
            typeof(Dialogue).Assembly.GetType("MoneyManager").GetProperty("Balance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0m);
            play.Run(3.5f);
            // the bag of 30 on the way at x 3
            play.Type(first + " d:0.5 e d:6.7 wait:1 e wait:1");
            Assert.Contains("[ui] Answer: Spin the wheel", play.Log);
            return play;
        }

        static string Said => ((TMPro.TextMeshProUGUI)Get(Object.FindObjectOfType<DialogueDisplay>(), "dialogueSpeakerText")).text;

        static bool WheelShown => GameObject.Find("Wheel Of Fortune") != null;

        [Fact]
        public void TicketsBoughtFromTheWheelManSpinTheWheelUntilItPaysAPrize()
        {
            // Adds 12 premium tickets. With the one regular ticket bought below, this gives the 13
            // that the spin loop counts down from.
            using var play = AtTheWheelMan("` wait:0.2 text:add_premium_ticket_12 enter");
            play.Type("point:Buttons/0 click wait:1 e wait:1 e wait:1");
            Assert.Contains("[ui] Shop Name: Wheel Of Fortune", play.Log);
            // a regular ticket for 10 of the 30; a premium one, 40, is more than the 20 left
            play.Type("point:Shop_Slot_1 click wait:0.5 point:Buy click wait:0.5 point:Shop_Slot_3 click wait:0.5");
            Assert.Equal(20, Dialogue.Cash);
            Assert.Equal(1, PlayerInventory.ContainsCount((int)ItemNameID.RegularTicket));
            // The premium slot is selected last, and its Buy button is disabled because its price
            // is more than the cash left.
            Assert.False(((Button)Get(Object.FindObjectOfType<ShopsManager>(), "buyButton")).interactable);
            play.Type("point:Close_Popup click wait:0.5 point:Close click wait:1");
            Assert.True(WheelShown);
            Assert.Equal("I’d like to use my…", Said);

            // each spin takes its ticket; Escape stops the wheel, and he says where it stopped
            var lost = new[] { WheelMan.instance.loseVarient1, WheelMan.instance.loseVarient2, WheelMan.instance.loseVarient3 }.Select(d => d.content).ToArray();
            int tickets = 13;
            string said;
            do
            {
                play.Type("point:Buttons/0 click wait:0.5 escape wait:1");
                // The counter is decremented before the comparison, so each spin must remove
                // exactly one ticket of either kind: 13 gives 12 after the first spin.
                Assert.Equal(--tickets, PlayerInventory.ContainsCount((int)ItemNameID.RegularTicket) + PlayerInventory.ContainsCount((int)ItemNameID.PremiumTicket));
                said = Said;
                // On a losing line, E moves the dialogue on so the next pass can click Spin again.
                // The loop ends on any other line, or when the tickets run out.
                if (lost.Contains(said)) play.Type("e wait:1");
            }
            while (lost.Contains(said) && tickets > 0);

            // the winnings, the daily prize (an item, whose entry in the item collection it unlocks and saves) or the jackpot
            play.Type("e wait:1 e wait:1 e wait:1 e wait:1");
            var prizes = WheelMan.instance.prizes.Select(p => p.id).ToArray();
            // Pairs each prize id with its index and keeps the prizes the player now holds. The
            // index addresses itemCollectionUnlocked below.
            var won = prizes.Select((id, i) => (id, i)).Where(p => PlayerInventory.ContainsCount(p.id) > 0).ToArray();
            // Either cash rose above the 20 left after buying, or exactly one prize item was
            // received.
            Assert.True(Dialogue.Cash > 20 || won.Length == 1);
            if (won.Length == 1)
            {
                Assert.True(ItemCollection.itemCollectionUnlocked[won[0].i]);
                Assert.True(File.Exists(Path.Combine(play.Data, "Data", "Save data", "Item Collection Data.secure")));
            }
        }

        [Fact]
        public void LeftAtTheTicketChoiceWithEscapeHeTalksAgainInTheNextRun()
        {
            using var play = AtTheWheelMan("` wait:0.2 text:add_premium_ticket_1 enter");
            play.Type("point:Buttons/1 click wait:1 e wait:1.5 e wait:1");
            Assert.True(WheelShown);
            play.Type("escape wait:1");
            // Escape at the ticket choice closes the dialogue bar completely.
            Assert.False(DialogueDisplay.IsBarActive);

            // Reboots on the same data folder. The log is cleared so the check sees only this run,
            // and the player is placed at x 40, next to the wheel man.
            Start.Game.Boot(play.Data, "Game");
            play.Run(1);
            play.Log.Clear();
            Player.GameObject.transform.position = new Vector3(40, -0.1f, 0);
            play.Type("wait:0.5 e wait:1");
            Assert.Contains("[ui] Answer: Spin the wheel", play.Log);
        }

        [Fact]
        public void WithoutATicketTheWheelDoesNotSpin()
        {
            using var play = AtTheWheelMan();
            play.Type("point:Buttons/1 click wait:1 e wait:1.5");
            // Without the console command, no tickets are held, so he refuses and the wheel never
            // appears; the cash stays at the 30 from the bag.
            Assert.Equal("Well, you’ll have to buy some tickets first!", Said);
            Assert.False(WheelShown);
            play.Type("e wait:0.5");
            Assert.False(DialogueDisplay.IsBarActive);
            Assert.Equal(30, Dialogue.Cash);
        }
    }
}
