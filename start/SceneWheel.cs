using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using VelsaVel.EasyInventory;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The wheel of fortune: the wheel man (x 40) sells the tickets and spins the wheel, whose menu shows the
        /// daily prize, the daily winnings and the jackpot; the item collection's images, one for each daily prize, which
        /// a won prize unlocks. The daily prizes and their chances are in start/Data/prizes.tsv.</summary>
        static partial void Wheel()
        {
            var canvas = GameObject.Find("Interface").transform;
            // the dialogue bar's answers that show an item (the tickets to spin with)
            Set(UnityEngine.Object.FindObjectOfType<DialogueDisplay>(), "imageButtonPrefab", Engine.BuildAsset(DialogueImageButton));
            var prizes = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "Data", "prizes.tsv"))
                .Where(l => !l.StartsWith("#") && l.Trim() != "").Select(l => l.Split('\t')).ToArray();

            var menu = Make("Wheel Of Fortune", canvas, typeof(WheelOfFortuneMenu)).GetComponent<WheelOfFortuneMenu>();
            var wheel = Make("Wheel", menu.transform, typeof(Image));
            Set(menu, "wheelTransform", (RectTransform)wheel.transform);
            // the slots the wheel's quarters show, in the menu's order: the daily prize, the daily winnings and the jackpot
            Set(menu, "slots", new[] { "Daily Prize", "Daily Winnings", "Jackpot" }.Select(name =>
            {
                var slot = Add<WheelOfFortuneSlotElement>(name, wheel.transform);
                Set(slot, "itemIcon", Add<Image>(name + " Item", slot.transform));
                Set(slot, "coinsIcon", Make(name + " Coins", slot.transform));
                Set(slot, "moneyBagsIcon", Make(name + " Money Bags", slot.transform));
                var value = Make(name + " Value", slot.transform);
                Set(slot, "valueTextBase", value);
                Set(slot, "valueText", Add<TextMeshProUGUI>(name + " Value Text", value.transform));
                return slot;
            }).ToArray());
            var prizeType = typeof(WheelOfFortuneMenu).GetNestedType("PrizeItem", System.Reflection.BindingFlags.NonPublic);
            var possible = Array.CreateInstance(prizeType, prizes.Length);
            for (int i = 0; i < prizes.Length; i++)
            {
                var prize = Activator.CreateInstance(prizeType, true);
                Set(prize, "chanceRating", int.Parse(prizes[i][2]));
                Set(prize, "itemID", new WheelOfFortuneMenu.ItemID(int.Parse(prizes[i][0])));
                possible.SetValue(prize, i);
            }
            Set(menu, "possiblePrizeItems", possible);
            At(Button("Skip Spin", menu.transform, menu.SkipSpinButton, "Skip"), 0, -200);
            Fill(menu.gameObject);

            var man = UnityEngine.Object.FindObjectOfType<WheelMan>();
            Set(man, "shopName", "Wheel Of Fortune");
            Set(man, "items", new[] { ItemNameID.UnluckyTicket, ItemNameID.RegularTicket, ItemNameID.LuckyTicket, ItemNameID.PremiumTicket });
            Set(man, "owner", Speaker.WheelMan);
            Set(man, "openDialogue", man.talk1D1.content);
            // the daily prizes in the item collection's order, by which a won prize unlocks its image
            man.prizes = prizes.Select(p => new PrizeItem { id = int.Parse(p[0]) }).ToArray();

            var collection = Make("Item Collection", canvas, typeof(ItemCollection)).GetComponent<ItemCollection>();
            SlotGrid(collection.gameObject, 0, 300, 12, 1);
            collection.itemCollection = prizes.Select(p =>
            {
                var image = Add<Image>("Collected " + p[1], collection.transform);
                image.sprite = ItemDatabase.GetItem(int.Parse(p[0])).Icon;
                return image;
            }).ToArray();
        }

        /// <summary>The prefab of an answer on the dialogue bar that shows an item's icon.</summary>
        static GameObject DialogueImageButton()
        {
            var button = Make("Image Answer Button", null, typeof(Image), typeof(Button), typeof(DialogueBarButton), typeof(AnswerButtonCall));
            Set(button.GetComponent<DialogueBarButton>(), "image", Add<Image>("Answer Image", button.transform));
            return button;
        }
    }
}
