/*
 * Tests in this file start the Game scene in a Play session and run it for 1.5 seconds. Each then
 * finds one creature and provokes it, either with player input written as a Type script or by
 * calling TakeDamage directly. After advancing time with Run, it checks health, kill counters,
 * drops, layer, sprite alpha or height. Each test disposes its own session through using, so no
 * scene state carries over from one test to the next.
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

            // At most 40 rounds of stepping toward the spider, pressing j and waiting; the loop
            // ends early once its health reaches 0, so a miss only costs another round.
            for (int i = 0; i < 40 && spider.health > 0; i++)
                play.Type((spider.transform.position.x < Player.Position.x ? "a" : "d") + ":0.05 j wait:0.5");
            play.Run(1);

            Assert.Equal(0, spider.health);
            Assert.Equal(1, EntitiesManager.GetKillCount(EntityNameID.Spider));
            Assert.Equal(1, StatsAndAchievements.getInstance.spidersKilled);
            Assert.Contains(Object.FindObjectsOfType<GiveItemNew>(), item => item.itemId == 295);
        }

        [Fact]
        public void AGweedSetToRespawnFadesWhenKilledAndComesBackWholeOnItsOwnLayer()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            var gweed = GameObject.Find("Gweed Controller").GetComponent<GweedHealth>();
            gweed.respawn = true;
            gweed.randomRespawnTime = new Vector2(20, 20);
            int layer = gweed.gameObject.layer;
            gweed.TakeDamage(1000);
            // Twelve seconds falls inside the 20-second respawn wait, so the gweed is seen while
            // dead; the further nine seconds below make 21 in all, past that wait.
            play.Run(12);
            Assert.Equal(28, gweed.gameObject.layer);
            Assert.True(gweed.GetComponent<SpriteRenderer>().color.a < 1);

            play.Run(9);
            Assert.True(gweed != null);
            Assert.False(gweed.isDead);
            Assert.Equal(layer, gweed.gameObject.layer);
            Assert.Equal(1, gweed.GetComponent<SpriteRenderer>().color.a);
        }

        [Fact]
        public void AToucanKilledInTheAirFalls()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            var toucan = Object.FindObjectsOfType<ToucanHealth>(true).Single();
            // the player comes near its nest, which wakes it
            Player.GameObject.transform.position = new Vector3(toucan.RespawnPoint.position.x, -0.1f, 0);
            play.Run(1);
            Assert.True(toucan.gameObject.activeInHierarchy);
            var body = toucan.GetComponent<Rigidbody2D>();
            // Zeroing the velocity first means the drop measured below comes from the death and
            // not from earlier flight.
            body.velocity = Vector2.zero;
            float height = toucan.transform.position.y;
            toucan.TakeDamage(1000);
            play.Run(0.5f);
            Assert.True(toucan.transform.position.y < height - 0.5f);
        }
    }
}
