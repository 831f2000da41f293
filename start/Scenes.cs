using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;
using static Start.Wiring;

namespace Start
{
    /// <summary>The scenes that the game loads by name, each built in code from the game's own components.</summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("Splash", Splash);
            Engine.RegisterScene("Menu", Menu);
            Engine.RegisterScene("IntroMovie", IntroMovie);
            Engine.RegisterScene("Game", Game);
            // after the game's scenes, whose build indexes it reads: the in-game places it loads by name
            Assets.Register();
        }

        static GameObject Camera(params System.Type[] effects)
        {
            var cam = Make("Main Camera", null, typeof(UnityEngine.Camera), typeof(AudioListener));
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            cam.GetComponent<UnityEngine.Camera>().orthographic = true;
            foreach (var t in effects) cam.AddComponent(t);
            return cam;
        }

        static UnityEngine.EventSystems.EventSystem EventSystem() => Add<UnityEngine.EventSystems.EventSystem>("EventSystem");

        static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick, string label)
        {
            var button = Add<Button>(name, parent);
            button.gameObject.AddComponent<Image>();
            Add<TMPro.TextMeshProUGUI>(name + " Label", button.transform).text = label;
            button.onClick.AddListener(onClick);
            return button;
        }

        static void Splash()
        {
            Camera();
            Make("Splash Screen", null, typeof(SplashScreenHelper));
        }

        /// <summary>The loading screen the menu keeps across scenes (DontDestroyOnLoad).</summary>
        static void LoadingScreen()
        {
            var canvas = Make("Loading Screen Canvas", null, typeof(Canvas));
            var loading = canvas.AddComponent<global::LoadingScreen>();
            loading.loadingScreenGUI = Add<Image>("Backdrop", canvas.transform);
            loading.loadingScreenGUI.color = new Color(1, 1, 1, 0);
            loading.loadingProgressSlider = Add<Slider>("Progress", canvas.transform);
            // a bar that shows progress, not a control
            loading.loadingProgressSlider.interactable = false;
            // the progress bar fades in and out with the backdrop
            var bar = loading.loadingProgressSlider.gameObject.AddComponent<Image>();
            bar.color = new Color(1, 1, 1, 0);
            loading.allLoadingScreenGUI = new[] { loading.loadingScreenGUI, bar };
            loading.backdrops = new[] { Sprite.Blank("loading backdrop") };
        }

        static void Menu()
        {
            Camera();
            var events = EventSystem();
            LoadingScreen();
            Make("Demo Helper", null, typeof(DemoHelper));
            var canvas = Make("Menu Canvas", null, typeof(Canvas));
            var menu = canvas.AddComponent<MenuScript>();
            canvas.AddComponent<AudioSource>().clip = AudioClip.Silent("click", 0.1f);
            // the buttons one under another; Play is selected first, so the arrow keys move from it
            var buttons = Add<VerticalLayoutGroup>("Menu Buttons", canvas.transform);
            buttons.spacing = 20;
            ((RectTransform)buttons.transform).sizeDelta = new Vector2(300, 240);
            menu.playButton = Button("Play", buttons.transform, menu.PlayGame, "Play").gameObject;
            events.firstSelectedGameObject = menu.playButton;
            Button("Settings", buttons.transform, () => menu.SettingsActive(true), "Settings");
            Button("Exit", buttons.transform, menu.ExitGame, "Exit");
            menu.fadeOut = Make("Fade Out", canvas.transform, typeof(Image));
            menu.fadeOut.SetActive(false);
            var fade = menu.fadeOut.AddComponent<Fade>();
            fade.changeScene = true;
            fade.newScene = "Quit";
            fade.changeSceneTime = 1;
            Accounts(canvas.transform);
            Fill(canvas);
        }

        // the menu's parts built in the file of their job
        static partial void Accounts(Transform canvas);
    }
}
