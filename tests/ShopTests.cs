using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static Start.Wiring;

namespace Tests
{
    public class ShopTests
    {
        static Play AtTheShop(bool pickUpTheMoney)
        {
            var play = new Play("Game");
            // a new account has no money (the balance is a static of the game's, kept from any earlier test)
            typeof(Dialogue).Assembly.GetType("MoneyManager").GetProperty("Balance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0m);
            // the game takes the pointer as the active device for its first three seconds, and selects no slot then
            play.Run(3.5f);
            // a bag of 30 lies at x = 3 on the way to the shop-keeper at x = 6
            foreach (var line in new[] { "d:0.5", pickUpTheMoney ? "e" : "wait:0.25", "d:0.5", "e", "e", "enter" })
            {
                play.Type(line);
                play.Run(0.25f);
            }
            return play;
        }

        [Fact]
        public void BuyingTwoHamburgersTakesTheirPriceAndPutsThemInTheBackpack()
        {
            using var play = AtTheShop(true);
            Assert.True(ShopsManager.IsAnyVisible);
            var shops = Object.FindObjectOfType<ShopsManager>();
            var popup = (GameObject)Get(shops, "buyPopupWindow");
            Assert.True(popup.activeSelf);
            Assert.Equal(30, Dialogue.Cash);

            // One more on the count makes two hamburgers.
            UI.Click((Button)Get(shops, "buyMoreCountButton"));
            play.Run(0.1f);
            play.Type("enter");
            play.Run(0.1f);
            // Two hamburgers cost 20 (10 each), so 30 becomes 10.
            Assert.Equal(10, Dialogue.Cash);
            Assert.Equal(2, PlayerInventory.ContainsCount((int)VelsaVel.EasyInventory.ItemNameID.Hamburger));
            Assert.Equal(2, StatsAndAchievements.getInstance.burgersBought);
            Assert.False(popup.activeSelf);
            Assert.Contains("[ui] Balance Text: <sprite=0>10", play.Log);
        }

        [Fact]
        public void WithTooLittleMoneyThePurchaseIsRefused()
        {
            using var play = AtTheShop(false);
            var shops = Object.FindObjectOfType<ShopsManager>();
            Assert.Equal(0, Dialogue.Cash);
            Assert.True(((GameObject)Get(shops, "buyPopupWindow")).activeSelf);

            var buy = (Button)Get(shops, "buyButton");
            // With 0 money the Buy button cannot be pressed, so the Enter below buys nothing.
            Assert.False(buy.interactable);
            play.Type("enter");
            // the button's handler checks the balance too
            shops.OnBuyButton();
            play.Run(0.1f);
            Assert.Equal(0, Dialogue.Cash);
            Assert.Equal(0, PlayerInventory.ContainsCount((int)VelsaVel.EasyInventory.ItemNameID.Hamburger));
            // After a refused purchase the buy popup stays open.
            Assert.True(((GameObject)Get(shops, "buyPopupWindow")).activeSelf);
        }
    }
}
