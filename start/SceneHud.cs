using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The player's HUD on the interface (health, hunger and energy bars, the money, the boss, autosave and
        /// level-up bars, the quests tab). The dead menu is the pause menu's window (start/SceneSettings.cs).</summary>
        static partial void Hud()
        {
            var canvas = GameObject.Find("Interface").transform;
            // the HUD's place on the 1920 by 1080 screen: its bars at the top left, the boss, autosave and level-up bars
            // at the top centre
            var hud = At(Make("Static Display", canvas, typeof(StaticDisplay)).GetComponent<StaticDisplay>(), -760, 440);
            ((RectTransform)hud.transform).sizeDelta = new Vector2(360, 160);
            float y = 60;
            foreach (var stat in new[] { "health", "hunger", "energy" })
            {
                var bar = At(Bar(char.ToUpper(stat[0]) + stat.Substring(1) + " Bar", hud.transform), 0, y -= 30);
                Set(hud, stat + "Bar", bar);
                Set(hud, stat + "Tooltip", bar.GetComponent<TooltipElement>());
            }
            Set(hud, "healthBarFillImage", Add<Image>("Health Fill", ((Slider)Get(hud, "healthBar")).transform));
            Set(hud, "moneyBalanceText", At(Add<TextMeshProUGUI>("Money", hud.transform), -100, -60));
            var boss = At(Shown("Boss Bar Frame", hud.transform, 0), 760, 0);
            var bossBar = Bar("Boss Bar", boss.bar.transform);
            Set(hud, "bossBarAnimator", boss.animator);
            Set(hud, "bossBarSlider", bossBar);
            Set(hud, "bossBarTooltip", bossBar.GetComponent<TooltipElement>());
            var save = At(Shown("Auto Save Bar", hud.transform, 2), 760, -40);
            Add<TextMeshProUGUI>("Auto Save Text", save.bar.transform).text = "Saving";
            Set(hud, "autoSaveBarAnimator", save.animator);
            var level = At(Shown("Level Up Bar", hud.transform, 2), 760, -80);
            Add<TextMeshProUGUI>("Level Up Text", level.bar.transform).text = "Level up";
            Set(hud, "levelUpBarAnimator", level.animator);
            var quests = At(Button("Quests Tab", hud.transform, hud.QuestsTabButton, "Quests"), 100, -60);
            Set(hud, "questsTabElement", quests.gameObject.AddComponent<BasicPointerUI>());
            Set(hud, "questsTabButton", quests);
            Set(hud, "timeKeeperTabElement", At(Make("Time Keeper Tab", hud.transform).GetComponent<RectTransform>(), 0, -60));
            Fill(hud.gameObject);
        }

        /// <summary>A bar of the HUD, with the tooltip that shows its value.</summary>
        static Slider Bar(string name, Transform parent)
        {
            var bar = Make(name, parent, typeof(Slider), typeof(TooltipElement)).GetComponent<Slider>();
            ((RectTransform)bar.transform).sizeDelta = new Vector2(300, 20);
            bar.interactable = false;
            Set(bar.GetComponent<TooltipElement>(), "slider", bar);
            return bar;
        }

        /// <summary>A part of the HUD that its animator shows (see <see cref="ShownByAnimator"/>).</summary>
        static ShownByAnimator Shown(string name, Transform parent, float seconds)
        {
            var shown = Make(name, parent, typeof(Animator), typeof(ShownByAnimator)).GetComponent<ShownByAnimator>();
            shown.animator = shown.GetComponent<Animator>();
            shown.bar = Make(name + " Panel", shown.transform);
            shown.bar.SetActive(false);
            shown.seconds = seconds;
            return shown;
        }
    }

    /// <summary>
    /// Stands in for the HUD's show and hide animations (editor assets, absent): the panel shows while the animator's
    /// "visible" bool is on, or, given seconds, for that long each time the "visible" trigger is set.
    /// </summary>
    public class ShownByAnimator : MonoBehaviour
    {
        public Animator animator;
        public GameObject bar;
        public float seconds;
        float shownUntil;

        void Update()
        {
            bool visible = animator.GetBool("visible");
            if (seconds > 0 && visible)
            {
                animator.ResetTrigger("visible");
                shownUntil = Time.unscaledTime + seconds;
            }
            bool show = seconds > 0 ? Time.unscaledTime < shownUntil : visible;
            if (bar.activeSelf != show) bar.SetActive(show);
        }
    }

    public static partial class Assets
    {
        /// <summary>The money bag that a level-up drops by the player (PrefabManager's MoneyBag).</summary>
        static partial void HudAssets()
        {
            Prefab("Prefabs/Items/MoneyBag", () =>
            {
                var bag = Make("MoneyBag", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(GiveMoney));
                bag.GetComponent<BoxCollider2D>().isTrigger = true;
                bag.GetComponent<GiveMoney>().moneyToAdd = 10;
                return bag;
            });
        }
    }
}
