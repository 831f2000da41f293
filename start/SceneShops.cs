using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VelsaVel.EasyInventory;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The shop window on the overlay and a shop-keeper to the player's right, who opens it when talked to.</summary>
        static partial void Shops()
        {
            var canvas = GameObject.Find("Interface").transform;
            var shops = Make("Shops Manager", canvas, typeof(ShopsManager)).GetComponent<ShopsManager>();
            // three windows of 3, 7 and 11 item slots; the manager shows the smallest that holds a shop's items
            foreach (var window in (System.Array)Get(shops, "shopWindows"))
            {
                int count = (int)Get(window, "maxItems");
                var go = Make("Shop Window " + count, shops.transform);
                Set(window, "window", go);
                Set(window, "shopNameText", Add<TextMeshProUGUI>("Shop Name", go.transform));
                var slots = Make("Shop Slots", go.transform);
                SlotGrid(slots, 0, 40, 6, 2);
                for (int i = 0; i < count; i++)
                {
                    var slot = (ShopSlot)SlotParts(Make("Shop Slot " + i, slots.transform, typeof(Button), typeof(ShopSlot)));
                    // a click buys from the slot (its button), it does not pick the item up
                    Set(slot, "draggable", false);
                    slot.GetComponent<Button>().onClick.AddListener(slot.OnInteract);
                }
            }
            At(Button("Close", shops.transform, shops.OnCloseButton, "X"), 240, 160);
            // the player's balance, kept up to date by the element itself
            var balance = Make("Balance", shops.transform, typeof(MoneyInfoElement)).GetComponent<MoneyInfoElement>();
            Set(balance, "text", Add<TextMeshProUGUI>("Balance Text", balance.transform));
            Set(balance, "showMoneyBalance", true);
            var popup = Make("Buy Popup", shops.transform);
            Set(shops, "buyPopupWindow", popup);
            var price = Make("Price", popup.transform, typeof(MoneyInfoElement));
            Set(price.GetComponent<MoneyInfoElement>(), "text", Add<TextMeshProUGUI>("Price Text", price.transform));
            Set(shops, "priceElement", price.GetComponent<MoneyInfoElement>());
            Set(shops, "buySlot", At(Add<Slot>("Buy Slot", popup.transform), 0, 120));
            Set(shops, "buyCountText", Add<TextMeshProUGUI>("Buy Count", popup.transform));
            // the count's buttons in a row above the Buy button
            var counts = Add<HorizontalLayoutGroup>("Count Buttons", popup.transform);
            counts.spacing = 10;
            ((RectTransform)counts.transform).sizeDelta = new Vector2(320, 60);
            Set(shops, "buyLessCountButton", Button("Less", counts.transform, shops.OnLessAmountButton, "-"));
            Set(shops, "buyMiddleCountButton", Button("Middle", counts.transform, shops.OnMiddleAmountButton, "1/32"));
            Set(shops, "buyMoreCountButton", Button("More", counts.transform, shops.OnMoreAmountButton, "+"));
            Set(shops, "buyButton", At(Button("Buy", popup.transform, shops.OnBuyButton, "Buy"), 0, -100));
            At(Button("Close Popup", popup.transform, shops.OnCloseBuyPopupWindowButton, "X"), 180, 160);
            Fill(shops.gameObject);

            var keeper = Make("Mountain Shop", null, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D), typeof(MountainShopNew));
            keeper.transform.position = new Vector3(6, 0, 0);
            var talk = keeper.GetComponent<BoxCollider2D>();
            talk.isTrigger = true;
            talk.size = new Vector2(3, 2);
            var shop = keeper.GetComponent<MountainShopNew>();
            Set(shop, "shopName", "Mountain Shop");
            Set(shop, "items", new[] { ItemNameID.Hamburger, ItemNameID.HealthPotion, ItemNameID.Torch });
            Set(shop, "owner", Speaker.MountainShopOwner);
            Set(shop, "openDialogue", "Welcome! Have a look.");
            Set(shop, "closeDialogue", "Come back soon!");
            Fill(keeper);

            // a bag of money lying on the way to the shop
            var bag = Make("Money Bag", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(GiveMoney), typeof(BaseGameObejct));
            bag.transform.position = new Vector3(3, -0.8f, 0);
            bag.GetComponent<BoxCollider2D>().isTrigger = true;
            bag.GetComponent<GiveMoney>().moneyToAdd = 30;
            // the save knows it by its id, and that it is gone once taken
            bag.GetComponent<BaseGameObejct>().guid = "money-bag-by-the-shop";
            bag.GetComponent<BaseGameObejct>().registerDestroy = true;
        }
    }
}
