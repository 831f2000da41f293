using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityStandIn;

namespace Start
{
    /// <summary>Starts the game and turns each typed line into key presses: see README.md.</summary>
    public static class Program
    {
        public const float FrameLength = 1 / 60f;

        public static int Main(string[] args)
        {
            string data = Game.DefaultDataPath();
            for (int i = 0; i < args.Length; i++)
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            Engine.Logged += (type, text) => Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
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

        /// <summary>One typed word: KEY (pressed for a frame), KEY:SECONDS (held), wait:SECONDS, text:WORDS.</summary>
        public static void Typed(string word)
        {
            int colon = word.IndexOf(':', 1);
            string name = colon > 0 ? word.Substring(0, colon) : word;
            string arg = colon > 0 ? word.Substring(colon + 1) : null;
            if (name == "wait") { Run(Seconds(arg, 1)); return; }
            if (name == "text") { Keys.Type(arg?.Replace('_', ' ') ?? ""); Run(FrameLength); return; }
            if (!Keys.TryParse(name, out var key)) { Console.WriteLine("[start] unknown key: " + name); return; }
            Keys.Press(key);
            Run(arg == null ? FrameLength * 2 : Seconds(arg, FrameLength));
            Keys.Release(key);
            Run(FrameLength * 2);
        }

        static readonly Dictionary<string, bool> shown = new Dictionary<string, bool>();
        static readonly Dictionary<BaseHealth, int> healths = new Dictionary<BaseHealth, int>();
        static Vector3? playerAt;

        /// <summary>Prints what a player would see change that no text shows: a window opening or closing, a creature
        /// hurt, the player moving.</summary>
        static void Watch()
        {
            foreach (var ui in UnityEngine.Object.FindObjectsOfType<BasicUI>(true))
            {
                bool visible = ui.IsVisible;
                if (shown.TryGetValue(ui.name, out var was) ? was != visible : visible) Console.WriteLine("[" + (visible ? "open" : "closed") + "] " + ui.name);
                shown[ui.name] = visible;
            }
            foreach (var creature in UnityEngine.Object.FindObjectsOfType<BaseHealth>())
            {
                int health = creature.getHealth();
                if (healths.TryGetValue(creature, out var was) && was != health) Console.WriteLine("[health] " + creature.name + ": " + health);
                healths[creature] = health;
            }
            var player = GameObject.FindGameObjectWithTag("Player");
            var at = player != null ? player.transform.position : (Vector3?)null;
            if (at.HasValue && (!playerAt.HasValue || Vector3.Distance(at.Value, playerAt.Value) > 0.1f))
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[player] at ({0:0.0}, {1:0.0})", at.Value.x, at.Value.y));
            playerAt = at;
        }

        static float Seconds(string s, float fallback) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : fallback;
    }
}
