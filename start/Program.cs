using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Start
{
    /// <summary>Starts the game and turns each typed line into key presses: see README.md.</summary>
    public static class Program
    {
        public const float FrameLength = 1 / 60f;

        public static int Main(string[] args)
        {
            string data = Game.DefaultDataPath(), enums = null;
            for (int i = 0; i < args.Length; i++)
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else if (args[i] == "--generate-enums" && i + 1 < args.Length) enums = args[++i];
            Engine.Logged += (type, text) => Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            if (enums != null) return Enums.Generate(enums);
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[scene] " + scene.name);
            // a text prints as it stands once it stops changing: several changes in a frame, or a line typed
            // out a letter a frame, print once
            var changed = new Dictionary<Component, string>();
            var growing = new Dictionary<Component, string>();
            UIText.Changed += (component, text) => changed[component] = text;
            // a music or ambient track prints the clip and volume heard once they stop changing (a fade prints where it
            // ends); each clip that the game's EasyAudio plays by its tag prints as it starts
            var heard = new Dictionary<AudioSource, string>();
            var fading = new HashSet<AudioSource>();
            var fadingNow = new HashSet<AudioSource>();
            Heard.Changed += source => { if (source.GetComponent<VolumeController>() != null) fadingNow.Add(source); };
            Heard.Played += source => { if (Assets.TaggedClips.Contains(source.clip)) Console.WriteLine("[audio] easy-audio: " + source.clip.name); };
            Engine.EndOfFrame += () =>
            {
                foreach (var pair in growing.ToList())
                    if (!changed.TryGetValue(pair.Key, out var next) || pair.Value.Length == 0 || !next.StartsWith(pair.Value))
                    {
                        Console.WriteLine("[ui] " + pair.Key.name + ": " + pair.Value);
                        growing.Remove(pair.Key);
                    }
                foreach (var pair in changed) growing[pair.Key] = pair.Value;
                changed.Clear();
                foreach (var source in fading)
                    if (source != null && !fadingNow.Contains(source))
                    {
                        string now = source.clip == null || source.volume < 0.005f ? "silent" : source.clip.name + " " + source.volume.ToString("0.00", CultureInfo.InvariantCulture);
                        if ((heard.TryGetValue(source, out var was) ? was : "silent") != now) Console.WriteLine("[audio] " + source.name + ": " + now);
                        heard[source] = now;
                    }
                (fading, fadingNow) = (fadingNow, fading);
                fadingNow.Clear();
            };
            Engine.EndOfFrame += Bars(Console.WriteLine);
            Game.Boot(data);
            Run(0.5f);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) { Typed(word); Watch(); }
                Run(0.25f);
                Watch();
            }
            Run(0.5f);
            return 0;
        }

        static void Run(float seconds) => Engine.Run(seconds, FrameLength);

        /// <summary>One typed word: KEY (pressed for a frame), KEY+KEY (held together), KEY:SECONDS (held), wait:SECONDS,
        /// text:WORDS, point:NAME.</summary>
        public static void Typed(string word)
        {
            int colon = word.IndexOf(':', 1);
            string name = colon > 0 ? word.Substring(0, colon) : word;
            string arg = colon > 0 ? word.Substring(colon + 1) : null;
            if (name == "wait") { Run(Seconds(arg, 1)); return; }
            if (name == "text") { Keys.Type(arg?.Replace('_', ' ') ?? ""); Run(FrameLength); return; }
            if (name == "point") { Point(arg); return; }
            var keys = new List<KeyCode>();
            foreach (var part in name.Length > 1 ? name.Split('+') : new[] { name })
            {
                if (!Keys.TryParse(part, out var key)) { Console.WriteLine("[start] unknown key: " + part); return; }
                keys.Add(key);
            }
            keys.ForEach(Keys.Press);
            Run(arg == null ? FrameLength * 2 : Seconds(arg, FrameLength));
            keys.ForEach(Keys.Release);
            Run(FrameLength * 2);
        }

        /// <summary>Moves the pointer onto the first active interface object of that name (underscores for spaces); a path
        /// NAME/CHILD or NAME/N goes on to a child by name or to the Nth active child (from 0); with no name, off the interface.</summary>
        static void Point(string path)
        {
            GameObject target = null;
            if (!string.IsNullOrEmpty(path))
            {
                var parts = path.Replace('_', ' ').Split('/');
                IEnumerable<Transform> found = UnityEngine.Object.FindObjectsOfType<RectTransform>().Where(t => t.name == parts[0]);
                foreach (var part in parts.Skip(1))
                    found = found.SelectMany(t =>
                    {
                        var children = t.Cast<Transform>().Where(c => c.gameObject.activeInHierarchy);
                        return int.TryParse(part, out int n) ? children.Skip(n).Take(1) : children.Where(c => c.name == part);
                    }).ToList();
                target = found.Select(t => t.gameObject).FirstOrDefault();
                if (target == null) { Console.WriteLine("[start] nothing on the interface at " + path); return; }
            }
            UI.PointAt(target);
            Run(FrameLength * 2);
        }

        static readonly Dictionary<string, bool> shown = new Dictionary<string, bool>();
        static readonly Dictionary<MonoBehaviour, int> healths = new Dictionary<MonoBehaviour, int>();
        static Vector3? playerAt;
        static int? playerHealth;
        static GameObject selected;
        static readonly Dictionary<Component, string> looks = new Dictionary<Component, string>();

        /// <summary>Prints what a player would see change that no text shows: a window opening or closing, a creature
        /// or the player hurt, the player moving, the highlighted (selected) button or slot.</summary>
        static void Watch()
        {
            var now = UnityEngine.EventSystems.EventSystem.current?.currentSelectedGameObject;
            if (now != selected && now != null)
            {
                // a button's label (a slot's text is its count)
                var label = now.GetComponent<VelsaVel.EasyInventory.Slot>() != null ? null
                    : now.GetComponentsInChildren<TMPro.TMP_Text>().Select(t => t.text).FirstOrDefault(t => !string.IsNullOrEmpty(t));
                Console.WriteLine("[selected] " + now.name + (label != null && label != now.name ? ": " + label : ""));
            }
            selected = now;
            foreach (var ui in UnityEngine.Object.FindObjectsOfType<BasicUI>(true))
            {
                bool visible = ui.IsVisible;
                if (shown.TryGetValue(ui.name, out var was) ? was != visible : visible) Console.WriteLine("[" + (visible ? "open" : "closed") + "] " + ui.name);
                shown[ui.name] = visible;
            }
            // the creatures of each family
            foreach (var creature in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(c => c is BaseHealth || c is Creature || c is BaseCreature))
            {
                int health = Mathf.CeilToInt(((VelsaVel.EasyEntities.IDamageableEntity)creature).GetCurrentHealth());
                if (healths.TryGetValue(creature, out var was) && was != health) Console.WriteLine("[health] " + creature.name + ": " + health);
                healths[creature] = health;
            }
            var player = GameObject.FindGameObjectWithTag("Player");
            var at = player != null ? player.transform.position : (Vector3?)null;
            if (at.HasValue && (!playerAt.HasValue || Vector3.Distance(at.Value, playerAt.Value) > 0.1f))
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[player] at ({0:0.0}, {1:0.0})", at.Value.x, at.Value.y));
            playerAt = at;
            int? life = player != null ? (int)global::Player.Health : (int?)null;
            if (life.HasValue && playerHealth.HasValue && life != playerHealth) Console.WriteLine("[health] Player: " + life);
            playerHealth = life;
            // the character's look, which no text shows: the parts the customization, the player and the previews show (the
            // names of their sprites, the art being missing, with a colour), once shown and when it changes
            var shownLooks = new[] { typeof(CharacterCustomization), typeof(CharacterCustomizationInstance), typeof(CCTree), typeof(CCSlotTree) }
                .SelectMany(t => UnityEngine.Object.FindObjectsOfType(t)).Cast<Component>().ToList();
            foreach (var gone in looks.Keys.Except(shownLooks).ToList()) looks.Remove(gone);
            foreach (var look in shownLooks)
            {
                var parts = look.GetComponentsInChildren<Image>().Where(i => i.enabled && i.sprite != null).Select(i => (i.sprite.name, i.color))
                    .Concat(look.GetComponentsInChildren<SpriteRenderer>().Where(r => r.enabled && r.sprite != null).Select(r => (r.sprite.name, r.color)));
                string shows = string.Join(", ", parts.Select(p => p.color == Color.white ? p.name : p.name + " #" + ColorUtility.ToHtmlStringRGB(p.color)).Distinct());
                if (!looks.TryGetValue(look, out var was) || was != shows) Console.WriteLine("[look] " + look.name + ": " + shows);
                looks[look] = shows;
            }
        }

        /// <summary>Prints each bar (Slider) of an active interface as a player sees it change: in whole numbers as the
        /// game's tooltips show them (a bar of 0 to 1 in hundredths), once it has held still for a few frames (a bar that
        /// drifts, as energy does while sprinting, prints where it comes to rest); again when it is shown again.</summary>
        public static Action Bars(Action<string> print)
        {
            const int settled = 6;
            var bars = new Dictionary<Slider, (string value, int frames, string printed)>();
            return () =>
            {
                // a bar drawn see-through (faded out) is not seen
                var shown = UnityEngine.Object.FindObjectsOfType<Slider>().Where(b => !(b.GetComponent<Image>() is Image image && image.color.a == 0)).ToList();
                foreach (var gone in bars.Keys.Except(shown).ToList()) bars.Remove(gone);
                foreach (var bar in shown)
                {
                    string value = bar.maxValue - bar.minValue > 1 ? (int)bar.value + "/" + (int)bar.maxValue
                        : string.Format(CultureInfo.InvariantCulture, "{0:0.##}/{1:0.##}", bar.value, bar.maxValue);
                    bars.TryGetValue(bar, out var was);
                    int frames = value == was.value ? was.frames + 1 : 0;
                    if (frames == settled && value != was.printed) print("[bar] " + bar.name + ": " + value);
                    bars[bar] = (value, frames, frames >= settled ? value : was.printed);
                }
            };
        }

        static float Seconds(string s, float fallback) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : fallback;
    }
}
