using System;
using System.Linq;
using UnityEngine;
using VelsaVel.EasyInventory;
using static Start.Wiring;
using Object = UnityEngine.Object;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The bosses' lands, 100 below the way from x -880 to -520 (where the code of the ancient jelly and the
        /// infested monster keeps them), through a door (F) at the way's east end (x 267) that comes out at -560: east of
        /// it the Florp general's camp (-535), west of it the queen bee's hive (-615), Rokzer (-645), Veezofooz's crystal
        /// cave (-675), Big Blue's nest (-705), the ancient jelly's pool (-730) and the infested monster's grove (-860 to
        /// -785). Each waits in its place until the player wakes it as its code says.</summary>
        static partial void Bosses()
        {
            Room("Boss Lands", new Vector2(-700, Floor), 360);
            var door = Make("Boss Lands Door", null, typeof(Animator), typeof(AudioSource), typeof(SwitchScene));
            door.transform.position = new Vector3(267, -0.1f, 0);
            Door(door, "", new Vector2(-560, Floor - 0.1f));
            var exit = Make("Boss Lands Exit", null, typeof(Animator), typeof(AudioSource), typeof(SwitchScene));
            exit.transform.position = new Vector3(-558, Floor - 0.1f, 0);
            Door(exit, "", new Vector2(267, -0.1f));
            FlorpGeneralPlace(-535);
            QueenBeePlace(-615);
            RokzerPlace(-645);
            VeezofoozPlace(-675);
            BigBluePlace(-705);
            AncientJellyPlace();
            InfestedMonsterPlace();
        }

        /// <summary>The height of the bosses' lands: the player stands 0.1 below it.</summary>
        const float Floor = -100;

        /// <summary>A boss's place, the object its code moves it about in (a reset puts it back at a local position).</summary>
        static Transform Place(string name, float x, float y = Floor)
        {
            var place = Make(name, null).transform;
            place.position = new Vector3(x, y, 0);
            return place;
        }

        /// <summary>An area that a boss's code tests the player (or an item) to be in: a blank sprite spanning it.</summary>
        static SpriteRenderer Area(string name, Transform parent, Vector2 center, Vector2 size)
        {
            var area = Add<SpriteRenderer>(name, parent);
            area.sprite = Sprite.Blank(name);
            area.transform.position = center;
            area.transform.localScale = new Vector3(size.x, size.y, 1);
            return area;
        }

        /// <summary>A boss that is a Creature, built by the creature builder (its scripts, clips and values), put in its
        /// place at the given local position, twice a creature's size.</summary>
        static GameObject Boss(string name, Transform place, Vector2 at, bool flies, string clips, Type script, params object[] values)
        {
            // no respawn of the creature's own: the boss's code brings it back (or not)
            var kind = new Start.Creatures.Kind { Name = name, Height = flies ? Start.Creatures.Air : 0, Clips = clips, Scripts = new[] { script }, Values = new object[] { "respawn", false }.Concat(values).ToArray() };
            var boss = Start.Creatures.Build(kind, place.position.x + at.x);
            boss.transform.SetParent(place, true);
            boss.transform.localPosition = at;
            boss.transform.localScale = new Vector3(2, 2, 1);
            // the sound whose length its code takes
            boss.GetComponent<AudioSource>().clip = AudioClip.Silent(name, 1);
            return boss;
        }

        /// <summary>What a boss drops on dying, one of each item (chosen here).</summary>
        static Action<GameObject> BossDrops(params ItemNameID[] items) => g =>
        {
            var creature = g.GetComponent<Creature>();
            creature.dropItemsOnDeath = true;
            creature.dropItems = items.Select(id => new ItemContainer((int)id, new Vector2(1, 1))).ToList();
        };

        static Func<GameObject, object> Prefab(string path) => g => Resources.Load<GameObject>(path);

        /// <summary>The Florp general (built with the world, as the save reads it by its tag) in its camp at x: on reaching
        /// the camp its dialogue greets the player, who chooses to fight (or make a deal): its controller walks at the
        /// player, jumps and spits out florp minions, its attack bites, and it dies to the player's hits with its helmet,
        /// the ending video and the save.</summary>
        static void FlorpGeneralPlace(float x)
        {
            var general = GameObject.FindGameObjectWithTag("FlorpGeneral");
            // its place, whose local (2.618, -0.475) a respawn puts it back at
            general.transform.SetParent(Place("Florp Camp", x - 2.618f, Floor + 0.375f), false);
            general.transform.localPosition = new Vector3(2.618f, -0.475f, 0);
            general.AddComponent<FlorpGeneralAttack>();
            // the save knows it by its id: its death counts as a mob's that does not come back
            general.AddComponent<BaseGameObejct>().guid = "florp-general";
            general.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            // heavy, as its jump force (750) wants, and not pushed through the ground by its minions
            general.GetComponent<Rigidbody2D>().mass = 10;
            // its body, low enough that the minions it spits out (0.5 above it) come out over it, not inside it, and the box
            // it talks and bites within
            var body = general.AddComponent<CircleCollider2D>();
            body.radius = 0.3f;
            body.offset = new Vector2(0, -0.3f);
            var near = general.GetComponent<BoxCollider2D>();
            near.isTrigger = true;
            near.size = new Vector2(2.5f, 2);
            var controller = general.GetComponent<FlorpGeneralController>();
            // it stands still (its controller off) until the fight begins
            controller.enabled = false;
            controller.maxSpeed = 3;
            controller.jumpWithinThese = new Vector2(-10, 14);
            controller.ground = 1 << LayerMask.NameToLayer("Locations");
            controller.groundCheck = Make("Ground Check", general.transform);
            controller.groundCheck.transform.localPosition = new Vector3(0, -0.6f, 0);
            controller.jumpCheck = Make("Jump Check", general.transform);
            controller.jumpCheck.transform.localPosition = new Vector3(-1, -0.3f, 0);
            var dialogue = general.GetComponent<global::FlorpGeneral>();
            // the camp, where the fight goes on while the player stays in it
            dialogue.bossScene = Area("Florp Camp Area", general.transform.parent, new Vector2(x, Floor + 4), new Vector2(24, 12));
            dialogue.restingGeneral = Make("Resting Florp General", general.transform.parent);
            dialogue.restingGeneral.transform.position = general.transform.position;
            dialogue.restingGeneral.SetActive(false);
            // its lines, chosen here: the fight, or the deal (eight blue crystals)
            foreach (var (field, line) in new[] {
                ("firstTalkD1", "Halt! Who dares walk into the camp of the Florp general?"), ("firstTalkD2", "Just a traveller."),
                ("firstTalkD3", "These hills are mine. Leave, or fight me."), ("firstTalkD4", "What will it be?"),
                ("fightD1", "Then we fight!"), ("fightD2", "I'm not afraid of you."), ("fightD3", "Florps! To me!"),
                ("dealD1", "Let's make a deal."), ("dealD2", "What could you have that I want?"), ("dealD3", "Bring me eight blue crystals."),
                ("dealD4", "Do we have a deal?"), ("dealAcceptD1", "Deal."), ("dealDenyD1", "No deal."), ("dealDenyD2", "Then fight me!"),
                ("dealMidquest", "Eight blue crystals, not fewer."), ("dealCompleteD1", "Here are your crystals."),
                ("dealCompleteD2", "Splendid!"), ("dealCompleteD3", "Will you leave the village alone now?"),
                ("dealCompleteD4", "A deal is a deal."), ("dealCompleteD5", "My florps will go back to their cave."), ("dealCompleteD6", "Farewell.") })
                Set(dialogue, field, line);
            var fight = new QuestDetails();
            Set(fight, "character", Speaker.FlorpGeneral);
            Set(fight, "type", Enum.Parse(typeof(QuestDetails).GetNestedType("Type", System.Reflection.BindingFlags.NonPublic), "Other"));
            Set(fight, "description", "Defeat the Florp general.");
            Set(fight, "targetValue", 1);
            var crystals = new QuestDetails();
            Set(crystals, "character", Speaker.FlorpGeneral);
            Set(crystals, "itemID", (int)ItemNameID.BlueCrystal);
            Set(crystals, "targetValue", 8);
            Set(dialogue, "quests", new[] { fight, crystals });
            // its bite (Biting) and its spit, which brings out florp minions (Spiting)
            AttackClip.Add(general, "Biting: AttackCooledFalse@0 AttackAudio(1)@.4 GiveDamage@.5 NotAttackingBITE@1.5 AttackCooledTrue@1.5; Spiting: SpawnKids@.3 NoSpit@.8");
            Fill(general);
            // on reaching the camp its dialogue is enabled (the save keeps whether it is)
            var camp = Make("Florp Camp Entrance", general.transform.parent, typeof(BoxCollider2D), typeof(EnableOnPlayer));
            camp.transform.position = new Vector3(x - 8, Floor, 0);
            camp.GetComponent<BoxCollider2D>().isTrigger = true;
            camp.GetComponent<BoxCollider2D>().size = new Vector2(1, 4);
            camp.GetComponent<EnableOnPlayer>().target = dialogue;
        }

        /// <summary>The queen bee's hive at x: each time its honey is taken (E) it lets out bees, and the third time the
        /// queen comes, hovers over the player, dives, spits bees and drops mini beehives while the player is near (15).</summary>
        static void QueenBeePlace(float x)
        {
            var place = Place("Queen Bee Hive", x);
            var hive = Make("Beehive", place, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource), typeof(GiveItemNew), typeof(Beehive));
            hive.transform.localPosition = new Vector3(0, 0.2f, 0);
            hive.GetComponent<BoxCollider2D>().isTrigger = true;
            hive.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            var honey = hive.GetComponent<GiveItemNew>();
            honey.guid = "queen-bee-hive";
            honey.itemId = (int)ItemNameID.Honey;
            // taken, it fills again in 3 to 4 seconds (chosen here)
            honey.destroy = false;
            honey.respawn = true;
            honey.respawnTime = new Vector2(3, 4);
            hive.GetComponent<Beehive>().honey = honey;
            Fill(hive);
            var area = Area("Queen Bee Area", place, new Vector2(x, Floor + 8), new Vector2(40, 20));
            var mouth = Make("Mouth", place, typeof(AudioSource));
            var queen = Boss("Queen Bee", place, new Vector2(0, 12), true, "Attacking: GiveDamage@.25 ResetAttack@.5; Spitting: Spit@.3 SpitAnim(0)@.6", typeof(QueenBee),
                "health", 80, "scene", (Func<GameObject, object>)(g => area), "beeHive", honey, "beehiveTransform", hive.transform,
                "miniBeehivePrefab", Prefab("Prefabs/Mini Beehive"), "mouth", mouth);
            mouth.transform.SetParent(queen.transform, false);
            // her drops (chosen here): honey
            foreach (var i in Enumerable.Range(0, 3)) queen.GetComponent<QueenBee>().dropOnDeathObjects.Add(Resources.Load<GameObject>("Prefabs/Items/Honey"));
        }

        /// <summary>Rokzer asleep at x, between its gates: once the Rockzins are angry with the player (the Rockzin guard)
        /// it wakes when the player comes within 20, walks its bounds (8 either way), spits rocks, shakes, and under a quarter
        /// of its health turns small and bites. Each hit loses 10 on its stone skin.</summary>
        static void RokzerPlace(float x)
        {
            // its place, whose local (-2.237, -2.017) a new fight puts it back at, on the ground
            var place = Place("Rokzer Place", x, Floor + 1.517f);
            var rokzer = Boss("Rokzer", place, new Vector2(-2.237f, -2.017f), false, "Attacking: SpitAudio@.1 SpitRock@.3 GiveDamage@.3 StopSpitting@.6 ResetAttack@.6", typeof(global::Rokzer),
                "health", 400, BossDrops(ItemNameID.BlueCrystal));
            Make("Mouth", rokzer.transform).transform.localPosition = new Vector3(-0.6f, 0.3f, 0);
            var script = rokzer.GetComponent<global::Rokzer>();
            script.mouth = rokzer.transform.Find("Mouth").gameObject;
            // the x its code keeps it within, from its place
            script.bounds = new Vector2(-8, 8);
            // its fight's checkpoint, within 20 of it: a respawn puts the player east of its bounds
            script.bossCheckpoint = FightCheckpoint("Rokzer Checkpoint", place, new Vector2(x, Floor), new Vector2(40, 6), x + 10);
            Fill(rokzer);
        }

        /// <summary>Veezofooz's crystal cave at x: taking its blue crystals (E) drops the boss from above and shuts the
        /// cave (a blocker east, a rock barrier west); it charges, spits and puts the lights out. Brought down, it
        /// charges west into the barrier, which breaks and kills it.</summary>
        static void VeezofoozPlace(float x)
        {
            var helper = Make("Veezofooz Cave", null, typeof(VeezofoozHelper)).GetComponent<VeezofoozHelper>();
            helper.transform.position = new Vector3(x, Floor, 0);
            helper.bossCheckpoint = FightCheckpoint("Veezofooz Checkpoint", helper.transform, new Vector2(x, Floor), Vector2.one, x + 8).GetComponent<Checkpoint>();
            GameObject Wall(string name, float at)
            {
                var wall = Add<BoxCollider2D>(name, helper.transform);
                wall.gameObject.layer = LayerMask.NameToLayer("Locations");
                wall.transform.localPosition = new Vector3(at, 4.14f, 0);
                wall.size = new Vector2(1, 10.5f);
                wall.gameObject.SetActive(false);
                return wall.gameObject;
            }
            helper.blocker = Wall("Veezofooz Blocker", 11);
            helper.rockBarrier = Wall("Veezofooz Rock Barrier", -10.24f);
            var breaks = Make("Barrier Trigger", helper.rockBarrier.transform, typeof(BoxCollider2D), typeof(VeezofoozBarrier)).GetComponent<BoxCollider2D>();
            breaks.isTrigger = true;
            breaks.size = new Vector2(1, 10.5f);
            helper.crystals = Enumerable.Range(0, 3).Select(i => PlacedItem("Blue Crystal", new Vector3(x + 2 + 2 * i, Floor - 0.5f, 0))).ToArray();
            foreach (var c in helper.crystals) c.transform.SetParent(helper.transform, true);
            helper.rocks = new DestroyableObject[0];
            // it falls from the cave's roof; what it spits (chosen here): slime balls, one in two
            var boss = Boss("Veezofooz", helper.transform, new Vector2(-4.85f, 4.42f), false, "Attacking: GiveDamage@.25 ResetAttack@.5; Speaking: Spit@.3 NullAttack@1.5", typeof(global::Veezofooz),
                "health", 400, "spitObjects", Enumerable.Range(0, 10).Select(i => new PathContainer("Prefabs/Slime Ball", new Vector2(1, 2))).ToList());
            helper.boss = boss.GetComponent<global::Veezofooz>();
            Fill(helper.gameObject);
        }

        /// <summary>Big Blue's nest at x: eight black feathers dropped in its feather zone (the nest, 10 wide) for three
        /// seconds bring it down; it flies about over the player, lays eggs that hurt, and flies off if the player leaves.</summary>
        static void BigBluePlace(float x)
        {
            var place = Place("Big Blue Nest", x);
            var scene = Area("Big Blue Area", place, new Vector2(x, Floor + 8), new Vector2(24, 20));
            var feathers = Area("Big Blue Feather Zone", place, new Vector2(x, Floor), new Vector2(10, 4));
            var fly = Area("Big Blue Flight", place, new Vector2(x, Floor + 6), new Vector2(20, 6));
            Func<GameObject, object> Of(SpriteRenderer area) => g => area;
            var blue = Boss("Big Blue", place, new Vector2(0, 8), true, "Attacking: GiveDamage@.25 ResetAttack@.5", typeof(global::BigBlue),
                "health", 300, "sceneBounds", Of(scene), "featherBounds", Of(feathers), "flyBounds", Of(fly), "eggPrefab", Prefab("Prefabs/Big Blue Egg"),
                BossDrops(ItemNameID.BluesFeather));
            // the player passes under and through it (its bite and the player's blade still meet it), not standing on it
            foreach (var part in GameObject.FindGameObjectWithTag("Player").GetComponentsInChildren<Collider2D>())
                if (!part.isTrigger) Physics2D.IgnoreCollision(blue.GetComponent<CircleCollider2D>(), part);
        }

        /// <summary>A boss fight's checkpoint under parent, on while the fight goes on, spanning size about center: a
        /// respawn puts the player at x.</summary>
        static GameObject FightCheckpoint(string name, Transform parent, Vector2 center, Vector2 size, float x)
        {
            var checkpoint = Make(name, parent, typeof(BoxCollider2D), typeof(Checkpoint));
            checkpoint.transform.position = center;
            checkpoint.GetComponent<BoxCollider2D>().isTrigger = true;
            checkpoint.GetComponent<BoxCollider2D>().size = size;
            checkpoint.GetComponent<Checkpoint>().checkpointData = new SceneData { playerPosition = new Vector2(x, Floor - 0.1f) };
            checkpoint.SetActive(false);
            return checkpoint;
        }

        /// <summary>The ancient jelly's pool, where its code keeps it (x -730.6, 4 above the lands): walking into it shuts
        /// the gate and wakes the jelly, which swims about and shoots ink, minions or a mass of ink; dead, it bursts into
        /// jellies and the game saves.</summary>
        static void AncientJellyPlace()
        {
            var place = Place("Ancient Jelly Pool", -729.67f, -100.89f);
            var zone = Area("Ancient Jelly Area", place, new Vector2(-730, Floor + 3), new Vector2(20, 10));
            var jelly = Boss("Ancient Jelly", place, new Vector2(-0.97f, 4.55f), true, "Attacking: AttackWork@.25 ResetAttack@.5", typeof(AncientJelly),
                "health", 300, "activeZone", (Func<GameObject, object>)(g => zone), "inkPrefab", Prefab("Prefabs/Jelly Ink"),
                "minionPrefab", Prefab("Prefabs/Infested Minion"), "jellyPrefab", Prefab("Prefabs/Items/Blue Jelly"),
                "bossCheckpoint", (Func<GameObject, object>)(g => FightCheckpoint("Ancient Jelly Checkpoint", place, zone.transform.position, zone.transform.localScale, -718)));
            // it swims through the player, as its minions fly through
            jelly.AddComponent<IgnoreCollisionPlayer>();
            Fill(jelly);
        }

        /// <summary>The infested monster's grove (x -860 to -785, where its code keeps it), its nest at its west end: a
        /// mythical shroom dropped in the grove for two seconds shuts the vines and the monster grows from it; it runs at the
        /// player, jumps, spits spike balls or minions. The nest only the Slimers Blade hurts; each hit lets out flies.</summary>
        static void InfestedMonsterPlace()
        {
            var place = Place("Infested Grove", -822);
            var helper = Make("Infested Monster Helper", place, typeof(InfestedMonsterHelper)).GetComponent<InfestedMonsterHelper>();
            helper.scene = Area("Infested Grove Area", place, new Vector2(-822, Floor + 3), new Vector2(72, 10));
            var monster = Boss("Infested Monster", place, new Vector2(0, 0), false, "Attacking: GiveDamage@.25 ResetAttack@.5; Spitting: SpitAudio@.1 SpitStuff@.3 ResetSpit@.6", typeof(global::InfestedMonster),
                "health", 400, "spikeBall", Prefab("Prefabs/Spike Ball"), "infestedMinion", Prefab("Prefabs/Infested Minion"), BossDrops(ItemNameID.ShroomyMembrane),
                "bossCheckpoint", (Func<GameObject, object>)(g => FightCheckpoint("Infested Monster Checkpoint", place, helper.scene.transform.position, helper.scene.transform.localScale, -780)));
            helper.boss = monster.GetComponent<global::InfestedMonster>();
            Fill(helper.gameObject);
            var nest = Start.Creatures.Build(new Start.Creatures.Kind { Name = "Infested Nest", Clips = "", Scripts = new[] { typeof(InfestedNest), typeof(InstantiatePrefabs) }, Values = new object[0] }, -866);
            nest.transform.SetParent(place, true);
            nest.transform.position = new Vector3(-866, Floor - 0.5f, 0);
            nest.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            var flies = nest.GetComponent<InstantiatePrefabs>();
            flies.callType = CallType.None;
            flies.prefabs = new[] { Resources.Load<GameObject>("Prefabs/Infested Minion"), Resources.Load<GameObject>("Prefabs/Infested Minion") };
        }
    }

    /// <summary>Stands in for the scene's event that enables a script when the player walks into a trigger (the Florp
    /// general's dialogue, on reaching its camp).</summary>
    public class EnableOnPlayer : MonoBehaviour
    {
        public Behaviour target;

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject == GameInfo.player && target != null && !target.enabled) target.enabled = true;
        }
    }

    public static partial class Assets
    {
        /// <summary>The items whose dropped copies a boss's code registers as they wake: the infested monster's mythical
        /// shroom and Big Blue's black feather.</summary>
        static readonly int[] BossItems = { (int)ItemNameID.MythicalShroom, (int)ItemNameID.BlackFeather };

        /// <summary>What the bosses throw and spawn, loaded by path: Rokzer's rock, the ancient jelly's ink (which bursts
        /// into bits that fade), the infested monster's spike ball, the infested minion (a fly that chases the player
        /// and flies through it; its bite 1 chosen here, as the jelly and the monster let out swarms of them) and Big Blue's
        /// egg (it hurts 5, chosen here, as it lays six to twelve at a time). The flies are on layer 20, which meets only the
        /// ground and the player: let out inside a boss, they do not push it through the ground.</summary>
        static partial void BossAssets()
        {
            Prefab("Prefabs/Rock/Rock", () =>
            {
                var rock = Thrown("Rock", typeof(SpikeBall));
                rock.GetComponent<Rigidbody2D>().gravityScale = 1;
                return rock;
            });
            Prefab("Prefabs/Jelly Ink Bit", () =>
            {
                var bit = Make("Jelly Ink Bit", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(FadeAndDestroy));
                bit.GetComponent<FadeAndDestroy>().destroy = true;
                bit.GetComponent<FadeAndDestroy>().destroyIn = 1;
                return bit;
            });
            Prefab("Prefabs/Jelly Ink", () =>
            {
                var ink = Thrown("Jelly Ink", typeof(JellyInk));
                // its hit (chosen here): a mass of ink is up to 48 of them
                ink.GetComponent<JellyInk>().attackDamage = 5;
                ink.GetComponent<JellyInk>().inkBitPrefabs.Add(Resources.Load<GameObject>("Prefabs/Jelly Ink Bit"));
                return ink;
            });
            Prefab("Prefabs/Spike Ball", () =>
            {
                var ball = Thrown("Spike Ball", typeof(SpikeBall));
                // its hit (chosen here): the infested monster spits up to eight at once
                ball.GetComponent<SpikeBall>().attackDamage = 5;
                return ball;
            });
            Prefab("Prefabs/Infested Minion", () => Creatures.Build(new Creatures.Kind { Name = "Infested Minion", Height = Creatures.Air, Clips = "Attacking: GiveDamage@.25 ResetAttack@.5",
                Scripts = new[] { typeof(InfestedMinion), typeof(IgnoreCollisionPlayer) }, Values = new object[] { "respawn", false, "attackDamage", 1, (Action<GameObject>)(g => g.layer = 20) } }, 0));
            Prefab("Prefabs/Big Blue Egg", () =>
            {
                var egg = Thrown("Big Blue Egg", typeof(SpikeBall));
                egg.GetComponent<SpikeBall>().attackDamage = 5;
                return egg;
            });
        }
    }
}
