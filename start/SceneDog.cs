using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;
using VelsaVel.EasyInventory;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The dog's owner, the Viking at x 240, who gives the player the dog (x -9) for three hunks of honey and
        /// then 100 coins; the dog's menu (Interact by the owned dog): its health and hunger, follow and fetch, its
        /// name, and Pick Up, which puts it in the backpack as the Doggie item, whose prefab brings it back where dropped.</summary>
        static void Doggie()
        {
            var viking = Make("Viking", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(global::Viking));
            viking.transform.position = new Vector3(240, 0, 0);
            var honey = new QuestDetails();
            Set(honey, "character", Speaker.Viking);
            Set(honey, "itemID", (int)ItemNameID.Honey);
            Set(honey, "targetValue", 3);
            var coins = new QuestDetails();
            Set(coins, "character", Speaker.Viking);
            Set(coins, "type", Enum.Parse(typeof(QuestDetails).GetNestedType("Type", System.Reflection.BindingFlags.NonPublic), "Money"));
            Set(coins, "targetValue", 100);
            Set(viking.GetComponent<global::Viking>(), "quests", new[] { honey, coins });
            Fill(viking);
            Person(viking, true);
            // his dog walks past him (both bodies are on the people's layer)
            viking.AddComponent<IgnoreCollisionPlayer>().ignoreDoggie = true;

            var menu = Make("Dog Menu", GameObject.Find("Interface").transform, typeof(VerticalLayoutGroup), typeof(DogMenu)).GetComponent<DogMenu>();
            ((RectTransform)menu.transform).sizeDelta = new Vector2(400, 500);
            Set(menu, "nameField", DogMenuPart<TMP_InputField>("Dog Name", menu));
            var field = (TMP_InputField)Get(menu, "nameField");
            field.textComponent = Add<TextMeshProUGUI>("Dog Name Text", field.transform);
            field.onSelect.AddListener(_ => menu.OnNameFieldFocused());
            field.onDeselect.AddListener(_ => menu.OnNameFieldDefocused());
            field.onEndEdit.AddListener(_ => menu.OnAnyValueChanged());
            Set(menu, "healthSlider", DogMenuPart<Slider>("Dog Health", menu));
            Set(menu, "hungerSlider", DogMenuPart<Slider>("Dog Hunger", menu));
            foreach (var name in new[] { "Follow", "Fetch" })
            {
                // a click or Enter on the toggle tells the menu, once the toggle has changed; the menu's own setting of
                // the toggles to the dog's state does not
                var toggle = DogMenuPart<Toggle>(name, menu);
                var trigger = toggle.gameObject.AddComponent<EventTrigger>();
                foreach (var type in new[] { EventTriggerType.PointerClick, EventTriggerType.Submit })
                {
                    var entry = new EventTrigger.Entry { eventID = type };
                    entry.callback.AddListener(_ => menu.OnAnyValueChanged());
                    trigger.triggers.Add(entry);
                }
                var label = Add<TextMeshProUGUI>(name + " Label", toggle.transform);
                label.text = name;
                Set(menu, name.ToLower() + "Toggle", toggle);
                if (name == "Fetch") Set(menu, "fetchToggleLabel", label);
            }
            Set(menu, "pickUpButton", Button("Pick Up", menu.transform, menu.PickUpButton, "Pick Up"));
            Fill(menu.gameObject);

            // the picked-up dog, dropped from the backpack, comes back where it lands
            Set(ItemDatabase.GetItem((int)ItemNameID.Doggie), "prefabReference", Engine.BuildAsset(() => Make("Doggie", null, typeof(DogPrefabHelper))));
        }

        static T DogMenuPart<T>(string name, DogMenu menu) where T : Component
        {
            var part = Add<T>(name, menu.transform);
            part.gameObject.AddComponent<Image>();
            ((RectTransform)part.transform).sizeDelta = new Vector2(300, 60);
            return part;
        }
    }
}
