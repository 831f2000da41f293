/*
 * Sets up talking and quests: a dialogue canvas holding the dialogue bar, its answer-button
 * prefab, two subtitle elements and the quest menu, then the mental cowboy with a 2 by 2 trigger
 * and his single quest. Component references are handed to the scripts by Set on named fields. The
 * Assets part registers a factory for the dialogue database that fills its announcers and regions
 * from the two enums.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using VelsaVel.EasyDialogue;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>Talking and quests: the dialogue bar, the quest menu, and a quest giver beside the player
        /// (the mental cowboy, who wants seven spider hairs for a spider hat).</summary>
        static partial void Quests()
        {
            // A root canvas of its own, apart from the Interface canvas the other scenes use,
            // holds the bar, the subtitles and the quest menu.
            var canvas = Make("Dialogue Interface", null, typeof(Canvas));
            DialogueBar(canvas.transform);
            QuestMenu(canvas.transform);

            var cowboy = Make("Mental Cowboy", null, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D), typeof(MentalCowboy));
            cowboy.transform.position = new Vector3(20, -0.2f, 0);
            var area = cowboy.GetComponent<BoxCollider2D>();
            area.isTrigger = true;
            area.size = new Vector2(2, 2);
            var quest = new QuestDetails();
            Set(quest, "character", Speaker.MentalCowboy);
            Set(quest, "itemID", 295);   // Spider Hair
            Set(quest, "targetValue", 7);
            Set(cowboy.GetComponent<MentalCowboy>(), "quests", new[] { quest });
            Fill(cowboy);
        }

        static void DialogueBar(Transform canvas)
        {
            var display = Make("Dialogue Display", canvas, typeof(DialogueDisplay)).GetComponent<DialogueDisplay>();
            var bar = Add<Image>("Dialogue Bar", display.transform);
            Set(display, "dialogueBar", bar);
            // The player's speaker is a bare object under the bar, given no components here.
            Set(display, "playerDialogueSpeaker", Make("Player Speaker", bar.transform));
            Set(display, "dialogueSpeakerIcon", Add<Image>("Speaker Icon", bar.transform));
            var text = Make("Dialogue Text", bar.transform, typeof(TextMeshProUGUI), typeof(LayoutElement));
            Set(display, "dialogueSpeakerText", text.GetComponent<TextMeshProUGUI>());
            Set(display, "dialogueSpeakerTextElement", text.GetComponent<LayoutElement>());
            Set(display, "dialogueEmptyText", Add<TextMeshProUGUI>("Dialogue Empty Text", bar.transform));
            Set(display, "buttonGroupBase", Make("Buttons", bar.transform, typeof(HorizontalLayoutGroup)).transform);
            // The answer prefab comes from DialogueButton, built once through Engine.BuildAsset
            // rather than placed in the scene.
            Set(display, "buttonPrefab", Engine.BuildAsset(DialogueButton));
            foreach (var name in new[] { "subtitlesElement", "subtitlesAlternateElement" })
            {
                // The loop's name serves twice: as the display field to fill and to pick the
                // object's name, so subtitlesElement becomes Subtitles and
                // subtitlesAlternateElement becomes Subtitles Above Bar; both sit on the canvas,
                // not on the bar.
                var subtitles = Make(name == "subtitlesElement" ? "Subtitles" : "Subtitles Above Bar", canvas, typeof(TextMeshProUGUI), typeof(SubtitleElement));
                // Each SubtitleElement's element field points back to its own object.
                Set(subtitles.GetComponent<SubtitleElement>(), "element", subtitles);
                Set(display, name, subtitles.GetComponent<SubtitleElement>());
            }
            Fill(display.gameObject);
        }

        /// <summary>The prefab of an answer button on the dialogue bar.</summary>
        static GameObject DialogueButton()
        {
            // AnswerButtonCall's Awake needs both the Button and the DialogueBarButton on this
            // same object, which is why all three are added together.
            var button = Make("Answer Button", null, typeof(Image), typeof(Button), typeof(DialogueBarButton), typeof(AnswerButtonCall));
            Set(button.GetComponent<DialogueBarButton>(), "text", Add<TextMeshProUGUI>("Answer", button.transform));
            return button;
        }

        /// <summary>The answer button prefab's onClick call to its own DialogueBarButton, which each copy makes to its own.</summary>
        class AnswerButtonCall : MonoBehaviour
        {
            void Awake() => GetComponent<Button>().onClick.AddListener(GetComponent<DialogueBarButton>().OnButtonPressed);
        }

        /// <summary>The quest menu (Q): a header and three rows of quest details, hidden until opened.</summary>
        static void QuestMenu(Transform canvas)
        {
            var menu = Make("Quest Menu", canvas, typeof(global::QuestMenu)).GetComponent<global::QuestMenu>();
            var container = Make("Quests", menu.transform);
            Set(menu, "container", container);
            Set(menu, "headerText", Add<TextMeshProUGUI>("Quests Header", container.transform));
            var previous = Add<Button>("Previous", container.transform);
            previous.onClick.AddListener(menu.PreviousButton);
            Set(menu, "previousButton", previous);
            var next = Add<Button>("Next", container.transform);
            next.onClick.AddListener(menu.NextButton);
            Set(menu, "nextButton", next);
            for (int i = 1; i <= 3; i++)
            {
                // Each row is its own Image, Button and QuestDetailsElement; row is declared
                // inside the loop, so each click lambda focuses the row it was made with, Quest 1
                // to Quest 3.
                var row = Make("Quest " + i, container.transform, typeof(Image), typeof(Button), typeof(QuestDetailsElement)).GetComponent<QuestDetailsElement>();
                Set(row, "button", row.GetComponent<Button>());
                row.GetComponent<Button>().onClick.AddListener(() => menu.SetFocusedQuest(row));
                Set(row, "backgroundImage", row.GetComponent<Image>());
                Set(row, "descriptionText", Add<TextMeshProUGUI>("Quest " + i + " Description", row.transform));
                Set(row, "indexText", Add<TextMeshProUGUI>("Quest " + i + " Number", row.transform));
            }
            Fill(menu.gameObject);
        }
    }

    public static partial class Assets
    {
        /// <summary>The dialogue database: an announcer of each Announcer (the mental cowboy's voice lower) and a region of
        /// each Region, as the game's enums name them.</summary>
        static partial void QuestAssets()
        {
            // The lambda builds the database when the registration calls it, under the key
            // dialogue-database.
            Resources.Register("dialogue-database", () =>
            {
                var database = ScriptableObject.CreateInstance<DialogueDatabase>();
                // Announcer NULL is skipped; every other value becomes an announcer whose id is
                // its int value and whose name and blank sprite come from ToString, so an enum of
                // NULL and four voices gives four announcers, the mental cowboy's at pitch 0.8 and
                // the rest at 1.
                Set(Get(database, "annoucerSettings"), "announcers", System.Enum.GetValues<Announcer>().Where(a => a != Announcer.NULL)
                    .Select(a => new DialogueAnnouncer((int)a, a.ToString(), Sprite.Blank(a.ToString())) { audioPitch = a == Announcer.MentalCowboy ? 0.8f : 1f }).ToArray());
                // Region is written in full to take the dialogue library's enum; its NULL is
                // skipped the same way, and each other value becomes a region by its int value and
                // name.
                Set(Get(database, "regionSettings"), "definitions", System.Enum.GetValues<VelsaVel.EasyDialogue.Region>().Where(r => r != VelsaVel.EasyDialogue.Region.NULL)
                    .Select(r => new DialogueRegion((int)r, r.ToString(), Sprite.Blank(r.ToString()))).ToArray());
                // the namespace the database's enum generators write in, as the game's Announcer and Region are
                foreach (var settings in new[] { "regionSettings", "annoucerSettings" }) Set(Get(database, settings), "namespaceValue", "VelsaVel.EasyDialogue");
                return database;
            });
        }
    }
}
