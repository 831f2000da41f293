using UnityEngine;
using UnityStandIn;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The camera's size, which a door or a journey sets the camera back to.</summary>
        static float CameraSize => GameObject.FindGameObjectWithTag("MainCamera").GetComponent<UnityEngine.Camera>().orthographicSize;

        /// <summary>To the right of the people, past the hazards: the door into the Mountain Mines (x 100), a house
        /// door (x 106) and the mine shaft (x 118) that drops the player into the mines.</summary>
        static partial void Doors()
        {
            // the game's scene kept the camera (with CameraFollowPlayer) as the first child of "Scripts", where doors look for it
            GameObject.FindGameObjectWithTag("MainCamera").transform.SetParent(GameObject.FindGameObjectWithTag("Scripts").transform, true);
            GameObject.FindGameObjectWithTag("Player").AddComponent<TeleporterUser>();

            var mines = GameObject.FindGameObjectWithTag("MMD");
            mines.transform.position = new Vector3(100, -0.1f, 0);
            Door(mines, "Mountain Mines", new Vector2(100, -40.1f));

            // a house whose room lies below the way, reached through BaseUseDoors
            Room("House", new Vector2(106, -20), 10);
            UseDoor("House Door", new Vector2(106, -0.1f), new Vector2(106, -20.1f));
            UseDoor("House Exit", new Vector2(106, -20.1f), new Vector2(106, -0.1f));

            var shaft = Make("Mine Shaft", null, typeof(BoxCollider2D), typeof(SceneTeleporter));
            shaft.transform.position = new Vector3(118, -0.1f, 0);
            shaft.GetComponent<BoxCollider2D>().isTrigger = true;
            shaft.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
            var teleporter = shaft.GetComponent<SceneTeleporter>();
            teleporter.LocalMovePlayerPosition = new Vector2(-13, -39.5f);
            Set(teleporter, "sceneToLoad", SceneField("Mountain Mines"));
        }

        /// <summary>The Mountain Mines, loaded into the game by its doors: its BaseScene saves what is dropped or
        /// taken there when the player leaves. A floor 40 wide below the way, the door out and an iron clump.</summary>
        internal static void MountainMines()
        {
            var root = Make("Mountain Mines", null, typeof(UniqueIdentifier), typeof(BaseScene));
            root.transform.position = new Vector3(100, -40, 0);
            Set(root.GetComponent<UniqueIdentifier>(), "value", "mountain-mines");
            Set(root.GetComponent<BaseScene>(), "scene", SceneField("Mountain Mines"));
            Room("Mines", new Vector2(100, -40), 40).SetParent(root.transform, true);
            MinesAudio(root.transform);

            var exit = Make("Mines Exit", root.transform, typeof(Animator), typeof(AudioSource), typeof(SwitchScene));
            exit.transform.localPosition = new Vector3(0, -0.1f, 0);
            Door(exit, "", new Vector2(100, -0.1f));

            var iron = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/Items/Iron Clump"), new Vector3(105, -40.6f, 0), Quaternion.identity);
            iron.GetComponent<GiveItemNew>().prefabItem = false;   // placed, not tossed out as a drop is
            iron.transform.SetParent(root.transform, true);
            Set(iron.AddComponent<UniqueIdentifier>(), "value", "mountain-mines-iron-clump");
            iron.AddComponent<QuickSaveEntity>();
        }

        /// <summary>A SwitchScene door that F opens: a second later the player is at the given place, and the
        /// named scene is loaded (none: the place the player leaves is saved and unloaded).</summary>
        static void Door(GameObject door, string scene, Vector2 to)
        {
            var box = door.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(1.5f, 2);
            var sw = door.GetComponent<SwitchScene>();
            sw.switchType = SwitchType.RegularDoor;
            sw.newPlayerPosition = sw.newCameraPosition = to;
            sw.newCameraSize = CameraSize;
            Set(sw, "loadScene", SceneField(scene));
        }

        /// <summary>A BaseUseDoor: F moves the player and the camera to the other side.</summary>
        static void UseDoor(string name, Vector2 at, Vector2 to)
        {
            var door = Make(name, null, typeof(BoxCollider2D), typeof(Animator), typeof(AudioSource), typeof(BaseUseDoor));
            door.transform.position = at;
            door.GetComponent<BoxCollider2D>().isTrigger = true;
            door.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 2);
            var use = door.GetComponent<BaseUseDoor>();
            use.newTargetTag = "";
            use.PlayerX = use.CameraX = to.x;
            use.PlayerY = use.CameraY = to.y;
            use.CameraSize = CameraSize;
        }

        /// <summary>A room's floor (its top 1.1 below the given middle, as the way's) and its two walls.</summary>
        static Transform Room(string name, Vector2 middle, float width)
        {
            var room = Make(name, null).transform;
            room.position = middle;
            foreach (var (part, at, size) in new[] { ("Floor", new Vector2(0, -1.6f), new Vector2(width, 1)), ("Left Wall", new Vector2(-width / 2, 2), new Vector2(1, 8)), ("Right Wall", new Vector2(width / 2, 2), new Vector2(1, 8)) })
            {
                var box = Add<BoxCollider2D>(name + " " + part, room);
                box.gameObject.layer = LayerMask.NameToLayer("Locations");
                box.transform.localPosition = at;
                box.size = size;
            }
            return room;
        }

        static Utilities.SceneField SceneField(string name)
        {
            var field = new Utilities.SceneField();
            Set(field, "sceneName", name);
            return field;
        }
    }

    public static partial class Assets
    {
        static partial void PlaceAssets() => Engine.RegisterScene("Mountain Mines", Scenes.MountainMines);
    }
}
