using System;
using System.Linq;
using UnityEngine;
using VelsaVel.EasyInventory;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The ranged weapons in the player's hand, each shown and used while its item is equipped: the bow
        /// with its arrows (the Weapon slot holds the bow, the Tool slot the arrows), the tomahawk and the knife.</summary>
        static partial void Weapons()
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            var hand = player.GetComponentInChildren<PlayerItemsManager>(true).transform;
            // the bow's and the throwing weapons' attack animations draw the string and let go: the one start-side
            // attack clip carries their events (a weapon that throws nothing ignores them)
            var clip = player.GetComponent<AttackClip>().clip;
            clip.AddEvent(new AnimationEvent { functionName = "SetBowStringFollowHand", intParameter = 1, time = 0.05f });
            clip.AddEvent(new AnimationEvent { functionName = "ThowItem", time = 0.25f });
            clip.AddEvent(new AnimationEvent { functionName = "SetBowStringFollowHand", intParameter = 0, time = 0.25f });

            // what leaves the hand starts in front of the player, low enough to meet a creature on the ground
            var low = new Vector3(-0.4f, -0.5f, 0);
            var bow = Held<PlayerWeaponBow>("bow", hand, ItemNameID.Bow, ItemType.Weapon, Vector3.zero);
            var bowString = Add<LineRenderer>("string", bow.transform);
            bowString.useWorldSpace = false;
            bowString.SetPositions(new[] { new Vector3(0, 0.4f, 0), Vector3.zero, new Vector3(0, -0.4f, 0) });
            var arrows = Make("arrows", bow.transform);
            Set(bow, "arrowsBase", arrows);
            // each shot takes an arrow from the Tool slot
            Set(bow, "removeItemOnAction", true);
            Set(bow, "removeItemOnActionHasCustomType", true);
            Set(bow, "removeItemOnActionCustomType", ItemType.Tool);
            var arrow = Held<PlayerWeapon>("wooden-arrow", arrows.transform, ItemNameID.WoodenArrow, ItemType.Tool, low);
            Set(arrow, "canAttack", false);
            Throws(arrow, "Prefabs/Arrow", false);
            Throws(Held<PlayerWeapon>("tomahawk", hand, ItemNameID.Tomahawk, ItemType.Weapon, low), "Prefabs/Tomahawk", true);
            Throws(Held<PlayerWeapon>("knife", hand, ItemNameID.Knife, ItemType.Weapon, low), "Prefabs/Knife", true);
        }

        /// <summary>A weapon held while its item is in the given equipment slot; what it throws does the harm.</summary>
        static T Held<T>(string name, Transform parent, ItemNameID item, ItemType slot, Vector3 at) where T : PlayerWeapon
        {
            var held = Make(name, parent, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(T));
            held.transform.localPosition = at;
            held.GetComponent<BoxCollider2D>().isTrigger = true;
            var weapon = held.GetComponent<T>();
            Set(weapon, "itemNameID", item);
            Set(weapon, "restrictEquipSlot", true);
            Set(weapon, "restrictEquipSlotType", slot);
            Set(weapon, "giveDamage", false);
            Set(weapon, "renderer", held.GetComponent<SpriteRenderer>());
            held.SetActive(false);
            return weapon;
        }

        static void Throws(PlayerWeapon weapon, string prefab, bool leavesHand)
        {
            Set(weapon, "hasRelatedPrefab", true);
            Set(weapon, "relatedPrefab", Resources.Load<GameObject>(prefab));
            Set(weapon, "relatedPrefabToBeInstantiatedOnActionTriggered", true);
            Set(weapon, "removeItemOnAction", leavesHand);
        }
    }

    public static partial class Assets
    {
        /// <summary>What the ranged weapons throw: the arrow, the tomahawk and the knife, each flying from the hand.</summary>
        static partial void WeaponAssets()
        {
            Prefab("Prefabs/Arrow", () =>
            {
                var arrow = Thrown("Arrow", new Vector2(0.6f, 0.1f), typeof(PlayerArrow));
                arrow.GetComponent<PlayerArrow>().rigidbody2d = arrow.GetComponent<Rigidbody2D>();
                Fill(arrow);
                return arrow;
            });
            Prefab("Prefabs/Tomahawk", () =>
            {
                var tomahawk = Thrown("Tomahawk", new Vector2(0.4f, 0.4f), typeof(Tomahawk), typeof(DamageEntity));
                // flies away from the player's front, which is at -x while the scale is positive
                Set(tomahawk.GetComponent<Tomahawk>(), "throwStrength", new Vector2(-12, 1));
                HurtsWith(tomahawk.GetComponent<DamageEntity>(), ItemNameID.Tomahawk, true);
                // its handle lands on the ground (layer 28 meets only the ground) where its blade misses
                var handle = Add<BoxCollider2D>("Handle", tomahawk.transform);
                handle.size = new Vector2(0.3f, 0.3f);
                handle.gameObject.layer = 28;
                Fill(tomahawk);
                return tomahawk;
            });
            Prefab("Prefabs/Knife", () =>
            {
                var knife = Thrown("Knife", new Vector2(0.4f, 0.15f), typeof(Knife));
                Set(knife.GetComponent<Knife>(), "throwStrength", new Vector2(12, 1));
                // it hurts once and turns back into the knife item lying there (Knife.ChangeItem)
                HurtsWith(knife.GetComponent<Knife>(), ItemNameID.Knife, false);
                Fill(knife);
                return knife;
            });
        }

        static GameObject Thrown(string name, Vector2 size, params Type[] scripts)
        {
            var thrown = Make(name, null, new[] { typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource) }.Concat(scripts).ToArray());
            var box = thrown.GetComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = size;
            return thrown;
        }

        static void HurtsWith(DamageEntity damage, ItemNameID item, bool singleUse)
        {
            Set(damage, "useItemDamage", true);
            Set(damage, "itemNameID", item);
            Set(damage, "singleUse", singleUse);
        }
    }
}
