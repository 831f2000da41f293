using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static Start.Wiring;

namespace Start
{
    /// <summary>The assets that the game loads by path (Resources.Load), built in code or read from start/Data.
    /// Art, audio and video are missing: each is a blank placeholder.</summary>
    public static partial class Assets
    {
        /// <summary>The length of the blank placeholder that stands for each video.</summary>
        public const float VideoLength = 4;

        static void Prefab(string path, Func<GameObject> build) => Resources.Register(path, build);

        public static void Register()
        {
            Resources.Register("default-audio-clip-database", () => ScriptableObject.CreateInstance<VelsaVel.EasyAudio.AudioClipDatabase>());
            foreach (var video in new[] { "0-intro", "1-ending", "2-ending", "3-ending", "4-ending" })
            {
                string name = video;
                Resources.Register("Videos/converted/" + name, () => new VideoClip { name = name, length = VideoLength });
            }
            Prefab("video-manager", VideoManagerPrefab);
        }

        static GameObject VideoManagerPrefab()
        {
            var root = Make("video-manager", null, typeof(Canvas));
            var manager = root.AddComponent<VideoManager>();
            var video = Make("Video", root.transform, typeof(RawImage), typeof(VideoPlayer), typeof(AudioSource));
            var subtitle = Make("Subtitle", video.transform, typeof(SubtitleText));
            Add<TMPro.TextMeshProUGUI>("Text", subtitle.transform);
            var skip = Make("Skip Prompt", root.transform, typeof(Text), typeof(SimpleFade));
            skip.GetComponent<Text>().text = "Press Escape to skip";
            Set(manager, "skipPrompt", skip.GetComponent<SimpleFade>());
            Set(manager, "subtitleText", subtitle.GetComponent<SubtitleText>());
            Set(manager, "movieVolume", 1f);
            return root;
        }
    }
}
