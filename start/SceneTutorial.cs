using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VelsaVel.EasyAudio;
using VelsaVel.EasyInventory;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The tutorial, as a new account meets it once the customization's Done asks "Play Tutorial?": the
        /// bedroom where the player starts (the cap, the wrist band and the bag of money in it, its door at x 4.5 down
        /// to the kitchen), the kitchen 20 below (the chest with the crude map and food, its door out to the yard), the
        /// yard (the axe) and the bees east of it on ground of their own, the yard's gate up to the way above the mine
        /// shaft (x 110), the mines, and the village past the shaft (x 124-138) where Grandpa gives his quest.</summary>
        static partial void Tutorial()
        {
            var canvas = GameObject.Find("Interface").transform;
            var popup = Make("Basic Popup", canvas, typeof(BasicPopupWindow)).GetComponent<BasicPopupWindow>();
            Set(popup, "contentText", At(Add<TextMeshProUGUI>("Popup Text", popup.transform), 0, 60));
            // Yes and No side by side, Yes selected as it opens
            var answers = Add<HorizontalLayoutGroup>("Popup Buttons", popup.transform);
            answers.spacing = 10;
            ((RectTransform)answers.transform).sizeDelta = new Vector2(250, 60);
            Set(popup, "acceptButton", Button("Yes", answers.transform, popup.OnAcceptButton, "Yes"));
            Button("No", answers.transform, popup.OnDenyButton, "No");
            Fill(popup.gameObject);

            var tutorial = Make("Tutorial", null, typeof(global::Tutorial)).GetComponent<global::Tutorial>();
            Transform t = tutorial.transform;

            // the bedroom, where the player wakes: the cap (a head item), the wrist band and the bag of money by the shop
            tutorial.roomScene = ZoneSprite("Bedroom", t, 0.75f, 1, 9.5f, 5);
            tutorial.cap = Lying("Cap", new Vector2(1.2f, -0.6f), "tutorial-cap");
            tutorial.wristBand = Lying("Wrist Band", new Vector2(1.7f, -0.6f), "tutorial-wrist-band");
            tutorial.moneyBag = GameObject.Find("Money Bag").GetComponent<GiveMoney>();
            tutorial.roomDoor = TutorialDoor("Bedroom Door", new Vector2(4.5f, -0.1f), new Vector2(-3, -20.1f));

            // the kitchen below it (the stairs come down at its left), with the chest and the door out to the yard through its right wall
            Room("Kitchen", new Vector2(0, -20), 10);
            tutorial.livingRoomScene = ZoneSprite("Kitchen Zone", t, 0, -19, 10, 5);
            var chest = Make("Kitchen Chest", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(UniqueIdentifier), typeof(Inventory), typeof(InteractableStorage));
            chest.transform.position = new Vector3(0.5f, -20.6f, 0);
            chest.GetComponent<BoxCollider2D>().isTrigger = true;
            Set(chest.GetComponent<UniqueIdentifier>(), "value", "kitchen-chest");
            Set(chest.GetComponent<Inventory>(), "uniqueNameIdentifier", "kitchen-chest");
            var storage = chest.GetComponent<InteractableStorage>();
            Set(storage, "spawnItems", new[] { ItemNameID.CrudeMap, ItemNameID.Apple, ItemNameID.Apple });
            Set(storage, "renderer", chest.GetComponent<SpriteRenderer>());
            Set(storage, "slotPrefab", Get(GameObject.Find("Chest").GetComponent<InteractableStorage>(), "slotPrefab"));
            Set(storage, "openAudioDefinition", new AudioDefinition());
            Set(storage, "closeAudioDefinition", new AudioDefinition());
            Fill(chest);
            Set(tutorial, "mainRoomStorage", storage);
            tutorial.livingRoomDoor = TutorialDoor("Kitchen Door", new Vector2(4, -20.1f), new Vector2(7, -20.1f));

            // the yard outside, with the axe, and the beehive east of it, on ground of their own (the bees stay far from the way)
            Room("Yard", new Vector2(20, -20), 30);
            tutorial.yardScene = ZoneSprite("Yard", t, 11.5f, -19, 13, 5);
            tutorial.axe = Lying("Battle Axe", new Vector2(9, -20.6f), "tutorial-axe");
            tutorial.beeZone = ZoneSprite("Bee Zone", t, 26, -18, 10, 8);
            var bee = Start.Creatures.Kinds.First(k => k.Name == "Bee");
            tutorial.bees = new[] { 24f, 26.5f, 29f }.Select((x, i) =>
            {
                var b = Start.Creatures.Build(bee, x);
                b.name = "Tutorial Bee " + (i + 1);
                b.transform.position = new Vector3(x, -17.6f, 0);
                // a tutorial's bees, weaker than the wild ones: two blows of the axe, a light sting
                Set(b.GetComponent<Bee>(), "health", 20f);
                Set(b.GetComponent<Bee>(), "attackDamage", 2);
                b.GetComponent<BaseGameObejct>().guid = b.GetComponent<BaseCreature>().UniqueIdentifier = "tutorial-bee-" + (i + 1);
                return (BaseCreature)b.GetComponent<Bee>();
            }).ToArray();
            // its gate at the east wall, which stands higher than a jump
            TutorialDoor("Yard Gate", new Vector2(33.5f, -20.1f), new Vector2(110, -0.1f));
            var wall = Add<BoxCollider2D>("Yard East Wall");
            wall.gameObject.layer = LayerMask.NameToLayer("Locations");
            wall.transform.position = new Vector3(35, -16, 0);
            wall.size = new Vector2(1, 12);

            // on the way: above the mine shaft, the mines below, the village past the shaft with Grandpa, and the
            // bounds that the tutorial keeps the player in (west of the mines door, east of the village)
            tutorial.aboveMineZone = ZoneSprite("Above Mine", t, 114, 0, 6, 4);
            tutorial.inMineZone = ZoneSprite("In Mine", t, 100, -38, 40, 6);
            tutorial.villageScene = ZoneSprite("Village", t, 131, 0.5f, 14, 4);
            tutorial.barrier1Zone = ZoneSprite("Barrier 1 Zone", t, 97, 0.5f, 2, 4);
            tutorial.barrier2Zone = ZoneSprite("Barrier 2 Zone", t, 138.5f, 0.5f, 1, 4);
            tutorial.barrier1 = Barrier("Barrier 1", 95.5f);
            tutorial.barrier2 = Barrier("Barrier 2", 139.5f);
            Grandpa(131);
            tutorial.villageShopDoor = Make("Village Shop Door", null, typeof(Animator), typeof(AudioSource), typeof(SwitchScene)).GetComponent<SwitchScene>();
            tutorial.shedDoor = Make("Shed Door", null, typeof(Animator), typeof(AudioSource), typeof(SwitchScene)).GetComponent<SwitchScene>();
            CrudeMap();

            // the voice-over, one clip a step, each as long as the subtitles it carries: the next step waits for it
            tutorial.tutorialClips = new[] { 8, 32, 9, 9, 9, 37, 4, 5, 4, 25, 4, 10.5f, 6, 8, 14, 6, 4, 13, 14.5f }
                .Select((s, i) => AudioClip.Silent("tutorial-" + (i + 1), s)).ToArray();
            tutorial.tutorialClip16B = AudioClip.Silent("tutorial-16b", 12.5f);
            tutorial.tutorialClip16C = AudioClip.Silent("tutorial-16c", 9.5f);
            Fill(tutorial.gameObject);
        }

        /// <summary>A place the tutorial checks the player against: a sprite's bounds of the given centre and size.</summary>
        static SpriteRenderer ZoneSprite(string name, Transform parent, float x, float y, float width, float height)
        {
            var zone = Add<SpriteRenderer>(name, parent);
            zone.sprite = Sprite.Blank(name);
            zone.transform.position = new Vector3(x, y, 0);
            zone.transform.localScale = new Vector3(width, height, 1);
            return zone;
        }

        /// <summary>An item lying in the world (the item's prefab), remembered by the save as taken once it is.</summary>
        static GiveItemNew Lying(string item, Vector2 at, string guid)
        {
            var go = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/Items/" + item), at, Quaternion.identity);
            go.GetComponent<GiveItemNew>().prefabItem = false;
            var id = go.GetComponent<BaseGameObejct>();
            id.guid = guid;
            id.register = id.registerDestroy = true;
            return go.GetComponent<GiveItemNew>();
        }

        static SwitchScene TutorialDoor(string name, Vector2 at, Vector2 to)
        {
            var door = Make(name, null, typeof(Animator), typeof(AudioSource), typeof(SwitchScene));
            door.transform.position = at;
            Door(door, "", to);
            return door.GetComponent<SwitchScene>();
        }

        /// <summary>A wall across the way, off until the tutorial puts it up.</summary>
        static GameObject Barrier(string name, float x)
        {
            var wall = Add<BoxCollider2D>(name);
            wall.gameObject.layer = LayerMask.NameToLayer("Locations");
            wall.transform.position = new Vector3(x, 2, 0);
            wall.size = new Vector2(1, 8);
            wall.gameObject.SetActive(false);
            return wall.gameObject;
        }

        /// <summary>Grandpa in the village: his shop, and his quests (three twigs, then six black feathers, for 40).</summary>
        static void Grandpa(float x)
        {
            var grandpa = Make("Grandpa", null, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D), typeof(GrandpaShopNew));
            grandpa.transform.position = new Vector3(x, 0, 0);
            var area = grandpa.GetComponent<BoxCollider2D>();
            area.isTrigger = true;
            area.size = new Vector2(2, 2);
            var shop = grandpa.GetComponent<GrandpaShopNew>();
            Set(shop, "shopName", "Grandpa's Shop");
            Set(shop, "items", new[] { ItemNameID.Apple, ItemNameID.Hamburger, ItemNameID.Map });
            Set(shop, "owner", Speaker.Grandpa);
            Set(shop, "closeDialogue", "Come back anytime, sonny.");
            foreach (var (field, text) in new[] {
                ("shopOpenD1", "Well, hello there, young sapling!"), ("shopOpenD2", "What can I do for you?"),
                ("buyStuffD1", "I'd like to buy something."), ("buyStuffD2", "Have a look, then."),
                ("getQuestD1", "Do you have anything for me to do?"), ("getQuestD2", "As a matter of fact, I do."),
                ("getQuestD3", "My fire's gone out, and these old bones can't go gathering."), ("getQuestD4", "Would you bring me three twigs?"),
                ("getQuestD5", "Should I help him?"), ("accpetQuestD1", "Sure!"), ("accpetQuestD2", "Splendid! Three twigs, then."),
                ("denyQuestD1", "No."), ("denyQuestD2", "Well, suit yourself."),
                ("midquestTwigD1", "Still waiting on those twigs, sonny."), ("completeTwigD1", "Here are your twigs."),
                ("completeTwigD2", "Thank you! Now six black feathers, for my pillow."), ("midquestFeatherD1", "Still waiting on those feathers."),
                ("completeFeatherD1", "Here are your feathers."), ("completeFeatherD2", "Wonderful! Here's 40 for your trouble."),
                ("noQuestD1", "I've nothing for you right now. Come back later.") })
                Set(shop, field, text);
            var twigs = new QuestDetails();
            Set(twigs, "character", Speaker.Grandpa);
            Set(twigs, "itemID", 234);   // Twig
            Set(twigs, "targetValue", 3);
            var feathers = new QuestDetails();
            Set(feathers, "character", Speaker.Grandpa);
            Set(feathers, "itemID", 235);   // Black Feather
            Set(feathers, "targetValue", 6);
            Set(shop, "quests", new[] { twigs, feathers });
            Fill(grandpa);
        }

        /// <summary>The crude map, which the kitchen's chest holds: a second map of the world map's, shown while the player
        /// holds it and not the map, with the same three places; its own overlays are the checkpoints' crude waypoints.</summary>
        static void CrudeMap()
        {
            var world = GameObject.Find("World Map").transform;
            var map = Make("Crude Map", world, typeof(global::Map)).GetComponent<global::Map>();
            Set(map, "priority", 1);
            Set(map, "requiredItem", ItemNameID.CrudeMap);
            Set(map, "headerText", Add<TextMeshProUGUI>("Crude Map Header", map.transform));
            Set(map, "closeButton", Button("Close Crude Map", map.transform, map.OnCloseButton, "X").gameObject);
            Set(map, "locationMarker", Add<RectTransform>("Crude Location Marker", map.transform));
            float x = -200;
            Button previous = null;
            foreach (var region in new[] { Region.Home, Region.MountainVillage, Region.HillsVillage })
            {
                var location = Make("Crude " + region.ToDisplayName(), map.transform, typeof(MapLocation)).GetComponent<MapLocation>();
                location.transform.localPosition = new Vector3(x += 100, 0, 0);
                var button = location.gameObject.AddComponent<Button>();
                button.onClick.AddListener(location.OnButtonPressed);
                Set(location, "region", region);
                Set(location, "button", button);
                Set(location, "image", location.gameObject.AddComponent<Image>());
                var locked = Add<Image>("Crude " + region.ToDisplayName() + " Locked", location.transform);
                Set(location, "lockedImage", locked);
                button.interactable = false;
                var saved = locked.gameObject.AddComponent<BaseGameObejct>();
                saved.guid = "crude-map-location-" + region;
                saved.registerPosition = false;
                var checkpoint = GameObject.Find(region.ToDisplayName() + " Checkpoint").GetComponent<Checkpoint>();
                checkpoint.checkpointOnCrudeMap = true;
                checkpoint.waypointToUnlockCrude = locked.gameObject;
                if (previous != null)
                {
                    button.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnLeft = previous };
                    previous.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnLeft = previous.navigation.selectOnLeft, selectOnRight = button };
                }
                previous = button;
            }
            map.gameObject.SetActive(false);
            Fill(map.gameObject);
        }
    }
}
