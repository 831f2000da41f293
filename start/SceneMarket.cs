using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using VelsaVel.EasyAudio;
using VelsaVel.EasyInventory;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The options popup, a campfire at x 224 (Use opens it as a furnace, Pick Up puts it in the backpack), and
        /// the flea market at x 228 with its menu, which buys what the player puts in its sell slot at its worth.</summary>
        static partial void Market()
        {
            var canvas = GameObject.Find("Interface").transform;
            OptionsPopup(canvas);

            var campfire = Make("Campfire", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(UniqueIdentifier), typeof(BaseGameObejct),
                typeof(GiveItemNew), typeof(InteractableFurnace), typeof(Campfire));
            campfire.transform.position = new Vector3(224, -0.6f, 0);
            campfire.GetComponent<BoxCollider2D>().isTrigger = true;
            campfire.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1);
            Set(campfire.GetComponent<UniqueIdentifier>(), "value", "campfire-at-the-market");
            // the save knows it by its id, and that it is gone once picked up
            campfire.GetComponent<BaseGameObejct>().guid = "campfire-at-the-market";
            campfire.GetComponent<BaseGameObejct>().registerDestroy = true;
            campfire.GetComponent<GiveItemNew>().itemId = (int)ItemNameID.Campfire;
            Furnace(campfire, "campfire-at-the-market", "Campfire");
            Fill(campfire);

            FleaMarketMenu(canvas);
            var market = Make("Flea Market", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(FleaMarket));
            market.transform.position = new Vector3(228, 0, 0);
            Fill(market);
            Person(market, true);
        }

        /// <summary>The popup that offers a thing's options (a campfire's Use and Pick Up): a header over a column of
        /// buttons made from its button prefab as they are needed.</summary>
        static void OptionsPopup(Transform canvas)
        {
            var popup = Make("Options Popup", canvas, typeof(OptionsPopupWindow)).GetComponent<OptionsPopupWindow>();
            Set(popup, "headerText", Add<TextMeshProUGUI>("Options Header", popup.transform));
            var options = Add<VerticalLayoutGroup>("Options", popup.transform);
            options.spacing = 10;
            ((RectTransform)options.transform).sizeDelta = new Vector2(300, 200);
            Set(popup, "window", options.transform);
            Set(popup, "buttonPrefab", Engine.BuildAsset(() =>
            {
                var button = Make("Option Button", null, typeof(RectTransform), typeof(Image), typeof(Button), typeof(OptionsPopupWindowButton), typeof(OptionButtonCall));
                Set(button.GetComponent<OptionsPopupWindowButton>(), "text", Add<TextMeshProUGUI>("Option", button.transform));
                return button;
            }));
            Fill(popup.gameObject);
        }

        /// <summary>The option button prefab's onClick call to its own OptionsPopupWindowButton, which each copy makes to its own.</summary>
        class OptionButtonCall : MonoBehaviour
        {
            void Awake() => GetComponent<Button>().onClick.AddListener(GetComponent<OptionsPopupWindowButton>().OnButtonPressed);
        }

        /// <summary>The flea market's menu: the sell slot with the worth of what lies in it, the count's buttons and the Sell
        /// button, and the player's slots beside it (a click picks an item up, a click on the sell slot puts it down).</summary>
        static void FleaMarketMenu(Transform canvas)
        {
            var menu = Make("Flea Market Menu", canvas, typeof(global::FleaMarketMenu)).GetComponent<global::FleaMarketMenu>();
            Set(menu, "sellSlot", At(SlotParts(Make("Sell Slot", menu.transform, typeof(Slot))), -200, 120));
            Set(menu, "worthValueText", At(Add<TextMeshProUGUI>("Worth Value", menu.transform), -200, 60));
            Set(menu, "sellCountText", Add<TextMeshProUGUI>("Sell Count", menu.transform));
            Set(menu, "pointerOverScrollZone", (RectTransform)menu.transform);
            var counts = Add<HorizontalLayoutGroup>("Count Buttons", menu.transform);
            counts.spacing = 10;
            ((RectTransform)counts.transform).sizeDelta = new Vector2(320, 60);
            At(counts, -200, -40);
            Set(menu, "sellLessCountButton", Button("Less", counts.transform, menu.OnLessAmountButton, "-"));
            Set(menu, "sellMiddleCountButton", Button("Middle", counts.transform, menu.OnMiddleAmountButton, "1/32"));
            Set(menu, "sellMoreCountButton", Button("More", counts.transform, menu.OnMoreAmountButton, "+"));
            Set(menu, "sellButton", At(Button("Sell", menu.transform, menu.OnSellButton, "Sell"), -200, -120));
            At(Button("Close", menu.transform, menu.OnCloseButton, "X"), 360, 180);
            PlayerSlots(menu.transform);
            Fill(menu.gameObject);
        }
    }
}
