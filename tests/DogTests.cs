using System.Linq;
using System.Reflection;
using UnityEngine;
using VelsaVel.EasyInventory;
using Xunit;

namespace Tests
{
    public class DogTests
    {
        static void Talk(Play play, int times) { for (int i = 0; i < times; i++) play.Type("e wait:0.5"); }

        [Fact]
        public void TheVikingGivesTheDogThatFollowsFetchesAndIsPickedUpAndDroppedBack()
        {
            using var play = new Play("Game");
            // MoneyManager is looked up in Dialogue's assembly and its non-public static Balance
            // set through reflection; the value is passed as a decimal (0m), which reflection does
            // not convert from an int.
            typeof(Dialogue).Assembly.GetType("MoneyManager").GetProperty("Balance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0m);
            play.Run(1.5f);
            // Beside the Viking at x 240.
            Player.GameObject.transform.position = new Vector3(241, -0.1f, 0);
            play.Run(0.2f);
            // the Viking (x 240) wants three hunks of honey, then 100 coins (the console's completequests pays them)
            Talk(play, 11);
            play.Type("point:Buttons/0 click wait:0.5 e wait:0.5 e wait:0.5 ` wait:0.2 text:add_honey_3 enter wait:0.5");
            Talk(play, 9);
            play.Type("point:Buttons/0 click wait:0.5 e wait:0.5 e wait:0.5 ` wait:0.2 text:completequests enter wait:0.5");
            Talk(play, 5);
            Assert.Equal(0, PlayerInventory.ContainsCount((int)ItemNameID.Honey));
            Assert.Equal(0, Dialogue.Cash);
            var dog = Dog.instance;
            Assert.True(dog.playerOwns && Dog.IsFetchActive);

            // it follows the player past the Viking, to within 3
            play.Type("d:2 wait:3");
            // The 0.1 over 3 leaves room for where the dog stops.
            Assert.InRange(Player.Position.x - dog.transform.position.x, 0, 3.1f);

            // an item dropped, it takes it and drops it again by the player
            play.Type("` wait:0.2 text:add_pumpkin_1 enter wait:0.5 tab point:Slot_0 g tab");
            var pumpkin = Object.FindObjectsOfType<GiveItemNew>().Single(g => g.itemId == (int)ItemNameID.Pumpkin);
            Assert.Same(pumpkin, dog.targetItem);
            play.Run(2);
            // Unity's == null is true for a destroyed object: the dog's pick-up destroys the
            // dropped pumpkin, and exactly one new one lies by the player.
            Assert.True(pumpkin == null);
            Assert.Single(Object.FindObjectsOfType<GiveItemNew>(), g => g.itemId == (int)ItemNameID.Pumpkin);
            Assert.True(dog.restTime > 0);
            // nor did it bring a blank item (id 0) of its own
            Assert.DoesNotContain(Object.FindObjectsOfType<GiveItemNew>(), g => g.itemId == 0);

            // its menu (Interact by it): Pick Up puts it in the backpack; dropped from there, it comes back where it lands
            while (Mathf.Abs(Player.Position.x - dog.transform.position.x) > 0.8f) play.Type("a:0.05");
            play.Type("e wait:0.5");
            Assert.True(DogMenu.IsActive);
            play.Type("point:Pick_Up click wait:0.5");
            Assert.Equal(1, PlayerInventory.ContainsCount(Dog.itemID));
            Assert.False(dog.gameObject.activeSelf);
            // Inactive slots are included, since the backpack is shut; spaces become underscores
            // because point: names use them.
            var slot = Object.FindObjectsOfType<Slot>(true).First(x => x.Item != null && x.Item.ID == Dog.itemID).name.Replace(' ', '_');
            play.Type("d:1 tab point:" + slot + " g tab wait:1");
            Assert.Equal(0, PlayerInventory.ContainsCount(Dog.itemID));
            Assert.True(dog.gameObject.activeSelf);
            Assert.InRange(dog.transform.position.x, Player.Position.x - 4, Player.Position.x + 4);
        }
    }
}
