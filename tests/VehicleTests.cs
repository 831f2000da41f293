using UnityEngine;
using UnityStandIn;
using VelsaVel.EasyInventory;
using Xunit;

namespace Tests
{
    public class VehicleTests
    {
        [Fact]
        public void TheElevatorRefusesUntilTheMinerHasHisLeverThenCarriesThePlayerUpAndKeepsItsPlace()
        {
            using var play = new Play("Game");
            // past the first 3 seconds, in which the game takes the pointer for active and selects no answer
            play.Run(3.5f);
            var elevator = Object.FindObjectOfType<Elevator>().transform;
            // At the elevator, where E without the lever leaves it down at -1.3.
            GameInfo.player.transform.position = new Vector3(168, -0.1f, 0);
            play.Type("wait:0.5 e wait:2");
            Assert.Equal(-1.3f, elevator.position.y, 2);

            // the miner's talk, his quest taken (Yes) and done with the lever
            GameInfo.player.transform.position = new Vector3(164, -0.1f, 0);
            // Eight presses of E carry the miner's talk to its question, and Enter answers Yes.
            play.Type("wait:0.5 e e e e e e e e wait:1 enter e e");
            PlayerInventory.Add((int)ItemNameID.Lever, 1);
            play.Type("e");
            Assert.True(Miner.instance.IsQuestCompleted);
            Assert.Equal(0, PlayerInventory.ContainsCount((int)ItemNameID.Lever));

            // the button, a second after a press, starts it
            play.Type("e e d:0.7 e wait:1.2");
            Assert.True(elevator.position.y > -1.2f);
            // a press on the way up is ignored: it goes on to the top, with the player
            play.Type("e wait:2");
            Assert.Equal(5.7f, elevator.position.y, 2);
            // The player rides about one unit above the platform's 5.7.
            Assert.InRange(GameInfo.player.transform.position.y, 6.7f, 7.1f);

            // its place is saved: up there when the game runs again
            GameData.instance.Save();
            Engine.Reset();
            Start.Game.Boot(play.Data, "Game");
            play.Run(1.5f);
            Assert.Equal(5.7f, Object.FindObjectOfType<Elevator>().transform.position.y, 2);
        }
    }
}
