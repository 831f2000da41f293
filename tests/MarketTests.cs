/*
 * Checks the upgrade menu opened with c and the flea market's sell slot. Each test drives the
 * interface by pointed names and clicks and reads the results from play.Log lines and static
 * counters. AtTheFleaMarket builds the shared starting state and returns the Play undisposed, so
 * the caller's using statement owns it.
 */
using System.Linq;
using UnityEngine;
using VelsaVel.EasyInventory;
using Xunit;

namespace Tests
{
    public class MarketTests
    {
        [Fact]
        public void AfterALevelUpCShowsTheLevelAndPointsAndEachPointBuysAnUpgrade()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            play.Type("c wait:0.2");
            // Level 0 starts with three upgrade points and 50 experience needed for the next
            // level.
            Assert.Contains("[ui] Level Number: Level: 0", play.Log);
            Assert.Contains("[ui] Upgrade Points: 3", play.Log);
            Assert.Contains("[bar] Level Progress: 0/50", play.Log);
            // A second c closes the menu.
            play.Type("c");
            Assert.False(UpgradeMenu.IsActive);

            // a gingerbread formonger eaten gives a level, and with it a point
            PlayerInventory.Add((int)ItemNameID.GingerbreadFormonger, 1);
            play.Type("tab point:Slot_0 u tab c wait:0.2");
            Assert.True(UpgradeMenu.IsActive);
            Assert.Contains("[ui] Level Number: Level: 1", play.Log);
            Assert.Contains("[ui] Upgrade Points: 4", play.Log);

            // four points buy four speed upgrades; a fifth click finds none left
            play.Type("point:Speed click click click click click wait:0.2");
            Assert.Equal("[ui] Speed Value: 4", play.Log.Last(l => l.StartsWith("[ui] Speed Value")));
            // Four clicks spend all four points, so Speed reaches 4 and the points reach 0, while
            // the untouched Health stays at 0.
            Assert.Equal("[ui] Upgrade Points: 0", play.Log.Last(l => l.StartsWith("[ui] Upgrade Points")));
            Assert.Contains("[ui] Health Value: 0", play.Log);
        }

        /// <summary>The game with the player standing before the flea market (x 228), three apples in the backpack.</summary>
        static Play AtTheFleaMarket()
        {
            // Not disposed here, since the caller takes ownership.
            var play = new Play("Game");
            play.Run(1.5f);
            PlayerInventory.Add((int)ItemNameID.Apple, 3);
            // Half a unit left of the market at x 228, so the interact presses below reach the
            // owner.
            Player.Transform.position = new Vector3(227.5f, -0.1f, 0);
            play.Run(0.5f);
            // the owner greets the player, then opens the menu
            play.Type("e wait:0.3 e wait:0.3");
            Assert.Contains("[ui] Dialogue Text: Hey there!", play.Log);
            Assert.True(Object.FindObjectOfType<FleaMarketMenu>().IsVisible);
            return play;
        }

        [Fact]
        public void TheFleaMarketBuysWhatIsPutInItsSellSlotAtItsWorth()
        {
            using var play = AtTheFleaMarket();
            // Cash is read first so the check holds whatever the starting balance is.
            int cash = Dialogue.Cash;
            play.Type("point:Player_Slots/Slot_0 click point:Sell_Slot click wait:0.2");
            // One apple in the sell slot shows a worth of $2.
            Assert.Equal("[ui] Worth Value: $2", play.Log.Last(l => l.StartsWith("[ui] Worth Value")));
            // More then Sell: the asserts expect $4 in all for two apples, the per-item worth
            // still $2, one apple left in the sell slot and two items counted as sold.
            play.Type("point:More click point:Sell click wait:0.2");
            Assert.Equal(cash + 4, Dialogue.Cash);
            Assert.Equal("[ui] Worth Value: $2", play.Log.Last(l => l.StartsWith("[ui] Worth Value")));
            Assert.Equal(1, Object.FindObjectOfType<FleaMarketMenu>().GetComponentsInChildren<Slot>().First(s => s.name == "Sell Slot").Item.Count);
            Assert.Equal(2, StatsAndAchievements.getInstance.itemsSoldAtMarket);
            play.Type("escape");
            // Passing true includes inactive objects, which is needed once escape may have
            // deactivated the menu.
            Assert.False(Object.FindObjectOfType<FleaMarketMenu>(true).IsVisible);
        }

        [Fact]
        public void TheFleaMarketRefusesToSellAnEmptySlotOrAWorthlessItem()
        {
            using var play = AtTheFleaMarket();
            var sell = Object.FindObjectOfType<FleaMarketMenu>().GetComponentsInChildren<Slot>().First(s => s.name == "Sell Slot");
            int cash = Dialogue.Cash;
            // Sell with an empty sell slot leaves cash unchanged.
            play.Type("point:Sell click wait:0.2");
            Assert.Equal(cash, Dialogue.Cash);

            // a hatchet has no worth
            PlayerInventory.Add((int)ItemNameID.Hatchet, 1);
            // The hatchet is in Slot_1 because the apples' stack fills Slot_0.
            play.Type("point:Player_Slots/Slot_1 click point:Sell_Slot click point:Sell click wait:0.2");
            // The hatchet is accepted into the sell slot at $0, yet selling it pays nothing.
            Assert.Equal((int)ItemNameID.Hatchet, sell.Item.ID);
            Assert.Equal("[ui] Worth Value: $0", play.Log.Last(l => l.StartsWith("[ui] Worth Value")));
            Assert.Equal(cash, Dialogue.Cash);
        }
    }
}
