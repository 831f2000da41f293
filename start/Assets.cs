using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static Start.Wiring;

namespace Start
{
    /// <summary>The assets that the game loads by path (Resources.Load), built in code or read from start/Data.
    /// Art, audio and video are missing: each is a blank placeholder.</summary>
    public static partial class Assets
    {
        /// <summary>The length of the blank placeholder that stands for each video.</summary>
        public const float VideoLength = 4;

        static void Prefab(string path, Func<GameObject> build) => Resources.Register(path, build);

        // the assets that each part of the world loads by path, registered in the file of that part
        static partial void QuestAssets();
        static partial void CreatureAssets();
        static partial void WeaponAssets();
        static partial void BossAssets();
        static partial void HudAssets();
        static partial void SettingsAssets();
        static partial void PlaceAssets();
        static partial void MusicAssets();

        public static void Register()
        {
            Resources.Register("default-audio-clip-database", AudioClips);
            foreach (var video in new[] { "0-intro", "1-ending", "2-ending", "3-ending", "4-ending" })
            {
                string name = video;
                Resources.Register("Videos/converted/" + name, () => new VideoClip { name = name, length = VideoLength });
            }
            Prefab("video-manager", VideoManagerPrefab);
            Resources.Register("item-databases-manager", ItemDatabases);
            foreach (var cells in ItemRows())
            {
                string name = cells[1];
                int id = int.Parse(cells[0]);
                Prefab("Prefabs/Items/" + name, () => ItemPrefab(name, id));
            }
            Prefab("overlay-inventory-canvas", OverlayInventoryCanvas);
            Resources.Register("item-settings-manager", ItemSettings);
            Resources.Register("dialogue-database", () => ScriptableObject.CreateInstance<VelsaVel.EasyDialogue.DialogueDatabase>());
            QuestAssets();
            CreatureAssets();
            WeaponAssets();
            BossAssets();
            HudAssets();
            SettingsAssets();
            PlaceAssets();
            MusicAssets();
        }

        /// <summary>The clips of the database below, which the start prints as EasyAudio plays them.</summary>
        public static readonly HashSet<AudioClip> TaggedClips = new HashSet<AudioClip>();

        /// <summary>The clips that EasyAudio plays by tag: a blank clip named for each tag the game's code plays
        /// (its ClipTags, and the string tags it names).</summary>
        static UnityEngine.Object AudioClips()
        {
            var database = ScriptableObject.CreateInstance<VelsaVel.EasyAudio.AudioClipDatabase>();
            var tags = Enum.GetValues<VelsaVel.EasyAudio.EasyAudioCore.ClipTag>().Where(t => t != VelsaVel.EasyAudio.EasyAudioCore.ClipTag.Null)
                .Select(t => (t, t.ToString())).Concat(new[] { "experience-level-up", "steam-puff-long", "door-wood-open", "jump", "steps-dirt" }
                .Select(name => (VelsaVel.EasyAudio.EasyAudioCore.ClipTag.Null, name)));
            Set(database, "items", tags.Select(tag =>
            {
                var item = new VelsaVel.EasyAudio.AudioClipDatabase.Item();
                Set(item, "clipTag", tag.Item1);
                Set(item, "tag", tag.Item2);
                var clip = AudioClip.Silent(tag.Item2, 0);
                TaggedClips.Add(clip);
                Set(item, "clips", new[] { clip });
                return item;
            }).ToArray());
            return database;
        }

        /// <summary>An item lying in the world, to be picked up: the plain prefab of each item by name.</summary>
        static GameObject ItemPrefab(string name, int id)
        {
            // the player walks through it
            var item = Make(name, null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(PolygonCollider2D), typeof(AudioSource), typeof(GiveItemNew), typeof(IgnoreCollisionPlayer),
                typeof(BaseGameObejct), typeof(OwnGuid));
            var give = item.GetComponent<GiveItemNew>();
            give.itemId = id;
            give.prefabItem = true;
            // a drop is kept by the save: of the place it lies in (BaseScene), else of the game
            give.registerPrefab = true;
            // (in the game's prefabs, by its guid; not as an object of the scene)
            item.GetComponent<BaseGameObejct>().register = false;
            // it lies on layer 20, which the game's IgnoreLayerCollision lets meet only the ground and the player (who
            // picks it up): what is thrown or shot flies past it to the creature
            item.layer = 20;
            Fill(item);
            return item;
        }

        /// <summary>Gives each dropped copy of an item prefab a guid of its own (its BaseGameObejct's, by which GameData
        /// forgets a dropped item once taken), where a copy would keep its prefab's.</summary>
        class OwnGuid : MonoBehaviour
        {
            void Awake()
            {
                if (GetComponent<GiveItemNew>().prefabItem) GetComponent<BaseGameObejct>().guid = ExtraFunctions.NewGUID();
            }
        }

