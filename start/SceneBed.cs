using UnityEngine;
using VelsaVel.EasyInventory;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>Where the player falls asleep in the crumpet dream, and where it is left.</summary>
        const float DreamX = 165, DreamY = 40;

        /// <summary>Sleep and dreams: a bedroll at x 156 (E for its options in the options popup, Z at night sleeps
        /// there), the creepy dude that waking up sends away, the sky that the sun colours, and the crumpet dream up
        /// in the sky above the bedroll, which the player leaves by walking right into its way out.</summary>
        static partial void Bed()
        {
            var bed = Make("Bedroll", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource), typeof(GiveItemNew), typeof(InteractableBedItem));
            bed.transform.position = new Vector3(156, -0.6f, 0);
            var area = bed.GetComponent<BoxCollider2D>();
            area.isTrigger = true;
            area.size = new Vector2(2, 1);
            bed.GetComponent<GiveItemNew>().itemId = (int)ItemNameID.Bedroll;
            Set(bed.GetComponent<InteractableBedItem>(), "giveItem", bed.GetComponent<GiveItemNew>());
            Fill(bed);

            // the creepy dude in his place beside the bedroll (its bounds are his sprite's); his money is the dream's bag
            var place = Make("Creepy Dude's Place", null, typeof(SpriteRenderer));
            place.GetComponent<SpriteRenderer>().sprite = Sprite.Blank("creepy dude's place");
            place.transform.position = new Vector3(160, 1, 0);
            place.transform.localScale = new Vector3(4, 5, 1);
            var dude = Make("Creepy Dude", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource));
            Make("Walk Audio", dude.transform, typeof(AudioSource));
            dude.transform.position = new Vector3(160, 0, 0);
            var creep = dude.AddComponent<CreepyDude>();
            creep.scene = place.GetComponent<SpriteRenderer>();
            creep.dreamMoneyBag = Object.FindObjectOfType<GameData>().dreamMoneyBag;
            Fill(dude);
            Person(dude, true);

            // the sky behind the world, coloured by the sun: by its tags (Sun) and as a sky entity (SkyManager)
            var camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<UnityEngine.Camera>();
            var sky = Make("Sky", camera.transform, typeof(SkyEntity)).GetComponent<SkyEntity>();
            sky.transform.localPosition = new Vector3(0, 0, 20);
            var day = Add<SpriteRenderer>("Day Sky", sky.transform);
            day.tag = "DaySky";
            var night = Add<SpriteRenderer>("Night Sky", sky.transform);
            night.tag = "NightSky";
            Set(sky, "dayRenderers", new System.Collections.Generic.List<SpriteRenderer> { day });
            Set(sky, "nightRenderers", new System.Collections.Generic.List<SpriteRenderer> { night });

            // the crumpet dream: a stretch of ground in the sky with its own music and light, and its way out
            var sun = Object.FindObjectOfType<global::Sun>();
            var player = GameObject.FindGameObjectWithTag("Player").transform;
            var dream = Solid("Crumpet Dream", new Vector2(DreamX + 8, DreamY - 1.5f), new Vector2(20, 1));
            Zone("Leave Dream", dream.transform, 8, 1.5f, 1, 3, typeof(LeaveDream));
            sun.dreamLight = Make("Dream Light", dream.transform, typeof(Light));
            sun.dreamLight.SetActive(false);
            var tracks = new AudioClip[5];
            tracks[0] = AudioClip.Silent("crumpet-dream", 0);
            sun.dreamSceneData = new SceneData("Player", new Vector2(DreamX, DreamY), player.localScale.y, new Vector2(DreamX, DreamY), camera.orthographicSize, tracks);
        }
    }
}
