using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VelsaVel.EasyDialogue;
using VelsaVel.EasyInventory;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>What the hobo's work and the ranger's jail read: the hobo's home (where he stands) to come back to, the
        /// places he steals from (the last where he is caught), and the ranger's station, whose outside door leads down to
        /// the jail, with its cage and the inside door back up.</summary>
        static partial void People()
        {
            var hobo = GameObject.Find("Hobo").GetComponent<HoboController>();
            var ranger = GameObject.Find("Ranger").GetComponent<Ranger>();
            hobo.home = hobo.middle = hobo.transform.position;
            hobo.ground = LayerMask.GetMask("Locations");
            hobo.groundCheck.transform.localPosition = new Vector3(0, -1, 0);
            // the shop, the chest, the furnace, the cowboy and McLean
            hobo.targets = new[] { 6, 11, 15, 20, 25 }.Select(x =>
            {
                var spot = Make("Hobo Steal Spot", null);
                spot.transform.position = new Vector3(x, 0, 0);
                return spot;
            }).ToArray();
            hobo.ranger = ranger.GetComponent<Animator>();
            // on his errands he walks past the others, as the player does
            foreach (var body in Object.FindObjectsOfType<Collider2D>())
                if (body.gameObject.layer == 12 && body.transform.parent != hobo.transform) Physics2D.IgnoreCollision(hobo.transform.Find("Body").GetComponent<Collider2D>(), body);

            var jail = new Vector3(ranger.transform.position.x + 2, -30, 0);
            var floor = Add<BoxCollider2D>("Jail Floor", null);
            floor.gameObject.layer = LayerMask.NameToLayer("Locations");
            floor.transform.position = jail + new Vector3(0, -1.6f, 0);
            floor.transform.localScale = new Vector3(20, 1, 1);
            hobo.rangerDoorOutside = ranger.outsideDoor = Door("Ranger Station Door", new Vector3(jail.x, 0, 0), jail);
            hobo.rangerDoorInside = ranger.insideDoor = Door("Jail Door", jail + new Vector3(-4, 0, 0), new Vector2(jail.x, 0.1f));
            hobo.cageDoor = Make("Jail Cage Door", null, typeof(Animator), typeof(AudioSource));
            hobo.cageDoor.transform.position = jail + new Vector3(5, 0, 0);
        }

        /// <summary>A door that moves whoever goes through it to the given place.</summary>
        static SwitchScene Door(string name, Vector3 at, Vector2 to)
        {
            var door = Make(name, null, typeof(Animator), typeof(AudioSource), typeof(SwitchScene)).GetComponent<SwitchScene>();
            door.transform.position = at;
            door.switchType = SwitchType.RegularDoor;
            door.newPlayerPosition = to;
            return door;
        }

        /// <summary>A villager at x 128 who talks through a dialogue tree: asks for three twigs (Yes gives the quest, No
        /// ends the talk), and gives a hamburger for them; and the quest bar on the interface, showing the focused quest.</summary>
        static partial void Trees()
        {
            var villager = Make("Villager", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource),
                typeof(UniqueIdentifier), typeof(DialogueTreeInstance));
            villager.transform.position = new Vector3(128, 0, 0);
            Set(villager.GetComponent<DialogueTreeInstance>(), "dialogueTree", TwigTree());
            Fill(villager);
            Person(villager, true);

            var bar = Make("Quest Display Bar", GameObject.Find("Interface").transform, typeof(Image), typeof(QuestDisplayBar)).GetComponent<QuestDisplayBar>();
            Set(bar, "detailsText", Add<TextMeshProUGUI>("Quest Details", bar.transform));
            Set(bar, "iconImage", Add<Image>("Quest Icon", bar.transform));
            Set(bar, "valueText", Add<TextMeshProUGUI>("Quest Value", bar.transform));
        }

        const int TwigQuest = 1;

        /// <summary>The villager's tree: a question with Yes and No, the quest it starts, and the check that the quest is
        /// done, which takes the twigs and gives the reward.</summary>
        static DialogueTree TwigTree()
        {
            var quest = new DialogueQuest();
            Set(quest, "announcer", Announcer.Generic1);
            Set(quest, "identifier", TwigQuest);
            Set(quest, "itemNameID", ItemNameID.Twig);
            Set(quest, "targetValue", 3);
            Set(quest, "rewardItemsDefinitions", new[] { new DialogueDynamicElement.ItemAmount { item = ItemNameID.Hamburger, amount = 1 } });

            var question = Line(1, "Could you bring me three twigs?", 0);
            Set(question, "hasButtons", true);
            Set(question, "buttons", new[] { Answer("Yes", 2), Answer("No", 3) });
            var accepted = Line(2, "Thank you! Three twigs, please.", 10, true);
            Set(accepted, "startQuest", true);
            Set(accepted, "questPointers", new[] { new DialogueElement.QuestPointer { questIdentifier = TwigQuest } });
            var check = new DialogueDynamicElement();
            Set(check, "isDynamic", true);
            Set(check, "requiredQuestIDs", new[] { TwigQuest });
            Set(check, "requiresQuestCompletion", true);
            Set(check, "incompleteElement", Line(10, "Have you found three twigs yet?", 10, true));
            Set(check, "completeElement", Line(10, "Three twigs! Here, have this hamburger.", 20, true));

            var tree = ScriptableObject.CreateInstance<DialogueTree>();
            tree.name = "villager-tree";
            Set(tree, "quests", new[] { quest });
            Set(tree, "elements", new[]
            {
                Node(Line(0, "Hello there! My fire is going out.", 1)), Node(question), Node(accepted),
                Node(Line(3, "Oh well, maybe another time.", 0, true)), check,
                Node(Line(20, "My fire is burning nicely now, thanks!", 20, true)),
            });
            return tree;
        }

        /// <summary>A line of the villager's, followed by the next on Interact, or closing the talk until the next.</summary>
        static DialogueElement Line(int id, string text, int next, bool close = false)
        {
            var line = new DialogueElement();
            Set(line, "identifier", id);
            Set(line, "announcer", Announcer.Generic1);
            Set(line, "text", text);
            Set(line, "nextIdentifier", next);
            Set(line, "linkedIDBehaviour", close ? DialogueElement.LinkedIdentifierBehaviour.CloseDialogue : DialogueElement.LinkedIdentifierBehaviour.DisplayLinked);
            return line;
        }

        static DialogueDynamicElement Node(DialogueElement line)
        {
            var node = new DialogueDynamicElement();
            Set(node, "element", line);
            return node;
        }

        static DialogueElement.Button Answer(string text, int next)
        {
            var answer = new DialogueElement.Button();
            Set(answer, "text", text);
            Set(answer, "linkedElementIdentifier", next);
            return answer;
        }
    }
}
