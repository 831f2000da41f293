// Stand-in for UnityEngine's audio: AudioClip (samples kept), AudioSource (plays silently: isPlaying lasts the
// clip's length / pitch in unscaled game time), AudioListener, AudioType and UnityEngine.Audio's mixer types; for the
// start, an event when what a source would sound like changes (UnityStandIn.Heard).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }
    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
    public enum AudioClipLoadType { DecompressOnLoad, CompressedInMemory, Streaming }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }
    public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }
    public enum AudioSourceCurveType { CustomRolloff, SpatialBlend, ReverbZoneMix, Spread }

    public partial class AudioClip : Object
    {
        float[] data = new float[0];
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0;
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
        public AudioClipLoadType loadType => AudioClipLoadType.DecompressOnLoad;
        public bool preloadAudioData => true;
        public bool loadInBackground => false;
        public bool ambisonic => false;
        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;

        public delegate void PCMReaderCallback(float[] data);
        public delegate void PCMSetPositionCallback(int position);

        AudioClip() { }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            var c = new AudioClip { samples = Math.Max(0, lengthSamples), channels = Math.Max(1, channels), frequency = frequency };
            c.name = name;
            c.data = new float[c.samples * c.channels];
            return c;
        }
        /// <summary>
        /// The reader callbacks are ignored and never invoked, so the clip stays silent; Unity
        /// calls the reader to fill the clip's data.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream, PCMReaderCallback pcmreadercallback)
            => Create(name, lengthSamples, channels, frequency, stream);
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream, PCMReaderCallback pcmreadercallback, PCMSetPositionCallback pcmsetpositioncallback)
            => Create(name, lengthSamples, channels, frequency, stream);
        /// <summary>A silent clip of the given length in seconds, standing in for sound the project doesn't have.</summary>
        public static AudioClip Silent(string name, float seconds, int frequency = 44100) => Create(name, (int)(seconds * frequency), 1, frequency, false);

        /// <summary>Samples interleaved by channel, from the given sample frame on (wrapping as Unity does).</summary>
        public bool GetData(float[] into, int offsetSamples)
        {
            if (data.Length == 0) { Array.Clear(into, 0, into.Length); return true; }
            int start = offsetSamples * channels;
            for (int i = 0; i < into.Length; i++) into[i] = data[(start + i) % data.Length];
            return true;
        }
        public bool SetData(float[] from, int offsetSamples)
        {
            if (data.Length == 0) return false;
            int start = offsetSamples * channels;
            for (int i = 0; i < from.Length; i++) data[(start + i) % data.Length] = from[i];
            return true;
        }
    }

    public partial class AudioSource : Behaviour
    {
        AudioClip clipValue;
        float volumeValue = 1;
        [NonSerialized] bool playing, paused;
        [NonSerialized] float startedAt, position, oneShotsUntil;

        public AudioClip clip { get => clipValue; set { if (clipValue != value) { clipValue = value; playing = false; position = 0; UnityStandIn.Heard.RaiseChanged(this); } } }
        public float volume { get => volumeValue; set { if (volumeValue != value) { volumeValue = value; UnityStandIn.Heard.RaiseChanged(this); } } }
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public float spread { get; set; }
        public float dopplerLevel { get; set; } = 1;
        public float reverbZoneMix { get; set; } = 1;
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1;
        public float maxDistance { get; set; } = 500;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        /// <summary>
        /// The curve is discarded, and GetCustomCurve always gives the same falling line, not the
        /// curve Unity keeps for that type.
        /// </summary>
        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve) { }
        public AnimationCurve GetCustomCurve(AudioSourceCurveType type) => AnimationCurve.Linear(0, 1, 1, 0);

        static float Now => Time.unscaledTime;
        float Length => clipValue != null ? clipValue.length : 0;

        /// <summary>Seconds into the clip; a finished clip leaves playing.</summary>
        public float time
        {
            get { Advance(); return position; }
            set { Advance(); position = Math.Clamp(value, 0, Length); if (playing && !paused) startedAt = Now; }
        }
        public int timeSamples
        {
            get => clipValue != null ? (int)(time * clipValue.frequency) : 0;
            set { if (clipValue != null && clipValue.frequency > 0) time = (float)value / clipValue.frequency; }
        }
        public bool isPlaying { get { Advance(); return (playing && !paused && Now >= startedAt) || Now < oneShotsUntil; } }
        public bool isVirtual => false;

        void Advance()
        {
            if (!playing || paused) return;
            float now = Now;
            if (now < startedAt) return;
            // Negative pitch still moves the position forward here; Unity plays the clip backward.
            position += (now - startedAt) * Math.Abs(pitch);
            startedAt = now;
            float len = Length;
            if (position < len) return;
            if (loop && len > 0) position %= len;
            else { playing = false; position = 0; }
        }

        public void Play() => PlayAt(Now);
        public void Play(ulong delay) => PlayAt(Now + delay / 44100f);
        public void PlayDelayed(float delay) => PlayAt(Now + Math.Max(0, delay));
        public void PlayScheduled(double time) => PlayAt((float)Math.Max(Now, time));
        void PlayAt(float at)
        {
            if (clipValue == null || !isActiveAndEnabled) return;
            playing = true; paused = false; position = 0; startedAt = at;
            UnityStandIn.Heard.RaisePlayed(this);
        }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
        /// <summary>
        /// Only the length is tracked: volumeScale is ignored, and the one-shot changes neither
        /// clip nor position.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabled) return;
            oneShotsUntil = Math.Max(oneShotsUntil, Now + clip.length / Math.Max(0.01f, Math.Abs(pitch)));
        }
        public void Stop() { playing = false; paused = false; position = 0; oneShotsUntil = 0; }
        public void Pause() { Advance(); if (playing) paused = true; }
        public void UnPause() { if (paused) { paused = false; startedAt = Now; } }
        /// <summary>
        /// Both always fill zeros; Unity gives the source's actual output samples and spectrum.
        /// </summary>
        public void GetOutputData(float[] samples, int channel) => Array.Clear(samples, 0, samples.Length);
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) => Array.Clear(samples, 0, samples.Length);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var s = go.AddComponent<AudioSource>();
            s.clip = clip; s.volume = volume; s.spatialBlend = 1;
            s.Play();
            Destroy(go, clip.length);
        }

        internal override void OnEngineEnable() { if (playOnAwake && clipValue != null) Play(); }
        internal override void OnEngineDisable() => Stop();
    }

    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
        public static void GetOutputData(float[] samples, int channel) => Array.Clear(samples, 0, samples.Length);
        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window) => Array.Clear(samples, 0, samples.Length);
    }
}

