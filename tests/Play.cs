using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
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
        /// <summary>
        /// Each Play gets its own folder, so no test reads another's saves.
        /// </summary>
        public readonly string Data = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The same delegate instances are kept so Dispose can unsubscribe them.
        /// </summary>
        readonly Action bars, keepLook, declineTutorial;

        /// <summary>A new account sees the character customization first: unless the test picks a look, the player keeps
        /// the one shown and presses Done as soon as it opens; then, unless the test plays it, it declines the tutorial.</summary>
        public Play(string firstScene = Start.Game.FirstScene, bool pickLook = false, bool tutorial = false)
        {
            Engine.Logged += Record;
            UIText.Changed += RecordText;
            // Bars returns a new handler, so the one added must be stored for Dispose to remove
            // it.
            Engine.EndOfFrame += bars = Start.Program.Bars(Log.Add);
            // Statics are restored before Boot, so the game starts from its first statics and not
            // from what an earlier test left.
            RestoreStatics();
            // The instance field is private and static, so it is read by reflection.
            var customization = typeof(CharacterCustomization).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
            // Unity's != null check skips an instance that has been destroyed but is still held by
            // the static field.
            keepLook = () => { if (customization.GetValue(null) is CharacterCustomization c && c != null && c.IsVisible) c.DoneButton(); };
            if (!pickLook) Engine.EndOfFrame += keepLook;
            var popup = typeof(BasicPopupWindow).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
            // once the tutorial has held the player (a tenth of a second in), as no player answers sooner
            declineTutorial = () => { if (popup.GetValue(null) is BasicPopupWindow p && p != null && p.IsVisible && (!global::Tutorial.IsWorldMapAllowed || GameObject.Find("Tutorial") == null)) p.OnDenyButton(); };
            if (!tutorial) Engine.EndOfFrame += declineTutorial;
            Start.Game.Boot(Data, firstScene);
        }

        /// <summary>
        /// This list is filled once per process, on the first Play, and reused after that.
        /// </summary>
        static List<(FieldInfo field, object value, object[] items)> statics;
        /// <summary>
        /// For a dictionary, Add needs two arguments (key and value); otherwise it needs one. The
        /// result is null when no such Add exists.
        /// </summary>
        static MethodInfo Add(object collection) => collection.GetType().GetMethods().FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == (collection is System.Collections.IDictionary ? 2 : 1));

        /// <summary>The game's static state as a new process has it, as each run of the start begins: every game
        /// class's statics as its class constructor left them, collections with the items they held then.</summary>
        static void RestoreStatics()
        {
            if (statics == null)
            {
                statics = new List<(FieldInfo, object, object[])>();
                // Open generic types cannot have their static fields read, so they are skipped.
                foreach (var type in Start.Game.Scripts.GetTypes().Where(t => !t.ContainsGenericParameters))
                {
                    // The class constructor runs now, so the values taken are the ones it left,
                    // before any test changes them.
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                    // Constants are skipped because they are not stored fields and cannot be set.
                    foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral))
                    {
                        var value = f.GetValue(null);
                        // Only collections that can be cleared and added to keep a copy of their
                        // items. Arrays are restored by reference only.
                        bool refill = value is System.Collections.ICollection && !(value is Array) && value.GetType().GetMethod("Clear", System.Type.EmptyTypes) != null && Add(value) != null;
                        statics.Add((f, value, refill ? ((System.Collections.ICollection)value).Cast<object>().ToArray() : null));
                    }
                }
            }
            foreach (var (field, value, items) in statics)
            {
                // A static readonly field cannot be assigned, so it keeps its object and only its
                // items are put back.
                if (!field.IsInitOnly) field.SetValue(null, value);
                if (items == null) continue;
                value.GetType().GetMethod("Clear", System.Type.EmptyTypes).Invoke(value, null);
                var add = Add(value);
                foreach (var item in items)
                    add.Invoke(value, value is System.Collections.IDictionary ? new[] { item.GetType().GetProperty("Key").GetValue(item), item.GetType().GetProperty("Value").GetValue(item) } : new[] { item });
            }
        }

        void Record(LogType type, string text) => Log.Add(text);
        void RecordText(Component text, string value) => Log.Add("[ui] " + text.name + ": " + value);

        public void Run(float seconds) => Engine.Run(seconds, Start.Program.FrameLength);
        /// <summary>
        /// Each space-separated word is one input step, and repeated spaces are ignored.
        /// </summary>
        public void Type(string words) { foreach (var w in words.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Start.Program.Typed(w); }

        public void Dispose()
        {
            Engine.Logged -= Record;
            UIText.Changed -= RecordText;
            Engine.EndOfFrame -= bars;
            Engine.EndOfFrame -= keepLook;
            Engine.EndOfFrame -= declineTutorial;
            Engine.Reset();
            // An IOException on delete is ignored, so a folder still in use does not fail the
            // test.
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }
    }
}
