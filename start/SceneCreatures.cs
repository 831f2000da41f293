using UnityEngine;
using VelsaVel.EasyInventory;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The player's attack (the hand that holds the equipped weapon) and a sword to hold, and a boar beside the player.</summary>
        static partial void Creatures()
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            var attack = player.AddComponent<PlayerAttack>();
            var clip = player.AddComponent<AttackClip>();
            clip.clip = AttackClip.Swing();
            var hand = Make("Hand", player.transform, typeof(PlayerItemsManager));
            // the player is drawn facing left: its front is at -x until it turns
            hand.transform.localPosition = new Vector3(-0.5f / player.transform.localScale.x, 0, 0);
            // the hand keeps world sizes, whatever the player's scale
            hand.transform.localScale = new Vector3(1 / player.transform.localScale.x, 1 / player.transform.localScale.y, 1);
            // the generic weapon: shows and swings whatever item the Weapon slot holds
            var weapon = Make("generic-weapon", hand.transform, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(PlayerWeapon));
            var reach = weapon.GetComponent<BoxCollider2D>();
            reach.isTrigger = true;
            reach.size = new Vector2(1.2f, 1.2f);
            reach.offset = new Vector2(-0.4f, 0);
            var held = weapon.GetComponent<PlayerWeapon>();
            Set(held, "isGeneric", true);
            Set(held, "restrictEquipSlot", true);
            Set(held, "restrictEquipSlotType", ItemType.Weapon);
            Set(held, "dynamicallyUpdateSprite", true);
            Set(held, "renderer", weapon.GetComponent<SpriteRenderer>());
            Set(attack, "genericWeapon", held);
            Set(attack, "hand", hand.transform);
            weapon.SetActive(false);
            // a sword lying beside the player, to be picked up (E) into the empty Weapon slot
            var sword = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/Items/Wooden Sword"), new Vector3(-1.5f, -0.6f, 0), Quaternion.identity);
            sword.GetComponent<GiveItemNew>().prefabItem = false;   // placed, not tossed out as a drop is
            // the save knows it by its id, and that it is gone once taken
            var swordId = sword.GetComponent<BaseGameObejct>();
            swordId.guid = "wooden-sword-by-the-player";
            swordId.register = swordId.registerDestroy = true;

            var boar = Make("Boar", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(BaseGameObejct), typeof(IgnoreCollisionPlayer), typeof(PassiveBoarController), typeof(BoarHealth));
            // the save knows the boar by its id, fixed as the scene file kept it
            boar.GetComponent<BaseGameObejct>().guid = "boar-by-the-player";
            boar.transform.position = new Vector3(-3, -0.6f, 0);
            boar.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            boar.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.8f);
            // the player walks through it; it grazes where it stands until hurt
            boar.GetComponent<PassiveBoarController>().Allowed = false;
            boar.GetComponent<PassiveBoarController>().Boar = boar;
            boar.GetComponent<BoarHealth>().Boar = boar;
            Fill(boar);
        }
    }

    /// <summary>
    /// Stands in for the attack state of the player's animator controller (an editor asset, absent): while the
    /// animator's "attacking" bool is on, the swing plays at the animator's speed and each of its events calls the
    /// method of that name on the player, as Unity's animation events do.
    /// </summary>
    public class AttackClip : MonoBehaviour
    {
        public AnimationClip clip;
        Animator animator;
        float at = -1;

        /// <summary>Half a second: the cooldown starts, the blade hurts from 0.15 to 0.35 s, and the cooldown ends.</summary>
        public static AnimationClip Swing()
        {
            var swing = new AnimationClip { name = "attack", length = 0.5f };
            swing.AddEvent(new AnimationEvent { functionName = "attackCooldownFalse", time = 0 });
            swing.AddEvent(new AnimationEvent { functionName = "attackTrue", time = 0.15f });
            swing.AddEvent(new AnimationEvent { functionName = "attackFalse", time = 0.35f });
            swing.AddEvent(new AnimationEvent { functionName = "attackCooldownTrue", time = 0.5f });
            return swing;
        }

        void Awake() => animator = GetComponent<Animator>();

        void Update()
        {
            if (!animator.isActiveAndEnabled || !animator.GetBool("attacking"))
            {
                at = -1;
                return;
            }
            float from = at;
            at = at < 0 ? 0 : at + Time.deltaTime * animator.speed;
            foreach (var e in clip.events)
                if (e.time > from && e.time <= at) SendMessage(e.functionName, e.intParameter, SendMessageOptions.DontRequireReceiver);
            if (at >= clip.length) at = -1;
        }
    }
}
