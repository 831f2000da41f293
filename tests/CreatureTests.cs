using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class CreatureTests
    {
        [Fact]
        public void BoarDeathDropsItsSteaksAndPeltThroughExtras()
        {
            using var play = new Play("Game");

            var boar = new GameObject("Boar");
            boar.SetActive(false);
            boar.transform.position = new Vector3(500f, 0f, 0f);
            boar.AddComponent<BaseGameObejct>();
            boar.AddComponent<Animator>();
            boar.AddComponent<PassiveBoarController>();
            var health = boar.AddComponent<BoarHealth>();
            health.Boar = boar;
            health.Audio = new GameObject("Audio");
            health.Hit1 = new GameObject("Hit1");
            health.Hit2 = new GameObject("Hit2");
            health.Hit3 = new GameObject("Hit3");
            health.Die = new GameObject("Die");
            boar.SetActive(true);

            health.TakeDamage(health.startingHealth);
            play.Run(0.1f);

            var names = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject.name).ToList();
            Assert.True(health.isDead);
            Assert.InRange(names.Count(n => n.StartsWith("Raw Steak")), 2, 4);
            Assert.Equal(1, names.Count(n => n.StartsWith("Boar Pelt")));
        }
    }
}
