using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Boots the start over a fresh data folder and keeps the log, as a player's run would.</summary>
    public class Play : IDisposable
    {
        public readonly List<string> Log = new List<string>();
        public readonly string Data = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
        readonly Action bars, keepLook;

        /// <summary>A new account sees the character customization first: unless the test picks a look, the player keeps
        /// the one shown and presses Done as soon as it opens.</summary>
        public Play(string firstScene = Start.Game.FirstScene, bool pickLook = false)
        {
            Engine.Logged += Record;
            UIText.Changed += RecordText;
            Engine.EndOfFrame += bars = Start.Program.Bars(Log.Add);
            var customization = typeof(CharacterCustomization).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
            keepLook = () => { if (customization.GetValue(null) is CharacterCustomization c && c != null && c.IsVisible) c.DoneButton(); };
            if (!pickLook) Engine.EndOfFrame += keepLook;
            Start.Game.Boot(Data, firstScene);
        }

        void Record(LogType type, string text) => Log.Add(text);
        void RecordText(Component text, string value) => Log.Add("[ui] " + text.name + ": " + value);

        public void Run(float seconds) => Engine.Run(seconds, Start.Program.FrameLength);
        public void Type(string words) { foreach (var w in words.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Start.Program.Typed(w); }

        public void Dispose()
        {
            Engine.Logged -= Record;
            UIText.Changed -= RecordText;
            Engine.EndOfFrame -= bars;
            Engine.EndOfFrame -= keepLook;
            Engine.Reset();
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }
    }
}
