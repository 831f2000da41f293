using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VelsaVel.EasyInventory;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>What carries the player: the airship's flight, which McLean starts (his quests, his walk to it),
        /// from its building site at x 30 to the hills at x 249, past the market's ground; the fishing boat with its
        /// fisher between its dock at x 194 and the island at x 176..182; the mine's elevator at x 168, which its
        /// button sends up to the ledge once the miner at x 164 has his lever.</summary>
        static partial void Vehicles()
        {
            var player = GameObject.FindGameObjectWithTag("Player").transform;
            float size = player.localScale.y, camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<UnityEngine.Camera>().orthographicSize;
            // the scene data of a place the player is carried to: the player stays where the vehicle has it, the music changes
            SceneData Place(AudioClip music) => new SceneData("Player", Vector2.zero, size, Vector2.zero, camera, new[] { music, null, null, null, null });

            // the airship, landed: McLean stands in it at ground level, its checkpoint where the player passes
            var ship = Object.FindObjectOfType<Airship>();
            ship.airshipCheckpoint.transform.localPosition = new Vector3(0, 2.72f, 0);
            ship.engineSmoke = Make("Engine Smoke", ship.transform, typeof(ParticleSystem));
            ship.engineSmoke.SetActive(false);
            ship.birds = Enumerable.Range(1, 3).Select(i => { var bird = Make("Sky Bird " + i, ship.transform); bird.SetActive(false); return bird; }).ToList();
            ship.skyMusic = AudioClip.Silent("sky-music", 0);
            ship.sky1Data = ship.sky2Data = Place(ship.skyMusic);
            ship.hillsData = Place(AudioClip.Silent("hills-music", 0));
            ship.buildingSiteData = Place(null);
            // up over the people and the hazards (the sky at the fourth point), on over the doors (the second sky),
            // down to the hills; and back from the first sky to the building site when the player is not aboard
            Vector2 site = ship.transform.position;
            ship.toPiratePoints = new List<Vector2> { site + new Vector2(0, 4), new Vector2(40, 5), new Vector2(55, 11), new Vector2(56, 11), new Vector2(80, 13) };
            ship.toHillsPoints = new List<Vector2> { new Vector2(110, 15), new Vector2(140, 15), new Vector2(160, 13), new Vector2(161, 13), new Vector2(200, 8), new Vector2(249, -1), new Vector2(249, site.y) };
            ship.toBuildingSitePoints = new List<Vector2> { new Vector2(50, 8), new Vector2(38, 2), site };
            Solid("Hills", new Vector2(248, -1.6f), new Vector2(16, 1));

            // McLean: his four quests, the airship's building stages, the engine in his house behind its door at x 24
            var mclean = Object.FindObjectOfType<Mclean>();
            var walker = mclean.GetComponent<McleanController>();
            Set(mclean, "quests", new[] { Quest(Speaker.Mclean, ItemNameID.BagOfNails, 1), Quest(Speaker.Mclean, ItemNameID.Cloth, 10),
                Quest(Speaker.Mclean, ItemNameID.IronClump, 5), Quest(Speaker.Mclean, ItemNameID.Engine, 1) });
            mclean.airship = ship.gameObject;
            mclean.airshipProgress = Enumerable.Range(1, 4).Select(i => { var stage = Make("Airship Stage " + i, ship.transform); stage.SetActive(false); return stage; }).ToArray();
            var engine = Make("Engine", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource), typeof(GiveItemNew));
            engine.transform.position = new Vector3(22.5f, -0.6f, 0);
            engine.GetComponent<BoxCollider2D>().isTrigger = true;
            engine.GetComponent<GiveItemNew>().itemId = (int)ItemNameID.Engine;
            Fill(engine);
            mclean.engineItem = engine.GetComponent<GiveItemNew>();
            var door = Make("McLean's House Door", null, typeof(Animator), typeof(AudioSource), typeof(SwitchScene)).GetComponent<SwitchScene>();
            door.transform.position = new Vector3(24, -0.6f, 0);
            door.switchType = SwitchType.RegularDoor;
            Fill(door.gameObject);
            walker.insideDoor = walker.outsideDoor = door;
            // the floor of his house, which he passes through on his way out (not a blank collider of his own)
            Object.DestroyImmediate(walker.houseFloor.gameObject);
            walker.houseFloor = Solid("McLean's House Floor", new Vector2(22.5f, -1.6f), new Vector2(3, 1)).GetComponent<BoxCollider2D>();
            walker.ground = LayerMask.GetMask("Locations");
            // out of his door and into the airship; back through the door to his house
            float y = -0.6f;
            walker.toAirshipWaypoints = new List<Vector2> { new Vector2(25, y), new Vector2(24, y), new Vector2(site.x + 0.14f, y) };
            walker.toHouseWaypoints = Enumerable.Range(0, 6).Select(i => new Vector2(29 - i, y)).ToList();

            // the fishing boat at its dock, its fisher and his friend aboard, and the island it sails to
            var boat = Make("Fishing Boat", null, typeof(Rigidbody2D), typeof(FishingBoat));
            boat.transform.position = new Vector3(194, -1.3f, 0);
            var hull = boat.GetComponent<Rigidbody2D>();
            hull.bodyType = RigidbodyType2D.Kinematic;
            hull.gravityScale = 0;
            var sailing = boat.GetComponent<FishingBoat>();
            sailing.islandX = 184.5f;
            sailing.mainlandX = 194.1f;
            var deck = Add<BoxCollider2D>("Boat Deck", boat.transform);
            deck.gameObject.layer = LayerMask.NameToLayer("Locations");
            deck.size = new Vector2(5, 0.4f);
            sailing.Flip = Make("Boat Flip", boat.transform);
            var fisher = Make("Fisher", sailing.Flip.transform, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D), typeof(Fisher1));
            fisher.transform.localPosition = new Vector3(1.5f, 1.2f, 0);
            var near = fisher.GetComponent<BoxCollider2D>();
            near.isTrigger = true;
            near.size = new Vector2(2, 2);
            Set(fisher.GetComponent<Fisher1>(), "quests", new[] { Quest(Speaker.Fisher1, ItemNameID.AntiqueHat, 1), Quest(Speaker.Fisher1, ItemNameID.Slime, 6) });
            fisher.GetComponent<Fisher1>().fisher2 = Add<Animator>("Fisher's Friend", sailing.Flip.transform);
            Fill(boat);
            Solid("Island", new Vector2(179, -1.6f), new Vector2(6, 1));

            // the mine's elevator, level with the ground, with its button aboard; the ledge at its top; the miner
            var elevator = Make("Elevator", null, typeof(BoxCollider2D), typeof(BaseGameObejct), typeof(Elevator)).GetComponent<Elevator>();
            elevator.gameObject.layer = LayerMask.NameToLayer("Locations");
            elevator.transform.position = new Vector3(168, -1.3f, 0);
            elevator.GetComponent<BoxCollider2D>().size = new Vector2(3, 0.4f);
            elevator.GetComponent<BaseGameObejct>().guid = "mine-elevator";
            elevator.otherEnd = Make("Elevator Top", null).transform;
            elevator.otherEnd.position = new Vector3(168, 5.7f, 0);
            var button = Zone("Elevator Button", elevator.transform, 0, 1.1f, 3, 1.8f, typeof(SpriteRenderer), typeof(AudioSource), typeof(ElevatorButton)).GetComponent<ElevatorButton>();
            button.elevator = elevator;
            Fill(elevator.gameObject);
            Solid("Mine Ledge", new Vector2(172.5f, 5.4f), new Vector2(6, 1));
            var miner = Make("Miner", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(Miner));
            miner.transform.position = new Vector3(164, 0, 0);
            Set(miner.GetComponent<Miner>(), "quests", new[] { Quest(Speaker.Miner, ItemNameID.Lever, 1) });
            Fill(miner);
            Person(miner, true);
        }

        /// <summary>A quest of a person's that wants items: the given count of one item.</summary>
        static QuestDetails Quest(Speaker character, ItemNameID item, int count)
        {
            var quest = new QuestDetails();
            Set(quest, "character", character);
            Set(quest, "itemID", (int)item);
            Set(quest, "targetValue", count);
            return quest;
        }
    }
}
