/*
 * Plays a full game session to check that the spider bites the player, dies to sword strikes, and
 * is then counted by both the entities manager and the stats, with a GiveItemNew of item id 295
 * present afterwards.
 */
using System.Linq;
using UnityEngine;
using VelsaVel.EasyEntities;
using Xunit;

namespace Tests
{
    public class CreatureTests
    {
        [Fact]
        public void TheSpiderBitesThePlayerAndDiesToTheSwordCountedAsASpiderKill()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            var spider = GameObject.Find("Spider").GetComponent<Spider>();

            // the sword, then left to the creature area: the spider comes and bites
            play.Type("a:0.3 e:0.3 a:3 space+a:0.05 a:3");
            play.Run(1);
            Assert.True(Player.Health < 100);

            // Each pass steps toward the spider for 0.05 seconds, presses j and waits half a
            // second. The loop ends once health reaches zero or after 40 passes, so a spider that
            // never dies fails the asserts below instead of hanging the test.
            for (int i = 0; i < 40 && spider.health > 0; i++)
                play.Type((spider.transform.position.x < Player.Position.x ? "a" : "d") + ":0.05 j wait:0.5");
            play.Run(1);

            Assert.Equal(0, spider.health);
            Assert.Equal(1, EntitiesManager.GetKillCount(EntityNameID.Spider));
            Assert.Equal(1, StatsAndAchievements.getInstance.spidersKilled);
            Assert.Contains(Object.FindObjectsOfType<GiveItemNew>(), item => item.itemId == 295);
        }
    }
}
