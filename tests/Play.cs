using System;
using System.Collections.Generic;
using System.IO;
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
        readonly Action bars;

        public Play(string firstScene = Start.Game.FirstScene)
        {
            Engine.Logged += Record;
            UIText.Changed += RecordText;
            Engine.EndOfFrame += bars = Start.Program.Bars(Log.Add);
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
            Engine.Reset();
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }
    }
}
