using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The upgrade menu (C): the player's level, the progress to the next (a bar whose tooltip shows it), the
        /// upgrade points, and a button for each upgrade, which spends a point on it and shows its value.</summary>
        static partial void Upgrades()
        {
            var canvas = GameObject.Find("Interface").transform;
            var menu = Make("Upgrade Menu", canvas, typeof(UpgradeMenu)).GetComponent<UpgradeMenu>();
            ((RectTransform)menu.transform).sizeDelta = new Vector2(700, 500);
            Set(menu, "levelNumberText", At(Add<Text>("Level Number", menu.transform), -200, 200));
            var progress = At(Bar("Level Progress", menu.transform), 100, 200);
            Set(menu, "levelProgressSlider", progress);
            Set(menu, "levelProgressSliderFillImage", Add<Image>("Level Progress Fill", progress.transform));
            Set(menu, "levelProgressTooltip", progress.GetComponent<TooltipElement>());
            Set(menu, "upgradePointsText", At(Add<Text>("Upgrade Points", menu.transform), 0, 140));
            // the upgrades in a grid of four columns, each button named for its upgrade, with its value and a tooltip naming it
            var buttons = At(Add<GridLayoutGroup>("Upgrade Buttons", menu.transform), 0, -60);
            buttons.cellSize = new Vector2(120, 120);
            buttons.spacing = new Vector2(10, 10);
            ((RectTransform)buttons.transform).sizeDelta = new Vector2(510, 250);
            foreach (UpgradeType type in System.Enum.GetValues(typeof(UpgradeType)))
            {
                if (type == UpgradeType.None) continue;
                var go = Make(type.ToString(), buttons.transform, typeof(Image), typeof(Button), typeof(UpgradeMenuButton), typeof(TooltipElement));
                var upgrade = go.GetComponent<UpgradeMenuButton>();
                Set(upgrade, "type", type);
                Set(upgrade, "button", go.GetComponent<Button>());
                Set(upgrade, "backgroundImage", go.GetComponent<Image>());
                Set(upgrade, "glowImage", Add<Image>(type + " Glow", go.transform));
                Set(upgrade, "iconImage", Add<Image>(type + " Icon", go.transform));
                Set(upgrade, "valueText", Add<TextMeshProUGUI>(type + " Value", go.transform));
                Set(go.GetComponent<TooltipElement>(), "content", type.ToString());
                Set(upgrade, "textTooltip", go.GetComponent<TooltipElement>());
                go.GetComponent<Button>().onClick.AddListener(upgrade.OnClick);
                if (type == UpgradeType.Health) Set(menu, "firstSelected", go.GetComponent<Button>());
            }
            // the menu's own fields (its clips); the buttons are whole, their tooltips name them and show no bar
            Fill(menu);
        }
    }
}
