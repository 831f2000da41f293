using System.Collections.Generic;
using UnityEngine;
using VelsaVel.EasyInventory;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The ground from x 200 to 240, and on it from x 205: the item spawner with the items it picks from
        /// (205–219), and a berry bush (221) that drops berries when picked and grows back.</summary>
        static partial void Spawners()
        {
            // the way goes on past the ground's end at x 200, to 240
            Solid("Market Ground", new Vector2(220, -1.6f), new Vector2(40, 1));
            // the spawner shows a few of its items at random and goes after 5 seconds; the items stay, each its own object
            var spawner = Make("Item Spawner", null, typeof(ItemSpawner)).GetComponent<ItemSpawner>();
            spawner.transform.position = new Vector3(208, 0, 0);
            float x = 205;
            foreach (var (item, count) in new[] { ("Red Pepper", 5), ("Garlic", 4), ("Onion", 6), ("Cave Flower", 7), ("Healing Apple", 7) })
                for (int i = 1; i <= count; i++, x += 0.5f)
                    Set(spawner, item.Replace(" ", "") + i, PlacedItem(item, new Vector3(x, -0.6f, 0)));

            var bush = Make("Berry Bush", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource), typeof(GiveItemNew));
            bush.transform.position = new Vector3(221, -0.4f, 0);
            bush.GetComponent<BoxCollider2D>().isTrigger = true;
            bush.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            var berries = bush.GetComponent<GiveItemNew>();
            berries.guid = "berry-bush";
            berries.itemId = (int)ItemNameID.Berries;
            // picked, it hides until it grows back, and drops a berry and a currant berry beside it
            berries.destroy = false;
            berries.respawn = true;
            berries.respawnTime = new Vector2(60, 90);
            berries.dropItemsOnCollect = true;
            berries.dropItems = new List<ItemContainer> { new ItemContainer((int)ItemNameID.Berries, new Vector2(1, 1)), new ItemContainer((int)ItemNameID.CurrantBerries, new Vector2(1, 1)) };
            Fill(bush);
        }

        /// <summary>An item placed in the world from its prefab: it lies where put, not tossed out as a drop is.</summary>
        static GameObject PlacedItem(string name, Vector3 at)
        {
            var item = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/Items/" + name), at, Quaternion.identity);
            item.GetComponent<GiveItemNew>().prefabItem = false;
            return item;
        }
    }
}
