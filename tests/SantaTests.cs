using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SantaTests
    {
        [Fact]
        public void AtNightSantaEatsTheMilkAndCookieLeftInTheCabinAndLeavesAGiftOfMoney()
        {
            using var play = new Play("Game");
            // The balance is a private static decimal, so it is set to 0m by reflection.
            typeof(Dialogue).Assembly.GetType("MoneyManager").GetProperty("Balance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0m);
            play.Run(1.5f);
            // The player stands by the cabin door at x 249.5.
            Player.GameObject.transform.position = new Vector3(249.5f, -0.1f, 0);
            // the cookie is a gingerbread formonger; its f starts the fish sword cheat, which holds the backpack two seconds
            play.Type("` wait:0.2 text:add_milk_1 enter ` wait:0.2 text:add_gingerbreadformonger_1 enter wait:2");
            // F enters the cabin, both items are dropped inside, and F leaves again.
            play.Type("f wait:1.5 tab point:Slot_0 g point:Slot_1 g tab wait:1 f wait:1.5");
            Assert.True(SantaHelper.cookiesLeft && SantaHelper.milkLeft);
            // Being above y -1 means the player is back outside.
            Assert.True(Player.Position.y > -1);

            // the seventh hour: night falls, and Santa comes from x 262 through the cabin's door and back
            var white = new ColourSaveData(Color.white);
            // 7 * 150 = 1050, so each hour here is 150.
            new Sun.SaveData(true, false, 7 * 150f, 1.2f, white, white, white).Load(Object.FindObjectOfType<Sun>());
            // Santa gets up to sixty seconds to come, and the loop stops as soon as he has.
            for (int i = 0; i < 60 && !Santa.used; i++) play.Run(1);
            Assert.True(Santa.used);
            Assert.False(SantaHelper.cookiesLeft || SantaHelper.milkLeft);
            var gift = Object.FindObjectOfType<Gift>();
            // The gift lies inside the cabin, between y -21 and -20.
            Assert.InRange(gift.transform.position.y, -21, -20);

            // in the cabin, by the gift: Interact opens it, and the five money bags in it are picked up
            play.Type("f wait:1.5");
            while (Mathf.Abs(Player.Position.x - gift.transform.position.x) > 0.5f) play.Type(Player.Position.x < gift.transform.position.x ? "d:0.05" : "a:0.05");
            play.Type("e wait:1 e wait:0.5");
            // Opening the gift destroys it, and Unity's == null is true for a destroyed object.
            Assert.True(gift == null);
            // Five bags added to a zero balance give 50.
            Assert.Equal(50, Dialogue.Cash);
            Assert.True(StatsAndAchievements.getInstance.gotPresent);
        }
    }
}
