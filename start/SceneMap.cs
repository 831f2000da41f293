using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The world map (M, with the map item) on the interface, with a location for each of three
        /// checkpoints on the way: Home where the player starts (x 1: a journey never sets a place 0), Mountain Village at the mines door (x 100) and
        /// Hills Village at x 112. Reaching a checkpoint with the map unlocks its location; an unlocked one is chosen
        /// (arrow keys, Enter) and travelled to (Enter on the prompt's Travel).</summary>
        static partial void Map()
        {
            var canvas = GameObject.Find("Interface").transform;
            var world = Make("World Map", canvas, typeof(WorldMap)).GetComponent<WorldMap>();
            var map = Make("Map", world.transform, typeof(global::Map)).GetComponent<global::Map>();
            Set(map, "headerText", Add<TextMeshProUGUI>("Map Header", map.transform));
            Set(map, "closeButton", Button("Close Map", map.transform, map.OnCloseButton, "X").gameObject);
            Set(map, "locationMarker", Add<RectTransform>("Location Marker", map.transform));
            float x = -200;
            Button previous = null;
            foreach (var (region, at) in new[] { (Region.Home, 1f), (Region.MountainVillage, 100f), (Region.HillsVillage, 112f) })
            {
                var location = Make(region.ToDisplayName(), map.transform, typeof(MapLocation)).GetComponent<MapLocation>();
                location.transform.localPosition = new Vector3(x += 100, 0, 0);
                var button = location.gameObject.AddComponent<Button>();
                button.onClick.AddListener(location.OnButtonPressed);
                Set(location, "region", region);
                Set(location, "button", button);
                Set(location, "image", location.gameObject.AddComponent<Image>());
                Add<TextMeshProUGUI>(region.ToDisplayName() + " Label", location.transform).text = region.ToDisplayName();
                // locked while its overlay shows; the save keeps the overlay's state by its id
                var locked = Add<Image>(region.ToDisplayName() + " Locked", location.transform);
                Set(location, "lockedImage", locked);
                button.interactable = false;
                var saved = locked.gameObject.AddComponent<BaseGameObejct>();
                saved.guid = "map-location-" + region;
                saved.registerPosition = false;
                MapCheckpoint(region, at, locked.gameObject);
                // left and right go along the map's locations (a locked one is passed over by choosing)
                if (previous != null)
                {
                    button.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnLeft = previous };
                    previous.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnLeft = previous.navigation.selectOnLeft, selectOnRight = button };
                }
                previous = button;
            }
            var prompt = Make("Fast Travel Prompt", world.transform);
            prompt.transform.localPosition = new Vector3(0, -150, 0);
            Set(world, "fastTravelPrompt", prompt);
            Set(world, "fastTravelPromptText", Add<TextMeshProUGUI>("Fast Travel Prompt Text", prompt.transform));
            Set(world, "fastTravelPromptConfirmButton", Button("Travel", prompt.transform, world.ConfirmTravelToLocation, "Travel").gameObject);
            Button("Stay", prompt.transform, () => world.SetFastTravelPromptActive(false), "Stay").transform.localPosition = new Vector3(100, 0, 0);
            Fill(world.gameObject);
        }

        /// <summary>A region's checkpoint: a trigger 4 wide on the way, where a journey on the map arrives.</summary>
        static void MapCheckpoint(Region region, float x, GameObject locked)
        {
            var point = Make(region.ToDisplayName() + " Checkpoint", null, typeof(BoxCollider2D), typeof(Checkpoint));
            point.transform.position = new Vector3(x, 0, 0);
            point.GetComponent<BoxCollider2D>().isTrigger = true;
            point.GetComponent<BoxCollider2D>().size = new Vector2(4, 3);
            var checkpoint = point.GetComponent<Checkpoint>();
            Set(checkpoint, "region", region);
            checkpoint.checkpointData = new SceneData("Player", new Vector2(x, -0.1f), GameObject.FindGameObjectWithTag("Player").transform.localScale.y, new Vector2(x, -0.1f), CameraSize, new AudioClip[5]);
            checkpoint.waypointToUnlock = locked;
            Fill(point);
        }
    }
}
