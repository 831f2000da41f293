using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VelsaVel.Utilities;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The pause menu's window: Resume (Respawn when dead), Settings, Main Menu and its Yes/No prompt.</summary>
        static void PauseMenuWindow(PauseMenu pause)
        {
            // a column at the left, beside the settings menu that it opens
            var window = Make("Pause Window", pause.transform, typeof(VerticalLayoutGroup));
            Assets.Place(window.transform, -700, 0, 300, 400);
            window.SetActive(false);
            Set(pause, "window", window);
            Set(pause, "windowHeaderText", Add<TextMeshProUGUI>("Pause Title", window.transform));
            var resume = Button("Resume Or Respawn", window.transform, pause.ResumeOrRespawnButton, "Resume");
            Set(resume.gameObject.AddComponent<SelectOnEnable>(), "target", resume);
            Set(pause, "resumeAndRespawnButtonText", resume.GetComponentInChildren<TextMeshProUGUI>(true));
            Button("Settings", window.transform, () => pause.SettingsButton(true), "Settings");
            var mainMenu = Button("Main Menu", window.transform, () => pause.SetMainMenuPromptActive(true), "Main Menu");
            var prompt = Make("To Menu Prompt", window.transform, typeof(HorizontalLayoutGroup));
            prompt.SetActive(false);
            Set(pause, "toMenuPrompt", prompt);
            Add<TextMeshProUGUI>("To Menu Question", prompt.transform).text = "Go back to the main menu?";
            Button("Yes", prompt.transform, pause.LoadMainMenu, "Yes");
            var no = Button("No", prompt.transform, () => pause.SetMainMenuPromptActive(false), "No");
            // the prompt opens on No, and gives the selection back to Main Menu when it closes
            Set(prompt.AddComponent<SelectOnEnable>(), "target", no);
            Set(prompt.AddComponent<SelectOnDisable>(), "target", mainMenu);
        }

        /// <summary>The main menu's accounts: which account is current, kept in accounts.secure, and its preview.</summary>
        static partial void Accounts(Transform canvas) => AccountPreview(Make("Accounts", canvas, typeof(MenuAccounts)).transform);
    }

    public static partial class Assets
    {
        /// <summary>Places a part of the interface at a point from its parent's centre, at the given size.</summary>
        internal static void Place(Transform part, float x, float y, float width, float height)
        {
            ((RectTransform)part).anchoredPosition = new Vector2(x, y);
            ((RectTransform)part).sizeDelta = new Vector2(width, height);
        }

        static partial void SettingsAssets() => Prefab("settings-menu", SettingsMenuPrefab);

        /// <summary>The settings menu: tabs for its audio, gameplay, graphics and controls windows, each hidden until
        /// its tab is pressed, with the sliders and toggles that SettingsMenu reads into Settings.</summary>
        static GameObject SettingsMenuPrefab()
        {
            var root = Make("settings-menu", null, typeof(Canvas), typeof(SettingsMenuCalls));
            var menu = root.AddComponent<SettingsMenu>();
            // the tabs in a column, each window to their right; a window gives the selection back to its tab when it closes
            var tabs = Make("Settings Tabs", root.transform, typeof(VerticalLayoutGroup)).transform;
            Place(tabs, -400, 0, 200, 600);
            foreach (var tab in new[] { "Audio", "Gameplay", "Graphics", "Controls", "Close" }) Button(tab, tabs);
            Set(tabs.GetChild(0).gameObject.AddComponent<SelectOnEnable>(), "target", tabs.GetChild(0).GetComponent<Button>());

            var audio = Window("Audio Window", root.transform);
            Set(menu, "audioWindow", audio.gameObject);
            foreach (var name in new[] { "music", "ambient", "cinematic", "interface", "creature", "other" })
                Set(menu, name + "AudioSlider", Slider(char.ToUpper(name[0]) + name.Substring(1) + " Volume", audio, 0, 1));

            var gameplay = Window("Gameplay Window", root.transform);
            Set(menu, "gameplayWindow", gameplay.gameObject);
            Set(menu, "autoEquipToggle", Add<Toggle>("Auto Equip", gameplay));
            Set(menu, "controllerCursorSensitivitySlider", Slider("Cursor Sensitivity", gameplay, 1, 100));
            Set(menu, "controllerCursorSpeedSlider", Slider("Cursor Speed", gameplay, 1, 50));

            var graphics = Window("Graphics Window", root.transform);
            Set(menu, "graphicsWindow", graphics.gameObject);
            Set(menu, "subtitlesToggle", Add<Toggle>("Subtitles", graphics));
            foreach (var (field, name, max) in new[] { ("motionBlur", "Motion Blur", 1f), ("depthOfField", "Depth Of Field", 1f), ("bloom", "Bloom", 5f) })
            {
                Set(menu, field + "Toggle", Add<Toggle>(name, graphics));
                Set(menu, field + "Slider", Slider(name + " Amount", graphics, 0, max));
            }
            Set(menu, "vSyncToggle", Add<Toggle>("VSync", graphics));
            Set(menu, "vSyncSlider", Slider("VSync Frames", graphics, 1, 2, true));
            Set(menu, "vSyncText", Add<TextMeshProUGUI>("VSync Text", graphics));
            Set(menu, "fullscreenToggle", Add<Toggle>("Fullscreen", graphics));
            Set(menu, "resolutionSlider", Slider("Resolution", graphics, 0, 0, true));
            Set(menu, "resolutionText", Add<TextMeshProUGUI>("Resolution Text", graphics));
            Button("Apply", graphics);

            // the controls: a button that rebinds Attack to the next key pressed, and a button for each action and binding
            var controls = Window("Controls Window", root.transform);
            var rebind = controls.gameObject.AddComponent<InputRebindManager>();
            Set(rebind, "container", controls.gameObject);
            Set(rebind, "startRebindObject", Button("Rebind Attack", controls).gameObject);
            var waiting = Add<TextMeshProUGUI>("Waiting For Input", controls);
            waiting.text = "Press a key for Attack";
            waiting.gameObject.SetActive(false);
            Set(rebind, "waitingForInputObject", waiting.gameObject);
            Set(rebind, "buttonLayoutGroups", new[] { Make("Bindings", controls, typeof(VerticalLayoutGroup)).transform });
            var binding = Make("Binding", null, typeof(Image), typeof(Button), typeof(InputRebinderButton));
            // a row that shows an action or a binding: nothing to press, so the arrow keys pass it by
            binding.GetComponent<Button>().navigation = new Navigation { mode = Navigation.Mode.None };
            Set(binding.GetComponent<InputRebinderButton>(), "button", binding.GetComponent<Button>());
            Set(binding.GetComponent<InputRebinderButton>(), "text", Add<Text>("Binding Label", binding.transform));
            Set(rebind, "inputRebindButtonPrefab", binding);

            Fill(root);
            return root;
        }

        static Transform Window(string name, Transform parent)
        {
            var window = Make(name, parent, typeof(VerticalLayoutGroup));
            Place(window.transform, 100, 0, 600, 600);
            window.SetActive(false);
            Set(window.AddComponent<SelectOnDisable>(), "target", parent.Find("Settings Tabs/" + name.Replace(" Window", "")).GetComponent<Button>());
            return window.transform;
        }

        static Button Button(string name, Transform parent)
        {
            var button = Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            Add<TextMeshProUGUI>(name + " Label", button.transform).text = name;
            return button;
        }

        /// <summary>A slider that left and right change (up and down move between the window's parts).</summary>
        static Slider Slider(string name, Transform parent, float min, float max, bool wholeNumbers = false)
        {
            var slider = Add<Slider>(name, parent);
            slider.minValue = min;
            slider.maxValue = max;
            slider.wholeNumbers = wholeNumbers;
            slider.navigation = new Navigation { mode = Navigation.Mode.Vertical };
            return slider;
        }
    }

    /// <summary>The settings prefab's calls (its buttons', sliders' and toggles' events), which each copy makes to
    /// its own SettingsMenu (it wakes first, before the menu hides itself): each tab shows its window alone; the
    /// controls window closes with the menu.</summary>
    class SettingsMenuCalls : MonoBehaviour
    {
        GameObject controls;

        void Awake()
        {
            var menu = GetComponent<SettingsMenu>();
            controls = transform.Find("Controls Window").gameObject;
            foreach (var slider in GetComponentsInChildren<Slider>(true)) slider.onValueChanged.AddListener(value => menu.OnAnyValueChanged());
            foreach (var toggle in GetComponentsInChildren<Toggle>(true)) toggle.onValueChanged.AddListener(on => { menu.PlayClickAudio(); menu.OnAnyValueChanged(); });
            transform.Find("Graphics Window/Fullscreen").GetComponent<Toggle>().onValueChanged.AddListener(on => menu.OnFullscreenToggleChanged());
            Tab("Audio", () => menu.SetAudioWindowActive(true));
            Tab("Gameplay", () => menu.SetGameplayWindowActive(true));
            Tab("Graphics", () => menu.SetGraphicsWindowActive(true));
            Tab("Controls", () => controls.SetActive(true));
            Click("Settings Tabs/Close", menu.CloseButton);
            Click("Graphics Window/Apply", menu.ApplyResolutionButton);
            Click("Controls Window/Rebind Attack", controls.GetComponent<InputRebindManager>().StartRebinding);

            void Tab(string name, UnityEngine.Events.UnityAction show) => Click("Settings Tabs/" + name, () =>
            {
                menu.PlayClickAudio();
                menu.SetAllInternalWindowsActive(false);
                controls.SetActive(false);
                show();
            });
        }

        void Click(string path, UnityEngine.Events.UnityAction call) => transform.Find(path).GetComponent<Button>().onClick.AddListener(call);

        void OnDisable() => controls.SetActive(false);
    }
}
