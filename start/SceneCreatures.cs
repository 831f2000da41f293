using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;
using static Start.Wiring;
using Object = UnityEngine.Object;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The player's attack (the hand that holds the equipped weapon) and a sword to hold, a boar beside the
        /// player, and the creature area far to the left: every kind of creature, one every <see cref="Creatures.Spacing"/> units.</summary>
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
            // on the player's layer, as the player's parts are: creatures on layers 19 and 20 meet only that one
            weapon.layer = 8;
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

            // the creature area: ground of its own under a row of every kind, flyers above it, swimmers in a pool at its end
            var kinds = Start.Creatures.Placed;
            float end = Start.Creatures.First - kinds.Length * Start.Creatures.Spacing;
            Solid("Creature Ground", new Vector2((Start.Creatures.First + end) / 2, -1.6f), new Vector2(Start.Creatures.First - end + 40, 1));
            int swimmers = kinds.Count(k => k.Height == Start.Creatures.Swim);
            var pool = Zone("Creature Pool", null, end + (swimmers + 1) * Start.Creatures.Spacing / 2, 0.4f, 1, 1, typeof(SpriteRenderer), typeof(Water));
            pool.layer = 4;
            // its sprite spans the water: the shark swims to points in it
            pool.GetComponent<SpriteRenderer>().sprite = Sprite.Blank("pool");
            pool.transform.localScale = new Vector3(swimmers * Start.Creatures.Spacing, 3, 1);
            Fill(pool);
            for (int i = 0; i < kinds.Length; i++)
                Start.Creatures.Build(kinds[i], Start.Creatures.First - i * Start.Creatures.Spacing);
        }
    }

    public static partial class Assets
    {
        /// <summary>The creatures that the game makes by path or through the entity database, and what creatures throw or leave.</summary>
        static partial void CreatureAssets()
        {
            Resources.Register("entity-database", () =>
            {
                var database = ScriptableObject.CreateInstance<EntityDatabase>();
                // an entity of each EntityNameID, with the prefab of the first kind of that id
                var definitions = Enum.GetValues<EntityNameID>().Where(id => id != EntityNameID.NULL).Select(id =>
                {
                    var definition = new EntityDefinition((int)id, id.ToString(), Sprite.Blank(id.ToString()));
                    var kind = Creatures.Kinds.FirstOrDefault(k => k.Values.Contains(id));
                    if (kind != null) Set(definition, "prefab", Resources.Load<GameObject>("Prefabs/Creatures/" + kind.Name));
                    return definition;
                }).ToArray();
                Set(Get(database, "entitiesDetails"), "definitions", definitions);
                // and the damage types, as the DamageType enum generated from them names them
                Set(Get(database, "damageTypes"), "values", Enum.GetValues<DamageType>().Where(t => t != DamageType.NULL).Select(t => new VelsaVel.Utilities.EnumCodeValue(t.ToString(), (int)t)).ToArray());
                return database;
            });
            foreach (var kind in Creatures.Kinds)
            {
                var k = kind;
                Prefab("Prefabs/Creatures/" + k.Name, () => Creatures.Build(k, 0));
            }
            Prefab("Prefabs/MiniSkyBird", () => Creatures.Build(Creatures.Kinds.First(k => k.Name == "Mini Sky Bird Controller"), 0));
            Prefab("Prefabs/FlorpMinion", () => Creatures.Build(Creatures.Kinds.First(k => k.Name == "Florp Minion"), 0));
            Prefab("Prefabs/Dart", () =>
            {
                var dart = Thrown("Dart", typeof(Dart));
                // it flies at 15 units a second, fast enough to reach the player before it falls
                dart.GetComponent<Dart>().SpeedX = 15;
                return dart;
            });
            Prefab("Prefabs/Slime Ball", () => Thrown("Slime Ball", typeof(SpikeBall)));
            Prefab("Prefabs/Energy", () =>
            {
                var energy = Make("Energy", null, typeof(SpriteRenderer), typeof(Animator), typeof(Energy));
                AttackClip.Add(energy, ": Destroy@1");
                Fill(energy);
                return energy;
            });
            Prefab("Prefabs/Mini Beehive", () =>
            {
                var hive = Thrown("Mini Beehive", typeof(MiniBeehive));
                hive.GetComponent<Rigidbody2D>().gravityScale = 1;
                return hive;
            });
        }

        /// <summary>Something a creature throws or drops: a body that flies as its code pushes it, and a trigger that hits.</summary>
        static GameObject Thrown(string name, Type script)
        {
            var thrown = Make(name, null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), script);
            thrown.GetComponent<CircleCollider2D>().isTrigger = true;
            thrown.GetComponent<CircleCollider2D>().radius = 0.25f;
            thrown.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
            Make("Hit Audio", thrown.transform, typeof(AudioSource)).SetActive(false);
            Fill(thrown);
            return thrown;
        }
    }

    /// <summary>
    /// Every kind of creature that the game holds scripts for, built by one builder from a row each: its scripts, the
    /// clips its animator plays (see <see cref="AttackClip.Add"/>), and the serialized values its code reads that the
    /// scene files kept (field, value pairs; <see cref="Span"/> and <see cref="Near"/> are taken from where it stands).
    /// </summary>
    public static class Creatures
    {
        public const float First = -40, Spacing = 10, Ground = -0.6f, Air = 3, Swim = 1;

        public class Kind
        {
            public string Name, Clips;
            public float Height;
            public Type[] Scripts;
            public object[] Values;
        }

        /// <summary>A span of x around where the creature stands (bounds that its code keeps it in).</summary>
        public struct Span { public float From, To; }
        /// <summary>A point near where the creature stands (x from it, y above the ground), as a Vector2 or Vector3 field
        /// wants it (a float field takes its x).</summary>
        public struct Near { public float X, Y; }

        static Span S(float from, float to) => new Span { From = from, To = to };
        static Near P(float x, float y = 0) => new Near { X = x, Y = y };
        static Kind K(string name, float height, string clips, Type[] scripts, params object[] values)
            => new Kind { Name = name, Height = height, Clips = clips, Scripts = scripts, Values = values };
        static Type[] T(params Type[] t) => t;

        // values that are found when the creature is built: itself, a child, a prefab, the pool it swims in
        static readonly Func<GameObject, object> Self = g => g, Pool = g => GameObject.Find("Creature Pool");
        static Func<GameObject, object> Child(int i) => g => g.transform.GetChild(i).gameObject;
        static Func<GameObject, object> Load(string path) => g => Resources.Load<GameObject>(path);

        /// <summary>A body of the given mass, for a kind whose code jumps, walks or is knocked back with forces meant for one.</summary>
        static Action<GameObject> Heavy(float mass) => g => g.GetComponent<Rigidbody2D>().mass = mass;

        /// <summary>A swarm's body, which flies through the player and its fellows (a hive lets out many at once, where the
        /// player stands).</summary>
        static readonly Action<GameObject> Swarm = g => g.GetComponent<CircleCollider2D>().isTrigger = true;

        /// <summary>A place of the creature's own beside it (a home, a nest), given to the fields named.</summary>
        static Action<GameObject> Mark(string name, string tag, params string[] fields) => g =>
        {
            var mark = new GameObject(name);
            mark.transform.position = g.transform.position;
            if (tag != null) mark.tag = tag;
            foreach (var f in fields) Put(g, f, mark, 0);
        };

        /// <summary>A place the creature stands in, whose local x its code keeps it in (the monkey's tree fort, 2.4 to 5.1).</summary>
        static Action<GameObject> Within(string name) => g =>
        {
            var place = new GameObject(name);
            place.transform.position = g.transform.position;
            g.transform.SetParent(place.transform, true);
        };

        /// <summary>The points of a path the creature walks or swims along, x from where it stands.</summary>
        static Action<GameObject> Path(string field, params float[] xs) => g =>
            ((List<Vector2>)Field(g, field).GetValue(Owner(g, field))).AddRange(xs.Select(x => (Vector2)g.transform.position + new Vector2(x, 0)));

        // the clips of the two families' attacks: the bite lands a quarter second in, the attack ends at half a second
        const string Bite = "Attacking: GiveDamage@.25 ResetAttack@.5", Bite2021 = "attack: GiveDamage@.25 ResetAttack@.5";
        const string Strike = "Attacking: Attack@.25 ResetAttack@.5", Lunge = "Attacking: AttackAllowed(0)@0 Attack@.25 AttackAllowed(1)@.5";

        /// <summary>Every kind, in the order they stand in the creature area: walkers, then flyers, then swimmers in the pool.</summary>
        public static readonly Kind[] Kinds =
        {
            K("Spider", 0, Bite, T(typeof(Spider)), "entityNameID", EntityNameID.Spider),
            K("Spider 2021", 0, Bite2021, T(typeof(Spider2021)), "entityNameID", EntityNameID.Spider, Drops(ItemNameID.SpiderHair)),
            K("Scorpion", 0, Bite, T(typeof(Scorpion)), "entityNameID", EntityNameID.Scorpion),
            K("Scorpion 2021", 0, Bite2021, T(typeof(Scorpion2021)), "entityNameID", EntityNameID.Scorpion, Drops(ItemNameID.ScorpionStinger)),
            K("Tutorial Scorpion", 0, "", T(typeof(ScorpionController), typeof(ScorpionHealth), typeof(ScorpionAttack)), "entityNameID", EntityNameID.Scorpion, "Enemy", Self, Drops(ItemNameID.ScorpionStinger)),
            K("Rex Lizard", 0, Bite2021, T(typeof(RexLizard)), "entityNameID", EntityNameID.RexLizard, Drops(ItemNameID.RawSteak)),
            K("Lizard", 0, Strike, T(typeof(LizardController), typeof(LizardHealth)), "followRange", 8f, Drops(ItemNameID.RawSteak)),
            K("Crab", 0, Strike, T(typeof(CrabbyController), typeof(CrabbyHealth)), "followRange", 8f, "jumpRadius", 3f, "randomJumpHeight", new Vector2(300, 400), "dropAmount", new Vector2(1, 2)),
            K("Worm", 0, ": GoPlaces@.5", T(typeof(WormController), typeof(WormHealth)), Heavy(4), "bounds", S(-5, 5), "attackCooldown", 1f, Drops(ItemNameID.WormBit)),
            K("Slug", 0, "", T(typeof(SlugController), typeof(SlugHealth)), Heavy(4), "bounds", S(-4, 4), Drops(ItemNameID.Slime)),
            K("Larva", 0, Bite + "; Walking: Move@.5", T(typeof(Larva)), Drops(ItemNameID.WormBit)),
            K("Slime", 0, "Attacking: GiveDamage@.25 ResetAttack@.5; Walking: MoveSludge@.5", T(typeof(Slime)), Drops(ItemNameID.Slime), "bounds", S(-6, 6), "attackRangeIsTrigger", false, "customAttackRange", 20f, "slimeBall", Load("Prefabs/Slime Ball")),
            K("Red Slime", 0, Bite2021, T(typeof(RedSlime)), Drops(ItemNameID.Slime)),
            K("Baby Slime", 0, "", T(typeof(BabySlime), typeof(BabySlimeHealth)), Drops(ItemNameID.Slime), "MinX", P(-6), "MaxX", P(6), "MinmaxSpeed", 2f, "MaxmaxSpeed", 4f),
            K("Frog", 0, "", T(typeof(FrogController), typeof(FrogHealth)), "points", new[] { P(-4), P(4) }, Drops(ItemNameID.RawSteak)),
            K("Snoki", 0, "", T(typeof(SnokiController), typeof(SnokiHealth)), "pointAPointB", S(-5, 5), "home", P(0)),
            K("Shroom", 0, "Open: AttackAllowed@.3; !Open: AttackNotAllowed@0", T(typeof(ShroomController), typeof(ShroomHealth)), "attackDamage", 8, "closeRange", 6f, Drops(ItemNameID.CaveFlower)),
            K("Spicket", 0, Bite, T(typeof(Spicket)), Drops(ItemNameID.SpiderSilk)),
            K("Spicket Controller", 0, Strike, T(typeof(SpicketController), typeof(SpicketHealth)), "followRange", 8f, "fixGravRadius", 4f, "dropItem", true, "dropID", 296, "dropAmount", new Vector2(1, 1)),
            K("Larva Crawler", 0, "", T(typeof(CrawlerController), typeof(CrawlerHealth)), Drops(ItemNameID.WormBit)),
            K("Blortz", 0, Bite, T(typeof(Blortz)), Drops(ItemNameID.Slime), "followRange", 10f, "bounds", S(-5, 5)),
            K("Blorz", 0, "Attacking: Attack@.25 ResetAttackAnim@.5", T(typeof(BlorzController), typeof(BlorzHealth)), Drops(ItemNameID.Slime), "followRange", 10f, "bounds", S(-5, 5), "attackDamage", 10, "timeBetweenAttacks", 1f),
            K("Morphus", 0, Bite, T(typeof(Morphus)), "size", Size.Medium),
            K("Dark Being", 0, Bite + "; Jump!: Jump@.2", T(typeof(DarkBeing)), Drops(ItemNameID.Cloth)),
            K("Florp", 0, Bite, T(typeof(Florp)), Heavy(5), "jumpingAudio", Child(1)),
            K("Florp Controller", 0, "", T(typeof(FlorpController), typeof(FlorpHealth), typeof(FlorpAttack)), Heavy(5), "FollowRadius", 10f, "randomSpeed", new Vector2(3, 5), "jumpHeight", 2300f),
            K("Florp Minion", 0, "", T(typeof(FlorpController), typeof(FlorpHealth), typeof(FlorpAttack)), Heavy(5), "minion", true, "attackDamage", 10, "randomSpeed", new Vector2(3, 5), "jumpHeight", 2300f),
            K("Gweed", 0, Bite, T(typeof(Gweed)), Drops(ItemNameID.HealingLeaves), "bounds", S(-8, 8)),
            K("Gweed Controller", 0, "", T(typeof(GweedController), typeof(GweedHealth)), Drops(ItemNameID.HealingLeaves), "maxSpeed", 5f, "scareRadius", 6f, "frightForce", new Vector2(150, 300), "minAndMaxCords", S(-8, 8), Mark("Gweed Home", "GH")),
            K("Umbee", 0, Bite, T(typeof(Umbee)), Drops(ItemNameID.Berries), "bounds", S(-6, 6)),
            K("Zambee", 0, Bite, T(typeof(Zambee)), Drops(ItemNameID.Honey), "bounds", S(-6, 6)),
            K("Zambee Controller", 0, "", T(typeof(ZambeeController), typeof(ZambeeHealth)), "bounds", S(-6, 6), Drops(ItemNameID.Honey)),
            K("Frosty", 0, "Attacking: RandomizeAttack@0 GiveDamage@.25 ResetAttack@.5", T(typeof(Frosty)), Drops(ItemNameID.FrostyShard)),
            K("Wild Boar", 0, Bite, T(typeof(Boar)), Drops(ItemNameID.RawSteak, ItemNameID.BoarPelt), "entityNameID", EntityNameID.Boar, "bounds", S(-6, 6)),
            K("Boar 2021", 0, Bite2021, T(typeof(Boar2021)), "entityNameID", EntityNameID.Boar, Drops(ItemNameID.RawSteak, ItemNameID.BoarPelt)),
            K("Porkie", 0, Bite, T(typeof(Porkie)), Drops(ItemNameID.RawSteak), "entityNameID", EntityNameID.Porki, Path("pathAPoints", 0, 4)),
            K("Porki 2021", 0, Bite2021, T(typeof(Porki2021)), Drops(ItemNameID.RawSteak), "entityNameID", EntityNameID.Porki, Path("pathPoints", 0, 4)),
            K("Rino", 0, "Attacking: RandomizeAttack@0 GiveDamage@.25 ResetAttack@.5", T(typeof(Rino)), Drops(ItemNameID.RawSteak), "bounds", S(-6, 6)),
            K("Rino Controller", 0, "", T(typeof(RinoContoller), typeof(RinoHealth), typeof(RinoAttack)), "chargeSpeed", 7f, "walkSpeed", 3f),
            K("Rockzin", 0, "Attacking: RandomizeAttack@0 GiveDamage@.25 ResetAttack@.5", T(typeof(Rockzin))),
            K("Monkey", 0, "", T(typeof(MonkeyController), typeof(MonkeyHealth)), Drops(ItemNameID.Bananas), "IsPrefab", true, "NeedsRandom", true, Mark("Monkey Home", null, "Home"), Within("Monkey Tree Fort")),
            K("Monkey NEW", 0, Lunge, T(typeof(MonkeyNEWController), typeof(MonkeyNEWHealth)), Drops(ItemNameID.Bananas), "dartMonkey", true, "attackAllowed", true, "bounds", S(-6, 6)),
            K("Moonkee", 0, Bite2021, T(typeof(Moonkee)), Drops(ItemNameID.Bananas), "type", 1, "dartPrefab", Load("Prefabs/Dart"), "walkRandomly", true),
            K("Bat", Air, Bite, T(typeof(Bat)), "home", P(0, Air)),
            K("Bat Controller", Air, "", T(typeof(BatController), typeof(BatHealth)), Drops(ItemNameID.BatWing), Mark("Bat Home", null, "home")),
            K("Bee", Air, Bite2021, T(typeof(Bee)), "entityNameID", EntityNameID.Bee, Drops(ItemNameID.Honey), "health", 20f, "attackDamage", 2, "attackCooldown", 1.5f, Swarm),
            K("Angry Bee", Air, Bite2021, T(typeof(Bee)), "entityNameID", EntityNameID.AngryBee, "type", Bee.Type.Angry, Drops(ItemNameID.Honey), "health", 30f, "attackDamage", 4, "attackCooldown", 1.5f, Swarm),
            K("Crow", Air, Bite2021 + "; peck!:", T(typeof(Crow)), "entityNameID", EntityNameID.Crow, Drops(ItemNameID.RawBird)),
            K("Toucan", Air, Bite2021, T(typeof(Toucan)), Drops(ItemNameID.ToucanFeather)),
            K("Toucan Controller", Air, "", T(typeof(ToucanControllernew), typeof(ToucanHealth), typeof(ToucanAttack)), "Toucan", Self, "CrowAudio", Child(0), Mark("Toucan Nest", null, "hive", "RespawnPoint", "CrowPlaceholder"), (Action<GameObject>)(g =>
            {
                // the nest shows the toucan asleep at home, and wakes it when the player comes near
                var nest = g.GetComponent<ToucanControllernew>().hive.gameObject;
                nest.AddComponent<SpriteRenderer>();
                var wake = nest.AddComponent<ActivateEnemy>();
                wake.Enemy = g;
                wake.EnemyPlaceholder = nest;
                wake.EnemyAwakeAound = g.transform.GetChild(0).gameObject;
                wake.SpawnX = nest.transform.position.x;
                wake.SpawnY = nest.transform.position.y;
                var near = nest.AddComponent<BoxCollider2D>();
                near.isTrigger = true;
                near.size = new Vector2(24, 8);
            })),
            K("Sky Bird", Air, Bite, T(typeof(SkyBird)), Drops(ItemNameID.RawBird), "bounds", S(-15, 15), "miniSkyBird", Load("Prefabs/Creatures/Mini Sky Bird")),
            K("Mini Sky Bird", Air, Bite, T(typeof(MiniSkyBird)), Drops(ItemNameID.RawBird)),
            K("Mini Sky Bird Controller", Air, "", T(typeof(MiniSkyBirdController), typeof(MiniSkyBirdHealth), typeof(MiniSkyBirdAttack)), Drops(ItemNameID.RawBird)),
            K("Etle", Swim, Bite, T(typeof(Etle)), Drops(ItemNameID.Goldfish)),
            K("Piranha", Swim, "", T(typeof(PiranhaController), typeof(PiranhaHealth)), "followRange", 6f, "points", new[] { P(-3, Swim), P(3, Swim) }, "dropItemOnDeath", true, "dropId", 112),
            K("Piranha 2021", Swim, Bite2021, T(typeof(Piranha)), Path("points", -3, 3), Drops(ItemNameID.Goldfish)),
            K("Anglerfish", Swim, Lunge, T(typeof(AnglerFishController), typeof(AnglerFishHealth)), "points", new[] { P(-3, Swim), P(3, Swim) }, "dropItemOnDeath", true, "dropId", 113),
            K("Anglerfish 2021", Swim, Bite2021, T(typeof(Anglerfish)), Path("points", -3, 3), "attackPrefab", Load("Prefabs/Energy"), Drops(ItemNameID.BlueBass)),
            K("Shark", Swim, Bite2021, T(typeof(Shark2021)), "scene", Pool, Drops(ItemNameID.RawSteak)),
        };

        /// <summary>The kinds that stand in the creature area; the rest come from their makers (a sky bird, the Florp general).</summary>
        public static readonly Kind[] Placed = Kinds.Where(k => !k.Name.StartsWith("Mini Sky Bird") && k.Name != "Florp Minion").ToArray();

        /// <summary>What the creature drops on dying where its code leaves that to the scene file: one of each item, given
        /// to its family's drop list (Creature's dropItems, BaseCreature's droppableItemsNew, BaseHealth's mobDrop).</summary>
        static Action<GameObject> Drops(params ItemNameID[] items) => g =>
        {
            foreach (var c in g.GetComponents<Creature>()) { c.dropItemsOnDeath = true; c.dropItems = items.Select(id => new ItemContainer((int)id, new Vector2(1, 1))).ToList(); }
            foreach (var c in g.GetComponents<BaseCreature>()) Set(c, "droppableItemsNew", items.Select(id => new NewItemContainer(id, new Vector2Int(1, 1), new Vector2Int(1, 1))).ToList());
            foreach (var c in g.GetComponents<BaseHealth>()) { c.mobDrop = true; c.mobDropIds = items.Select(id => (int)id).ToArray(); c.mobDropItemAmounts = items.Select(id => new Vector2(1, 1)).ToArray(); }
        };

        /// <summary>Builds a creature of the kind at x: its body, the trigger its bite reaches with, its scripts and clips.</summary>
        public static GameObject Build(Kind kind, float x)
        {
            bool flies = kind.Height > 0;
            var go = Make(kind.Name, null, new[] { typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(BaseGameObejct) }.Concat(kind.Scripts).ToArray());
            go.transform.position = new Vector3(x, Ground + kind.Height, 0);
            var body = go.GetComponent<Rigidbody2D>();
            body.constraints = RigidbodyConstraints2D.FreezeRotation;
            // what walks falls at four times the world's gravity, which keeps its code's jumps and hops a few units
            // high; flyers and swimmers float
            body.gravityScale = flies ? 0 : 4;
            go.GetComponent<CircleCollider2D>().radius = 0.5f;
            var reach = go.GetComponent<BoxCollider2D>();
            reach.isTrigger = true;
            // it reaches past the body to the sides and above, not down into the ground
            reach.size = new Vector2(1.6f, 1f);
            reach.offset = new Vector2(0, 0.1f);
            // the sounds that scripts find as the first children
            for (int i = 0; i < 2; i++) Make("Audio " + i, go.transform, typeof(AudioSource));
            // the save knows each creature by its id, fixed as the scene file kept it
            string guid = "creature-" + kind.Name.ToLowerInvariant().Replace(' ', '-');
            go.GetComponent<BaseGameObejct>().guid = guid;
            foreach (var c in go.GetComponents<BaseCreature>()) c.UniqueIdentifier = guid;
            for (int i = 0; i < kind.Values.Length; i++)
                if (kind.Values[i] is Action<GameObject> setup) setup(go);
                else Put(go, (string)kind.Values[i], kind.Values[++i], x);
            // what the scene files set alike on every creature: its own animator, renderer and body (an animator
            // left empty, as Creature's overrideAnim, is its own too), the player's layer and the ground's, a sound in
            // each list of sounds to pick from
            foreach (var c in go.GetComponents<MonoBehaviour>())
                for (var t = c.GetType(); t != null && t.Assembly == Game.Scripts; t = t.BaseType)
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        string n = f.Name.ToLowerInvariant();
                        if (f.FieldType == typeof(LayerMask) && ((LayerMask)f.GetValue(c)).value == 0)
                            f.SetValue(c, (LayerMask)(n.Contains("player") ? 1 << 8 : n.Contains("ground") ? 1 << 31 : 0));
                        else if ((f.FieldType == typeof(Animator) || f.FieldType == typeof(SpriteRenderer) || f.FieldType == typeof(Rigidbody2D)) && f.GetValue(c) as Object == null)
                            f.SetValue(c, go.GetComponent(f.FieldType));
                        else if (f.FieldType == typeof(AudioClipData[]) && !(f.GetValue(c) is AudioClipData[] { Length: > 0 }))
                            f.SetValue(c, new[] { new AudioClipData { clip = AudioClip.Silent(f.Name, 1), volume = 1 } });
                    }
            // the area lies beyond the distance at which creatures unload until the scene changes: they stay loaded
            foreach (var c in go.GetComponents<Creature>()) c.unloadAtDistance = false;
            foreach (var c in go.GetComponents<BaseCreature>()) Set(c, "ableToUnload", false);
            foreach (var c in go.GetComponents<BaseController>()) c.loadAndUnloadDynamically = false;
            AttackClip.Add(go, kind.Clips);
            Fill(go);
            return go;
        }

        /// <summary>Sets a serialized field on whichever of the creature's scripts has it.</summary>
        static void Put(GameObject go, string field, object value, float x)
        {
            var f = Field(go, field);
            f.SetValue(Owner(go, field), Value(value, f.FieldType, go, x));
        }

        static object Value(object value, Type type, GameObject go, float x)
        {
            if (value is Func<GameObject, object> find) value = find(go);
            if (value is Span s) return new Vector2(x + s.From, x + s.To);
            if (value is Near p) return type == typeof(float) ? x + p.X : type == typeof(Vector3) ? new Vector3(x + p.X, Ground + p.Y, 0) : (object)new Vector2(x + p.X, Ground + p.Y);
            if (value is Near[] ps)
            {
                var array = Array.CreateInstance(type.GetElementType(), ps.Length);
                for (int i = 0; i < ps.Length; i++) array.SetValue(Value(ps[i], type.GetElementType(), go, x), i);
                return array;
            }
            if (value is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            if (type.IsEnum && value is int n) return Enum.ToObject(type, n);
            return value;
        }

        static Component Owner(GameObject go, string field)
            => go.GetComponents<MonoBehaviour>().FirstOrDefault(c => Field(c.GetType(), field) != null) ?? throw new MissingFieldException(go.name, field);

        static System.Reflection.FieldInfo Field(GameObject go, string field) => Field(Owner(go, field).GetType(), field);

        static System.Reflection.FieldInfo Field(Type type, string field)
        {
            for (var t = type; t != null && t.Assembly == Game.Scripts; t = t.BaseType)
            {
                var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }
    }

    /// <summary>
    /// Stands in for a state of an animator controller (an editor asset, absent): while the animator's bool (or
    /// trigger) is on, the clip plays at the animator's speed and each of its events calls the method of that name on
    /// the object, as Unity's animation events do; a trigger is used up as its clip ends. Once its Dead bool is on, the
    /// animator stays in its dead state and plays none. The player's swing is one; each kind of creature has one for each
    /// of its states that sends events.
    /// </summary>
    public class AttackClip : MonoBehaviour
    {
        public AnimationClip clip;
        /// <summary>The animator parameter that plays the clip: a bool or trigger, "!name" while it is off, "" always.</summary>
        public string parameter = "attacking";
        public bool trigger;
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

        /// <summary>Adds a clip for each state in the list: "Attacking: GiveDamage@.25 ResetAttack@.5; Jump!: Jump@.2",
        /// a parameter (ending in ! if a trigger), then its events (Method or Method(int) at a time); the clip lasts
        /// half a second, or until its last event.</summary>
        public static void Add(GameObject go, string states)
        {
            foreach (var state in states.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                var parts = state.Split(':');
                var clip = go.AddComponent<AttackClip>();
                clip.parameter = parts[0].Trim().TrimEnd('!');
                clip.trigger = parts[0].Trim().EndsWith("!");
                clip.clip = new AnimationClip { name = clip.parameter, length = 0.5f };
                foreach (var e in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    var at = e.Split('@');
                    var name = at[0].Split('(', ')');
                    var time = float.Parse(at[1], CultureInfo.InvariantCulture);
                    clip.clip.AddEvent(new AnimationEvent { functionName = name[0], time = time, intParameter = name.Length > 1 ? int.Parse(name[1]) : 0 });
                    clip.clip.length = Mathf.Max(clip.clip.length, time);
                }
            }
        }

        void Awake() => animator = GetComponent<Animator>();

        bool On => parameter == "" || (parameter.StartsWith("!") ? !animator.GetBool(parameter.Substring(1)) : animator.GetBool(parameter));

        void Update()
        {
            if (!animator.isActiveAndEnabled || !On || animator.GetBool("Dead"))
            {
                at = -1;
                return;
            }
            float from = at;
            at = at < 0 ? 0 : at + Time.deltaTime * animator.speed;
            foreach (var e in clip.events)
                if (e.time > from && e.time <= at) SendMessage(e.functionName, e.intParameter, SendMessageOptions.DontRequireReceiver);
            if (at >= clip.length)
            {
                at = -1;
                if (trigger) animator.ResetTrigger(parameter);
            }
        }
    }
}