        /// <summary>The inventory's settings: defaults, and the plain prefab that a dropped item is made from.</summary>
        static UnityEngine.Object ItemSettings()
        {
            var settings = ScriptableObject.CreateInstance<VelsaVel.EasyInventory.ItemSettingsManager>();
            Set(Get(settings, "generalSettings"), "baseInstantiatedItemPrefab", ItemPrefab("item", 0));
            // the item types and value types that the asset defines (its generated enums in src hold them)
            Set(Get(settings, "itemTypeCustomEnum"), "definedValues", Defined(typeof(VelsaVel.EasyInventory.ItemType)));
            Set(Get(settings, "itemValueTypeCustomEnum"), "definedValues", Defined(typeof(VelsaVel.EasyInventory.ItemValueType)));
            return settings;
        }

        static VelsaVel.Utilities.EnumCodeValue[] Defined(System.Type type) => Enum.GetValues(type).Cast<object>().Select(v => new VelsaVel.Utilities.EnumCodeValue(v.ToString(), (int)v)).ToArray();

        static GameObject OverlayInventoryCanvas()
        {
            var root = Make("overlay-inventory-canvas", null, typeof(Canvas));
            var slots = root.AddComponent<VelsaVel.EasyInventory.SlotsManager>();
            var tooltips = root.AddComponent<VelsaVel.EasyInventory.TooltipManager>();
            // the carried item follows the pointer and takes no clicks itself, nor is it a button to move to
            var moveItemSlot = Add<VelsaVel.EasyInventory.Slot>("Move Item Slot", root.transform);
            Set(moveItemSlot, "draggable", false);
            Set(slots, "activeMoveItemSlot", moveItemSlot);
            var tooltip = Make("Tooltip", root.transform, typeof(Image), typeof(LayoutElement));
            Set(tooltips, "tooltipTransform", tooltip.transform);
            Set(tooltips, "tooltipContentText", Add<TMPro.TextMeshProUGUI>("Content", tooltip.transform));
            Fill(root);
            ((Button)Get(moveItemSlot, "button")).interactable = false;
            return root;
        }

        /// <summary>The item database, read from start/Data/items.tsv: one line an item of ItemNameID, with its
        /// types, values (type=value) and linked items (id=count, e.g. what it bakes into).</summary>
        static UnityEngine.Object ItemDatabases()
        {
            // the database registers itself with the manager when enabled
            var manager = ScriptableObject.CreateInstance<VelsaVel.EasyInventory.ItemDatabasesManager>();
            Resources.Register("item-databases-manager", manager);
            var database = ScriptableObject.CreateInstance<VelsaVel.EasyInventory.ItemDatabase>();
            database.name = "item-database";
            var items = new List<VelsaVel.EasyInventory.ItemDetails>();
            foreach (var cells in ItemRows())
            {
                var item = new VelsaVel.EasyInventory.ItemDetails();
                Set(item, "id", int.Parse(cells[0]));
                Set(item, "name", cells[1]);
                Set(item, "icon", Sprite.Blank(cells[1]));
                Set(item, "types", Words(cells, 2).Select(Enum.Parse<VelsaVel.EasyInventory.ItemType>).ToList());
                var values = new List<VelsaVel.EasyInventory.ItemDetails.ValueItem>();
                foreach (var pair in Words(cells, 3))
                {
                    var type = Enum.Parse<VelsaVel.EasyInventory.ItemValueType>(pair.Split('=')[0]);
                    values.Add(new VelsaVel.EasyInventory.ItemDetails.ValueItem(float.Parse(pair.Split('=')[1], System.Globalization.CultureInfo.InvariantCulture), type, true));
                }
                Set(item, "values", values);
                Set(item, "linked", Words(cells, 4).Select(pair => new VelsaVel.EasyInventory.ItemDetails.LinkedItem(int.Parse(pair.Split('=')[0]), int.Parse(pair.Split('=')[1]))).ToList());
                // an item whose dropped copy a boss watches for (its id read as it wakes) drops as its own prefab
                if (BossItems.Contains(int.Parse(cells[0]))) Set(item, "prefabReference", Resources.Load<GameObject>("Prefabs/Items/" + cells[1]));
                items.Add(item);
            }
            Set(database, "items", items);
            return manager;
        }

        static IEnumerable<string[]> ItemRows()
            => File.ReadLines(Path.Combine(AppContext.BaseDirectory, "Data", "items.tsv")).Where(l => !l.StartsWith("#") && l.Trim() != "").Select(l => l.Split('\t'));

        static IEnumerable<string> Words(string[] cells, int i)
            => i < cells.Length ? cells[i].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries) : Enumerable.Empty<string>();

        static GameObject VideoManagerPrefab()
        {
            var root = Make("video-manager", null, typeof(Canvas));
            var manager = root.AddComponent<VideoManager>();
            var video = Make("Video", root.transform, typeof(RawImage), typeof(VideoPlayer), typeof(AudioSource));
            var subtitle = Make("Subtitle", video.transform, typeof(SubtitleText));
            Add<TMPro.TextMeshProUGUI>("Subtitle Text", subtitle.transform);
            var skip = Make("Skip Prompt", root.transform, typeof(Text), typeof(SimpleFade));
            skip.GetComponent<Text>().text = "Press Escape to skip";
            Set(manager, "skipPrompt", skip.GetComponent<SimpleFade>());
            Set(manager, "subtitleText", subtitle.GetComponent<SubtitleText>());
            Set(manager, "movieVolume", 1f);
            return root;
        }
    }
}
