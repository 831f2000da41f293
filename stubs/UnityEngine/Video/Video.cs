// Stand-in for UnityEngine.Video: VideoPlayer plays a VideoClip silently for the clip's length in game time
// (driven by the Engine loop), then raises loopPointReached and loops or stops. No pictures are decoded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine.Video
{
    public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }
    public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }
    public enum VideoSource { VideoClip, Url }
    public enum VideoAspectRatio { NoScaling, FitVertically, FitHorizontally, FitInside, FitOutside, Stretch }
    public enum VideoTimeReference { Freerun, InternalTime, ExternalTime }

    public partial class VideoClip : Object
    {
        public double length { get; set; }
        public double frameRate { get; set; } = 30;
        public ulong frameCount => (ulong)Math.Round(length * frameRate);
        public uint width { get; set; } = 1920;
        public uint height { get; set; } = 1080;
        public string originalPath { get; set; } = "";
        public ushort audioTrackCount { get; set; } = 1;
    }

    public partial class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);
        public delegate void TimeEventHandler(VideoPlayer source, double seconds);

        public event EventHandler loopPointReached, prepareCompleted, started, seekCompleted;
        public event ErrorEventHandler errorReceived;
        public event FrameReadyEventHandler frameReady;

        VideoClip clipValue;
        string urlValue = "";
        [NonSerialized] bool playing, paused, prepared, startedRaised;
        [NonSerialized] double timeValue;

        public VideoClip clip { get => clipValue; set { clipValue = value; Unprepare(); } }
        public string url { get => urlValue; set { urlValue = value ?? ""; Unprepare(); } }
        public VideoSource source { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool waitForFirstFrame { get; set; } = true;
        public bool skipOnDrop { get; set; } = true;
        public float playbackSpeed { get; set; } = 1;
        public bool sendFrameReadyEvents { get; set; }
        public VideoRenderMode renderMode { get; set; } = VideoRenderMode.CameraFarPlane;
        public Camera targetCamera { get; set; }
        public float targetCameraAlpha { get; set; } = 1;
        public RenderTexture targetTexture { get; set; }
        public Renderer targetMaterialRenderer { get; set; }
        public string targetMaterialProperty { get; set; } = "_MainTex";
        public VideoAspectRatio aspectRatio { get; set; } = VideoAspectRatio.FitVertically;
        public VideoTimeReference timeReference { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.AudioSource;
        public ushort audioTrackCount => clipValue != null ? clipValue.audioTrackCount : (ushort)0;
        public ushort controlledAudioTrackCount { get; set; } = 1;
        public Texture texture => prepared ? targetTexture : null;
        readonly Dictionary<ushort, AudioSource> audioTargets = new Dictionary<ushort, AudioSource>();
        readonly Dictionary<ushort, float> volumes = new Dictionary<ushort, float>();
        readonly Dictionary<ushort, bool> mutes = new Dictionary<ushort, bool>();
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) => audioTargets[trackIndex] = source;
        public AudioSource GetTargetAudioSource(ushort trackIndex) => audioTargets.TryGetValue(trackIndex, out var s) ? s : null;
        public void SetDirectAudioVolume(ushort trackIndex, float volume) => volumes[trackIndex] = volume;
        public float GetDirectAudioVolume(ushort trackIndex) => volumes.TryGetValue(trackIndex, out var v) ? v : 1;
        public void SetDirectAudioMute(ushort trackIndex, bool mute) => mutes[trackIndex] = mute;
        public bool GetDirectAudioMute(ushort trackIndex) => mutes.TryGetValue(trackIndex, out var m) && m;
        /// <summary>
        /// The body is empty, so enabling or disabling a track changes nothing here, unlike Unity,
        /// where it controls whether that track's audio is output.
        /// </summary>
        public void EnableAudioTrack(ushort trackIndex, bool enabled) { }

        public bool isPrepared => prepared;
        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;
        /// <summary>
        /// This and the next two are fixed at true here, unlike Unity, where they depend on the
        /// source and platform.
        /// </summary>
        public bool canSetTime => true;
        public bool canStep => true;
        public bool canSetPlaybackSpeed => true;
        public double length => clipValue != null ? clipValue.length : 0;
        public double frameRate => clipValue != null ? clipValue.frameRate : 0;
        public ulong frameCount => clipValue != null ? clipValue.frameCount : 0;
        public uint width => clipValue != null ? clipValue.width : 0;
        public uint height => clipValue != null ? clipValue.height : 0;
        /// <summary>
        /// Seeking takes effect and raises seekCompleted at once here, unlike Unity, where seeking
        /// is asynchronous.
        /// </summary>
        public double time { get => timeValue; set { timeValue = Math.Clamp(value, 0, length); seekCompleted?.Invoke(this); } }
        public long frame { get => (long)Math.Floor(timeValue * frameRate); set => time = frameRate > 0 ? value / frameRate : 0; }
        public double clockTime => timeValue;

        bool HasSource => source == VideoSource.Url ? !string.IsNullOrEmpty(urlValue) : clipValue != null;
        void Unprepare() { prepared = false; playing = false; paused = false; timeValue = 0; }

        public void Prepare()
        {
            if (prepared) return;
            if (!HasSource) { if (source == VideoSource.Url) errorReceived?.Invoke(this, "No URL given"); return; }
            prepared = true;
            // Preparation finishes synchronously here, so prepareCompleted fires inside Prepare,
            // unlike Unity, where it fires later.
            prepareCompleted?.Invoke(this);
        }
        public void Play()
        {
            if (!isActiveAndEnabled) return;
            Prepare();
            if (!prepared) return;
            if (!playing) startedRaised = false;
            playing = true; paused = false;
            Players.Add(this);
        }
        public void Pause() { if (!prepared) Prepare(); if (prepared) { playing = true; paused = true; } }
        public void Stop() { playing = false; paused = false; prepared = false; timeValue = 0; Players.Remove(this); }
        public void StepForward() { if (frameRate > 0) time = timeValue + 1 / frameRate; }

        internal override void OnEngineEnable() { if (playOnAwake) Play(); }
        internal override void OnEngineDisable() => Stop();
        internal override void OnEngineDestroy() => Players.Remove(this);

        static readonly HashSet<VideoPlayer> Players = new HashSet<VideoPlayer>();
        static VideoPlayer()
        {
            // Playback always advances by unscaled delta time, so timeReference is ignored here,
            // unlike Unity, which honours it.
            Engine.AfterUpdate += () => { foreach (var p in Players.ToList()) p.Advance(Time.unscaledDeltaTime); };
            Engine.ResetHooks += () => Players.Clear();
        }

        void Advance(float dt)
        {
            if (destroyed) { Players.Remove(this); return; }
            if (!playing || paused) return;
            if (!startedRaised) { startedRaised = true; started?.Invoke(this); return; }
            timeValue += dt * playbackSpeed;
            if (sendFrameReadyEvents) frameReady?.Invoke(this, frame);
            if (timeValue < length) return;
            if (isLooping) timeValue = length > 0 ? timeValue % length : 0;
            else { timeValue = length; playing = false; Players.Remove(this); }
            loopPointReached?.Invoke(this);
        }
    }
}
