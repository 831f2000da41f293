using UnityEngine;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The hazards and zones to the far right, from x 60: water, a cold zone, a damage zone and the
        /// two lighting zones; and the player's ears and burn-out zone that the water finds by tag.</summary>
        static partial void Hazards()
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            // the water muffles the world once the player's head is under it, and puts out what burns in the hand
            Zone("Player Under Water", player.transform, 0, 0.7f, 0.3f, 0.3f).tag = "PlayerUnderWater";
            Zone("Burn Out Zone", player.transform, -0.5f, 0, 0.4f, 0.4f).tag = "BurnOutZone";

            var splashes = Make("Splash Pool", null, typeof(SplashPool)).GetComponent<SplashPool>();
            for (int i = 0; i < 3; i++) Make("Splash " + i, splashes.transform, typeof(AudioSource));
            Fill(splashes.gameObject);

            var water = Zone("Water", null, 63, 0.4f, 6, 3, typeof(Water));
            water.layer = 4;
            Fill(water);

            Fill(Zone("Cold Zone", null, 71, 0.9f, 6, 4, typeof(ColdZone)));

            var thorns = Zone("Thorns", null, 77, -0.6f, 2, 1, typeof(DamageEntity)).GetComponent<DamageEntity>();
            Set(thorns, "affectPlayer", true);
            Set(thorns, "rawDamageAmount", 5);
            Set(thorns, "singleUse", false);
            Fill(thorns.gameObject);

            // a dark place whose ambient light goes out inside, and a lamp whose light comes on near it
            var dark = Zone("Lighting", null, 82, 0.9f, 4, 4, typeof(global::Lighting)).GetComponent<global::Lighting>();
            dark.AmbLight = Make("Ambient Light", null, typeof(Light));
            var lamp = Zone("Lamp", null, 88, 0.9f, 4, 4, typeof(Lighting2)).GetComponent<Lighting2>();
            lamp.LanternLight = Make("Lantern Light", lamp.transform, typeof(Light));
            lamp.LanternLight.SetActive(false);
        }

        /// <summary>A trigger box of the given centre and size.</summary>
        static GameObject Zone(string name, Transform parent, float x, float y, float width, float height, params System.Type[] scripts)
        {
            var zone = Make(name, parent, scripts);
            zone.transform.localPosition = new Vector3(x, y, 0);
            var box = zone.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(width, height);
            return zone;
        }
    }
}