namespace UnityStandIn
{
    /// <summary>What a player would hear change: a source's clip or volume set to a new value, a source starting to play.</summary>
    public static class Heard
    {
        public static event Action<UnityEngine.AudioSource> Changed, Played;
        internal static void RaiseChanged(UnityEngine.AudioSource source) => Changed?.Invoke(source);
        internal static void RaisePlayed(UnityEngine.AudioSource source) => Played?.Invoke(source);
    }
}

namespace UnityEngine.Audio
{
    public enum AudioMixerUpdateMode { Normal, UnscaledTime }

    /// <summary>Exposed parameters kept by name.</summary>
    public partial class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public AudioMixerUpdateMode updateMode { get; set; }
        /// <summary>
        /// Any name is accepted and gives true; Unity returns false for a name that is not an
        /// exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
        public bool ClearFloat(string name) => values.Remove(name);
        /// <summary>
        /// Always empty here, and snapshot transitions below do nothing; Unity searches the mixer's
        /// groups and moves its parameters over timeToReach.
        /// </summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath) => new AudioMixerGroup[0];
        public AudioMixerSnapshot FindSnapshot(string name) => new AudioMixerSnapshot { name = name, audioMixer = this };
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) { }
    }

    public partial class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }

    public partial class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; set; }
        public void TransitionTo(float timeToReach) { }
    }
}
