using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using VelsaVel.EasyInventory;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        static void IntroMovie()
        {
            Camera();
            EventSystem();
            Make("Intro", null, typeof(IntroScene));
        }

        /// <summary>The game world: the player, the camera and the managers that the game's code reaches.</summary>
        static void Game()
        {
            var player = Player();
            var camera = Camera(typeof(DesaturateEffect), typeof(VignetteAndChromaticAberration), typeof(CameraFollowPlayer));
            var follow = camera.GetComponent<CameraFollowPlayer>();
            follow.Target = player;
            follow.X = follow.Y = true;
            var script = player.GetComponent<global::Player>();
            script.darkness = camera.GetComponent<VignetteAndChromaticAberration>();
            script.happiness = camera.AddComponent<DesaturateEffect>();
            // the sepia key's tone, off at first
            camera.AddComponent<SepiaTone>().enabled = false;
            EventSystem();
            LoadingScreen();
            Make("Game Info", null, typeof(GameInfo));
            Audio();
            Sun();
            var data = Make("Game Data", null, typeof(GameData)).GetComponent<GameData>();
            data.eastIslandShedDoor = Make("East Island Shed Door", data.transform, typeof(Animator), typeof(AudioSource), typeof(SwitchScene)).GetComponent<SwitchScene>();
            data.hillsTowerDoor = Make("Hills Tower Door", data.transform, typeof(Animator), typeof(AudioSource), typeof(SwitchScene)).GetComponent<SwitchScene>();
            data.dreamMoneyBag = Make("Dream Money Bag", data.transform, typeof(StealMoney)).GetComponent<StealMoney>();
            Make("Dream Handler", null, typeof(DreamHandler));
            Make("Demo Helper", null, typeof(DemoHelper));
            AchievementPopup(Make("Stats And Achievements", null, typeof(StatsAndAchievements)).transform);
            Interface();
            World();
            Solid("Ground", new Vector2(0, -1.6f), new Vector2(400, 1));
            Chests();
            Shops();
            Quests();
            Console();
            Creatures();
            Weapons();
            Hazards();
            Bosses();
            Hud();
            Book();
            Spawners();
            Market();
            Upgrades();
            Wheel();
            Santa();
            Stereo();
            People();
            Trees();
            Passcodes();
            Doors();
            Map();
            Bed();
            Vehicles();
            Music();
            Customization();
            Tutorial();
            Fill(player);
            Fill(camera);
        }

        // each part of the world that a job of the game runs through, built in a file of its own
        static partial void Chests();
        static partial void Shops();
        static partial void Quests();
        static partial void Console();
        static partial void Creatures();
        static partial void Weapons();
        static partial void Hazards();
        static partial void Bosses();
        static partial void Hud();
        static partial void Book();
        static partial void Spawners();
        static partial void Market();
        static partial void Upgrades();
        static partial void Wheel();
        static partial void Santa();
        static partial void Stereo();
        static partial void People();
        static partial void Trees();
        static partial void Passcodes();
        static partial void Doors();
        static partial void Map();
        static partial void Bed();
        static partial void Vehicles();
        static partial void Music();
        static partial void Customization();
        static partial void Tutorial();

        /// <summary>A piece of ground or wall at a place, of a size: a solid box on the ground's layer.</summary>
        static GameObject Solid(string name, Vector2 at, Vector2 size)
        {
            var solid = Make(name, null, typeof(BoxCollider2D));
            solid.layer = LayerMask.NameToLayer("Locations");
            solid.transform.position = at;
            solid.GetComponent<BoxCollider2D>().size = size;
            return solid;
        }

        /// <summary>The world's people and places that the game's save reads by tag or singleton.</summary>
        static void World()
        {
            Make("Hills Village People", null).tag = "HVP";
            var mines = Make("Mountain Mines Door", null, typeof(Animator), typeof(AudioSource), typeof(SwitchScene));
            mines.tag = "MMD";
            Make("Scripts", null, typeof(IgnoreLayerCollision)).tag = "Scripts";
            var general = Make("Florp General", null, typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer), typeof(BoxCollider2D),
                typeof(FlorpGeneralController), typeof(FlorpGeneralHealth), typeof(FlorpGeneral), typeof(MobCheck));
            general.tag = "FlorpGeneral";
            general.transform.position = new Vector3(-20, 0, 0);
            // the general greets the player when its dialogue is enabled, on reaching its camp (the save keeps whether it is)
            general.GetComponent<FlorpGeneral>().enabled = false;
            Fill(general);
            float x = 20;
            foreach (var people in new[] { new[] { typeof(McleanController), typeof(Mclean) }, new[] { typeof(Airship) }, new[] { typeof(Oldman), typeof(AlwaysFacePlayer) }, new[] { typeof(WheelMan) },
                new[] { typeof(RockzinGuard) }, new[] { typeof(Hobo), typeof(HoboController) }, new[] { typeof(Ranger) } })
            {
                x += 5;
                if (people[0] == typeof(Airship))
                {
                    Airship(x);
                    continue;
                }
                var person = Make(people[0].Name, null, new[] { typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource) }.Concat(people).ToArray());
                person.transform.position = new Vector3(x, 0, 0);
                Fill(person);
                Person(person, people.Any(typeof(Dialogue).IsAssignableFrom));
            }
            var dog = Make("Dog", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(Dog));
            // beside its owner, the Viking (x 240), who gives it to the player
            dog.transform.position = new Vector3(237, 0, 0);
            Fill(dog);
            Person(dog, true);
        }

        /// <summary>The airship, landed at its building site, which its own code moves by its transform: its box is the
        /// trigger that tells it the player is aboard, its deck (airshipColliders), off while it is landed, level with
        /// the ground under McLean's place in it (0.14, 2.72 above it, where the player boards), its checkpoint a
        /// trigger.</summary>
        static void Airship(float x)
        {
            var airship = Make("Airship", null, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(global::Airship));
            airship.transform.position = new Vector3(x, -2.82f, 0);
            var aboard = airship.GetComponent<BoxCollider2D>();
            aboard.isTrigger = true;
            aboard.size = new Vector2(6, 2);
            aboard.offset = new Vector2(0, 2.72f);
            var deck = Add<BoxCollider2D>("Airship Deck", airship.transform);
            deck.gameObject.layer = LayerMask.NameToLayer("Locations");
            deck.size = new Vector2(6, 0.4f);
            deck.offset = new Vector2(0, 1.52f);
            deck.gameObject.SetActive(false);
            airship.GetComponent<global::Airship>().airshipColliders = deck.gameObject;
            Make("Airship Checkpoint", airship.transform, typeof(BoxCollider2D), typeof(Checkpoint)).GetComponent<BoxCollider2D>().isTrigger = true;
            // the airship's checkpoint: a respawn after passing by puts the player by the airship
            airship.GetComponentInChildren<Checkpoint>().checkpointData = new SceneData { playerPosition = new Vector2(x, -0.1f) };
            Fill(airship);
        }

        /// <summary>A person's (or the dog's) body, which the player walks through: on layer 12, which the game's
        /// IgnoreLayerCollision sets to ignore the player's layer 8, with the parts the wiring gave it. One that the
        /// player talks to (or interacts with) on coming near has its own box as the trigger that waits for the
        /// player, and its body on a child.</summary>
        static void Person(GameObject person, bool talks)
        {
            person.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            if (!talks)
            {
                foreach (var part in person.GetComponentsInChildren<Transform>(true)) part.gameObject.layer = 12;
                return;
            }
            var near = person.GetComponent<BoxCollider2D>();
            near.isTrigger = true;
            near.size = new Vector2(2, 2);
            Add<BoxCollider2D>("Body", person.transform).gameObject.layer = 12;
        }

        static GameObject Player()
        {
            // the player's own SpriteRenderer, which the lighting zones read (Lighting2, EnableLightingWhenInTrigger)
            var player = Make("Player", null, typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer), typeof(PlayerColliders), typeof(Player));
            player.tag = "Player";
            player.layer = 8;
            player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            // at the size the game's scene data gives the player (a respawn sets it), its colliders 0.8 by 1.8 in the world
            float size = new SceneData().playerSize;
            player.transform.localScale = new Vector3(size, size, 1);
            var body = player.AddComponent<BoxCollider2D>();
            body.size = new Vector2(0.8f, 1.8f) / size;
            var feet = Add<BoxCollider2D>("Feet", player.transform);
            feet.gameObject.layer = 8;
            feet.size = new Vector2(0.6f, 0.2f) / size;
            feet.offset = new Vector2(0, -0.9f) / size;
            var ground = Add<BoxCollider2D>("Ground Check", player.transform);
            ground.isTrigger = true;
            ground.size = new Vector2(0.6f, 0.2f) / size;
            ground.offset = new Vector2(0, -1f) / size;
            var center = Add<CircleCollider2D>("Center", player.transform);
            center.isTrigger = true;
            center.radius = 0.5f / size;
            center.gameObject.layer = 8;
            var colliders = player.GetComponent<PlayerColliders>();
            Set(colliders, "bodyCollider", body);
            Set(colliders, "feetCollider", feet);
            Set(colliders, "groundCheckCollider", ground);
            Set(colliders, "centerCollider", center);
            return player;
        }

        static void Audio()
        {
            var audio = Make("Audio", null, typeof(AudioHandler)).GetComponent<AudioHandler>();
            // the clips the handler switches the tracks to, each at half volume on its track
            audio.nightMusic = Resources.Load<AudioClip>("Audio/Music/night-music");
            audio.nightAmbient = Resources.Load<AudioClip>("Audio/Ambient/night-ambient");
            audio.darkMusic = Resources.Load<AudioClip>("Audio/Music/dark-music");
            var names = new[] { "Music", "Ambient 1", "Ambient 2", "Ambient 3", "Ambient 4" };
            var sources = new AudioSource[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                var track = Make(names[i], audio.transform, typeof(AudioSource), typeof(VolumeController)).GetComponent<VolumeController>();
                track.audioSource = sources[i] = track.GetComponent<AudioSource>();
                track.trackType = i == 0 ? AudioInformation.AudioType.Music : AudioInformation.AudioType.Ambient;
                track.tracks = i == 0 ? new List<AudioTrack> { new AudioTrack(audio.nightMusic, 0.5f), new AudioTrack(audio.darkMusic, 0.5f) }
                    : new List<AudioTrack> { new AudioTrack(audio.nightAmbient, 0.5f) };
                audio.tracks[i] = track;
            }
            audio.musicTrack = sources[0];
            audio.ambTrack1 = sources[1];
            audio.ambTrack2 = sources[2];
            audio.ambTrack3 = sources[3];
            audio.ambTrack4 = sources[4];
            Fill(audio.gameObject);
        }

        /// <summary>The popup that an unlocked achievement shows (its animator restarted, its icon the achievement's), with its title.</summary>
        static void AchievementPopup(Transform stats)
        {
            var canvas = Make("Achievement Canvas", stats, typeof(Canvas));
            var popup = Make("Achievement Popup", canvas.transform, typeof(Animator), typeof(InGameAchievementData));
            popup.GetComponent<InGameAchievementData>().icon = Add<UnityEngine.UI.Image>("Achievement Icon", popup.transform);
            Add<UnityEngine.UI.Text>("Achievement Title", popup.transform).text = "Achievement unlocked!";
            popup.SetActive(false);
        }

        static void Sun()
        {
            var sun = Make("Sun", null, typeof(Light), typeof(SpriteRenderer), typeof(global::Sun));
            Add<SpriteRenderer>("Sky", sun.transform);
            var script = sun.GetComponent<global::Sun>();
            script.thislight = sun.GetComponent<Light>();
            script.thisRenderer1 = sun.GetComponent<SpriteRenderer>();
            script.thisRenderer2 = sun.transform.GetChild(0).GetComponent<SpriteRenderer>();
            script.items = new GameObject[0];
            script.sleepAudio = new AudioSource[0];
            // the colours the sky turns through in a day
            script.morning = new[] { new Color(0.9f, 0.6f, 0.5f), new Color(1, 0.85f, 0.75f), new Color(1, 0.75f, 0.6f) };
            script.day = new[] { new Color(0.55f, 0.75f, 1), Color.white, new Color(0.55f, 0.8f, 1) };
            script.evening = new[] { new Color(0.8f, 0.45f, 0.3f), new Color(1, 0.7f, 0.5f), new Color(0.9f, 0.5f, 0.35f) };
            script.night = new[] { new Color(0.05f, 0.05f, 0.2f), new Color(0.3f, 0.35f, 0.6f), new Color(0.1f, 0.1f, 0.25f) };
            Fill(sun);
        }

        /// <summary>The overlay: the player's inventory (equipment and backpack) and the pause menu.</summary>
        static void Interface()
        {
            var canvas = Make("Interface", null, typeof(Canvas));
            var inventory = Make("Player Inventory", canvas.transform, typeof(PlayerInventory));
            // the equipment in a column left of the backpack's four columns of three
            var equipment = Add<Inventory>("Equipment", inventory.transform);
            SlotGrid(equipment.gameObject, -240, 0, 1, 5);
            foreach (var type in new[] { ItemType.Head, ItemType.Face, ItemType.Body, ItemType.Weapon, ItemType.Tool })
            {
                var slot = SlotParts(Make(type + " Slot", equipment.transform, typeof(Slot)));
                Set(slot, "allTypesSupported", false);
                Set(slot, "supportedTypes", new[] { type });
            }
            var backpack = Add<Inventory>("Backpack", inventory.transform);
            SlotGrid(backpack.gameObject, 40, 0, 4, 3);
            for (int i = 0; i < 12; i++) SlotParts(Make("Slot " + i, backpack.transform, typeof(Slot)));
            // a click with an item carried drops it unless over these; over the player's preview it uses the item
            Set(inventory.GetComponent<PlayerInventory>(), "inventoryRects", new[] { (RectTransform)equipment.transform, (RectTransform)backpack.transform });
            Set(inventory.GetComponent<PlayerInventory>(), "playerRect", At(Make("Player Preview", inventory.transform).transform, -360, 0));
            var pause = Make("Pause Menu", canvas.transform, typeof(PauseMenu));
            PauseMenuWindow(pause.GetComponent<PauseMenu>());
            Fill(canvas);
        }

        /// <summary>Lays a container's slots out in a grid of 60-pixel cells, the given number of columns wide and rows
        /// high, centred at the given place on its parent.</summary>
        static void SlotGrid(GameObject container, float x, float y, int columns, int rows)
        {
            var grid = container.AddComponent<GridLayoutGroup>();
            grid.cellSize = new Vector2(60, 60);
            grid.spacing = new Vector2(10, 10);
            ((RectTransform)container.transform).sizeDelta = new Vector2(columns * 70 - 10, rows * 70 - 10);
            At(container.transform, x, y);
        }

        /// <summary>Places an object of the interface at a point from its parent's centre.</summary>
        static T At<T>(T part, float x, float y) where T : Component
        {
            ((RectTransform)part.transform).anchoredPosition = new Vector2(x, y);
            return part;
        }

        /// <summary>A slot as the game's slot prefab has it: a background, its button on the slot itself, and an event
        /// trigger that tells the slot when the pointer enters or leaves it and when it is selected.</summary>
        static Slot SlotParts(GameObject slot)
        {
            slot.AddComponent<Image>();
            var script = slot.GetComponent<Slot>();
            Set(script, "button", slot.GetComponent<Button>() ?? slot.AddComponent<Button>());
            slot.AddComponent<SlotEvents>();
            return script;
        }

        /// <summary>The slot prefab's event trigger, which each copy makes to its own slot.</summary>
        class SlotEvents : MonoBehaviour
        {
            void Awake()
            {
                var slot = GetComponent<Slot>();
                var trigger = gameObject.AddComponent<EventTrigger>();
                foreach (var (type, call) in new (EventTriggerType, UnityEngine.Events.UnityAction<BaseEventData>)[]
                    { (EventTriggerType.PointerEnter, slot.OnPointerEnter), (EventTriggerType.PointerExit, slot.OnPointerExit),
                      (EventTriggerType.Select, slot.OnSelect), (EventTriggerType.Deselect, slot.OnDeselect) })
                {
                    var entry = new EventTrigger.Entry { eventID = type };
                    entry.callback.AddListener(call);
                    trigger.triggers.Add(entry);
                }
            }
        }
    }
}
