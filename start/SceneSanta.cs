using UnityEngine;
using UnityStandIn;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The way from x 240 to 270 with a cabin at x 250 (its room 20 below, through SwitchScene doors, F), where
        /// the milk and the cookie (a gingerbread formonger) are left out for Santa (SantaHelper). Santa waits at x 262: at
        /// night, with both left out, he walks in by the cabin's door, eats them, leaves his gift (five money bags when
        /// opened) and goes back.</summary>
        static partial void Santa()
        {
            // the way goes on past x 240, to 270
            Solid("East Ground", new Vector2(255, -1.6f), new Vector2(30, 1));
            Solid("East End", new Vector2(270.5f, 4), new Vector2(1, 12)); // where the way ends, a wall

            Room("Cabin", new Vector2(250, -20), 10);
            var outside = Make("Cabin Door", null, typeof(Animator), typeof(AudioSource), typeof(SwitchScene));
            outside.transform.position = new Vector3(250, -0.1f, 0);
            Door(outside, "", new Vector2(250, -20.1f));
            var inside = Make("Cabin Exit", null, typeof(Animator), typeof(AudioSource), typeof(SwitchScene));
            inside.transform.position = new Vector3(250, -20.1f, 0);
            Door(inside, "", new Vector2(250, -0.1f));
            var table = Make("Santa Helper", null, typeof(BoxCollider2D), typeof(SantaHelper));
            table.transform.position = new Vector3(250, -20.5f, 0);
            table.GetComponent<BoxCollider2D>().isTrigger = true;
            table.GetComponent<BoxCollider2D>().size = new Vector2(9, 2);
            // on the layer that meets every other, as the items lying in the world meet few
            table.layer = IgnoreLayerCollision.collideAll;

            // Santa's place is his parent's point (-26.66, -51.98), where he waits and goes back to: on the way at x 262
            var place = Make("Santa's Place", null);
            place.transform.position = new Vector3(262 + 26.66f, -0.1f + 51.98f, 0);
            var santa = Make("Santa", place.transform, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource));
            santa.transform.localPosition = new Vector3(-26.66f, -51.98f, 0);
            santa.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            santa.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.8f);
            // his footsteps, the first child, heard while he walks
            Make("Walk Audio", santa.transform, typeof(AudioSource)).SetActive(false);
            var script = santa.AddComponent<global::Santa>();
            script.outsideDoor = outside.GetComponent<SwitchScene>();
            script.insideDoor = inside.GetComponent<SwitchScene>();
            script.giftPrefab = Engine.BuildAsset(GiftPrefab);
            Fill(santa);
            // the player walks through him (the people's layer), and so does the dog
            foreach (var part in santa.GetComponentsInChildren<Transform>(true)) part.gameObject.layer = 12;
            var ignore = santa.AddComponent<IgnoreCollisionPlayer>();
            ignore.ignoreSanta = false;
            ignore.ignoreDoggie = true;
        }

        /// <summary>Santa's gift: it rests on the floor (the player walks through it) and opens with Interact beside it,
        /// dropping five of the money bags that a level-up drops.</summary>
        static GameObject GiftPrefab()
        {
            var gift = Make("Gift", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource), typeof(Gift), typeof(IgnoreCollisionPlayer));
            gift.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            gift.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            var near = gift.AddComponent<BoxCollider2D>();
            near.isTrigger = true;
            near.size = new Vector2(2, 2);
            gift.GetComponent<Gift>().majorCashBag = Resources.Load<GameObject>("Prefabs/Items/MoneyBag");
            return gift;
        }
    }
}
