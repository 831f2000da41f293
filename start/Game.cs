/*
 * Boot resets the engine, points Unity's data paths at a folder and registers the scenes. It then
 * runs the Assembly-CSharp assembly's static [RuntimeInitializeOnLoadMethod] methods in two
 * passes: AfterSceneLoad after the first scene loads, every other load type before it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandIn;

namespace Start
{
    /// <summary>Unity's part: the data folders, the game's [RuntimeInitializeOnLoadMethod] methods, the scenes by name.</summary>
    public static class Game
    {
        public const string FirstScene = "Splash";
        public static readonly Assembly Scripts = Assembly.Load("Assembly-CSharp");

        /// <summary>Sets up a fresh player over the given data folder, and loads the first scene.</summary>
        public static void Boot(string dataPath, string firstScene = FirstScene)
        {
            Engine.Reset();
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            // Data goes inside the given folder, so a folder of /tmp/g gives /tmp/g/Data. Both
            // paths are set before any initializer runs.
            Application.dataPath = Path.Combine(dataPath, "Data");
            Directory.CreateDirectory(Application.dataPath);
            Scenes.Register();
            RunInitializers(t => t != RuntimeInitializeLoadType.AfterSceneLoad);
            Engine.LoadScene(firstScene);
            RunInitializers(t => t == RuntimeInitializeLoadType.AfterSceneLoad);
        }

        static void RunInitializers(Func<RuntimeInitializeLoadType, bool> when)
        {
            // Ranks SubsystemRegistration 0, AfterAssembliesLoaded 1, BeforeSplashScreen 2 and
            // every other type 3. OrderBy is stable, so methods of equal rank keep reflection
            // order.
            var methods = Scripts.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Select(m => (m, a: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
                .Where(x => x.a != null && when(x.a.loadType))
                .OrderBy(x => x.a.loadType == RuntimeInitializeLoadType.SubsystemRegistration ? 0 : x.a.loadType == RuntimeInitializeLoadType.AfterAssembliesLoaded ? 1 : x.a.loadType == RuntimeInitializeLoadType.BeforeSplashScreen ? 2 : 3);
            foreach (var (m, _) in methods)
            {
                // Logging the wrapped inner exception and going on lets the remaining initializers
                // still run.
                try { m.Invoke(null, null); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            }
        }

        /// <summary>
        /// PROGRAM_DATA wins when set, otherwise .program-game under the user's home folder.
        /// </summary>
        public static string DefaultDataPath()
            => Environment.GetEnvironmentVariable("PROGRAM_DATA")
               ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".program-game");
    }
}
