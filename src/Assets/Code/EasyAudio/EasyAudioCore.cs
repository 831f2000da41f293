/*
 * Plays audio clips through a static, lazily grown pool of AudioInstance components parented under
 * one persistent "easy-audio" object. Callers pass a database tag string, a ClipTag or an
 * AudioClip. The tag overloads look up a database item, scale its volume and fall back to its
 * type, then the clip overload resolves aliased arguments and defaults and hands everything to the
 * first free pooled instance. Pause, resume, stop and playing checks find instances by their
 * string tag, and per-type volume preferences live in PlayerPrefs.
 */
using VelsaVel.EasyAudio;
using VelsaVel.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace VelsaVel.EasyAudio
{
    public class EasyAudioCore : MonoBehaviour
    {
        /// <summary>
        /// Default fade in seconds for PauseClip, UnPauseClip and Stop, and public so callers can
        /// match it.
        /// </summary>
        public const float defaultFadeTime = 0.2f; //In seconds
        private const AudioType defaultType = AudioType.Default;
        private const float defaultVolume = 0.8f;
        private const float defaultPitch = 1f;
        private const bool defaultPitchAddectedByTime = true;
        private const bool defaultLoop = false;
        private const string defaultTag = "";
        private const float defaultSpationBlend = 0f;
        private const float defaultSpread = 120f;
        private const float defaultMinDistance = 5f;
        private const float defaultMaxDistance = 25f;
        private const int defaultPriority = 128;
        private const float defaultTransitionTime = 0f;
        private static EasyAudioCore instance = null;
        /// <summary>
        /// Created on first use and kept across scene loads; if that object is later destroyed,
        /// Unity's == null is true and a new one is created.
        /// </summary>
        private static EasyAudioCore Instance
        {
            get {
                if (instance == null) {
                    instance = new GameObject("easy-audio").AddComponent<EasyAudioCore>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }
        /// <summary>
        /// The cache is refreshed only when empty or when its first listener has been destroyed;
        /// destroyed entries further along the array are not detected.
        /// </summary>
        public static AudioListener[] AudioListeners {
            get {
                if (audioListeners.IsNullOrEmpty() || audioListeners[0] == null) {
                    UpdateAudioListeners();
                }
                return audioListeners;
            }
        }
        //Contains all audio instances in pool
        private static List<AudioInstance> audioInstancePool = new();
        /// <summary>
        /// Values are explicit, so a serialized field keeps its stored number when entries are
        /// added or reordered.
        /// </summary>
        [Serializable] public enum ClipTag
        {
            Error8 = -18,
            Error7 = -17,
            Error6 = -16,
            Error5 = -15,
            Error4 = -14,
            Error3 = -13,
            Error2 = -12,
            Error1 = -11,
            Error0 = -10,
            Null = 0,
            ClickSharp = 1,
            ClickSmooth = 2,
            ClickSoft = 3,
            UIAppear1 = 4,
            UIDisappear1 = 5,
            UIAppear2 = 6,
            UIDisappear2 = 7,
            UIAppear3 = 8,
            UIDisappear3 = 9,
            UIAppear4 = 10,
            UIDisappear4 = 11,
            UIFastTransition = 20,
            CoinsJingle = 100
        }
        private static AudioListener[] audioListeners = null;
        /// <summary>
        /// Used only when null reaches the clip overload for pitchAffectedByTime: UserInterface
        /// sounds then default to false, every other type to true.
        /// </summary>
        private static bool GetDefaultPitchAffectedByTime(AudioType type) {
            return type != AudioType.UserInterface;
        }
        /// <summary>
        /// Aliases win over their plain counterparts: parent over targetTransform,
        /// unityTransformPosition over position, range over spread, refDistance then minDist over
        /// minDistance, maxDist over maxDistance. Volume defaults to 0.8 here, so an item volume of
        /// 0.5 plays at 0.4.
        /// </summary>
        public static void PlayClip(string clipDatabaseTag, float? volume = defaultVolume, AudioType? type = null, float? pitch = defaultPitch, bool? pitchAffectedByTime = defaultPitchAddectedByTime, bool? loop = defaultLoop, string tag = defaultTag, Transform targetTransform = null, Vector3? position = null, float? spatialBlend = null, float? spread = defaultSpread, float? minDistance = defaultMinDistance, float? maxDistance = defaultMaxDistance, Transform parent = null, Vector3? unityTransformPosition = null, float? range = null, float? refDistance = null, float? minDist = null, float? maxDist = null) {
            PlayClip(AudioClipDatabase.GetItem(clipDatabaseTag), volume, type, pitch, pitchAffectedByTime, loop, tag, parent ?? targetTransform, unityTransformPosition ?? position, spatialBlend, range ?? spread, refDistance ?? minDist ?? minDistance, maxDist ?? maxDistance);
        }
        public static void PlayClip(ClipTag clipDatabaseTag, float? volume = null, AudioType? type = null, float? pitch = defaultPitch, bool? pitchAffectedByTime = defaultPitchAddectedByTime, bool? loop = defaultLoop, string tag = defaultTag, Transform targetTransform = null, Vector3? position = null, float? spatialBlend = null, float? spread = defaultSpread, float? minDistance = defaultMinDistance, float? maxDistance = defaultMaxDistance, Vector3? at = null, string tags = null, string exclusiveTag = null, float? range = null, float? lifetime = null, float? volumeFalloffStart = null, float? volumeFalloffEnd = null, bool? playAsSFX = null, bool? playOnlyOneInstance = null, bool? forcePlay = null) {
            // The exclusivity check uses the same tag that playback will use (tags, then
            // exclusiveTag, then tag), so any playing instance with that tag blocks the call
            // unless forcePlay is true.
            if (playOnlyOneInstance == true && forcePlay != true && IsPlaying(tags ?? exclusiveTag ?? tag)) return;
            // With no type and playAsSFX not true, type stays null and the item's own type is used
            // in the next overload.
            PlayClip(AudioClipDatabase.GetItem(clipDatabaseTag), volume, type ?? (playAsSFX == true ? AudioType.Default : null), pitch, pitchAffectedByTime, loop, tags ?? exclusiveTag ?? tag, targetTransform, at ?? position, spatialBlend, range ?? lifetime ?? spread, volumeFalloffStart ?? minDistance, volumeFalloffEnd ?? maxDistance);
        }
        private static void PlayClip(AudioClipDatabase.Item clipItem, float? volume = null, AudioType? type = null, float? pitch = defaultPitch, bool? pitchAffectedByTime = defaultPitchAddectedByTime, bool? loop = defaultLoop, string tag = defaultTag, Transform targetTransform = null, Vector3? position = null, float? spatialBlend = null, float? spread = defaultSpread, float? minDistance = defaultMinDistance, float? maxDistance = defaultMaxDistance) {
            if (clipItem != null) {
                // An unknown database entry gives a null item and nothing plays. Example: item
                // volume 0.5 with volume null gives 0.5 × 0.8 = 0.4.
                PlayClip(clipItem.GetClip(), clipItem.Volume * (volume ?? defaultVolume), type ?? clipItem.type, pitch, pitchAffectedByTime, loop, tag, targetTransform, position, spatialBlend, spread, minDistance, maxDistance);
            }
        }
        public static void PlayClip(AudioClip clip, float? volume = defaultVolume, AudioType? type = defaultType, float? pitch = defaultPitch, bool? pitchAffectedByTime = defaultPitchAddectedByTime, bool? loop = defaultLoop, string tag = defaultTag, Transform targetTransform = null, Vector3? position = null, float? spatialBlend = null, float? spread = defaultSpread, float? minDistance = defaultMinDistance, float? maxDistance = defaultMaxDistance, int? priority = null, float? transitionTime = null, AudioType? audioType = null, string identifier = null, string exclusiveTag = null, Transform parent = null, Transform objectParent = null, Transform attachTo = null, Transform transform = null, Vector3? atPosition = null, Vector3? unityTransformPosition = null, bool? enableSpatialSound = null, float? sustainSpatial = null, float? range = null, float? minDist = null, float? maxDist = null) {
            // These local constants shadow the class constants of the same names with the same
            // values.
            const AudioType defaultType = AudioType.Default;
            const float defaultPitch = 1f;
            //Assign values
            targetTransform ??= parent ?? objectParent ?? attachTo ?? transform;
            position ??= atPosition ?? unityTransformPosition;
            float volume_v = volume ?? defaultVolume;
            AudioType type_v = audioType ?? type ?? defaultType;
            float pitch_v = pitch ?? defaultPitch;
            bool affectedByTime_v = pitchAffectedByTime ?? GetDefaultPitchAffectedByTime(type_v);
            bool loop_v = loop ?? defaultLoop;
            // The first non-null of identifier, exclusiveTag and tag becomes the instance tag that
            // Pause, Stop and IsPlaying later match against.
            string tag_v = identifier ?? exclusiveTag ?? tag ?? "";
            // Without an explicit blend, sound is fully 3D (1) when enableSpatialSound is true,
            // or, if that is null, when a target transform or position was given. Example:
            // position set and both other arguments null gives 1; neither set gives 0.
            float spatialBlend_v = spatialBlend ?? (enableSpatialSound ?? (targetTransform != null || position != null) ? 1f : 0f);
            float spread_v = range ?? spread ?? defaultSpread;
            float min_v = minDist ?? minDistance ?? defaultMinDistance;
            float max_v = maxDist ?? maxDistance ?? defaultMaxDistance;
            int priority_v = priority ?? defaultPriority;
            // Reuses the first free pooled instance or creates one; every resolved value has a
            // concrete default here, and transition time falls back to 0.
            GetAvailableAudioInstance(tag).Play(clip, volume_v, type_v, pitch_v, affectedByTime_v, loop_v, tag_v, targetTransform, position, spatialBlend_v, spread_v, min_v, max_v, priority_v, transitionTime ?? 0f);
        }
        /// <summary>
        /// Affects only the first instance in pool order with this tag; others sharing the tag keep
        /// playing.
        /// </summary>
        public static void PauseClip(string tag, float fadeTime = defaultFadeTime) {
            var audioInstance = GetAudioInstance(tag);
            audioInstance?.Pause(fadeTime);
        }
        public static void UnPauseClip(string tag, float fadeTime = defaultFadeTime) {
            var audioInstance = GetAudioInstance(tag);
            audioInstance?.UnPause(fadeTime);
        }
        /// <summary>
        /// True if any instance with this tag is playing, unlike IsPaused, which checks only the
        /// first match.
        /// </summary>
        public static bool IsPlaying(string tag) {
            return GetAllAudioInstances(tag).Exists(audioInstance => audioInstance.IsPlaying);
        }
        public static bool IsPaused(string tag) {
            var audioInstance = GetAudioInstance(tag);
            return audioInstance != null && audioInstance.IsPaused;
        }
        /// <summary>
        /// Stops every instance with this tag, each fading over fadeTime.
        /// </summary>
        public static void Stop(string tag, float fadeTime = defaultFadeTime) {
            var audioInstances = GetAllAudioInstances(tag);
            audioInstances?.StopAll(fadeTime);
        }
        public static void UpdateAudioListeners() {
            // Includes listeners on inactive objects.
            audioListeners = FindObjectsOfType<AudioListener>(true);
        }
        //Gets the volume of a specific audio type from user preferences, easy!
        public static float GetVolumeSetting(AudioType audioType) {
            // Returns 1 when no value has been stored for this type.
            return (float)PlayerPrefs.GetFloat(GetSettingName(audioType), 1f);
        }
        //Sets the volume of a specific audio type from user preferences, the sound does not need to be playing, creates new setting if needed.
        public static void SetVolumeSetting(AudioType audioType, float value) {
            PlayerPrefs.SetFloat(GetSettingName(audioType), value);
        }
        //Gets the name of the setting that deals with the specific audio channel (audio type)
        private static string GetSettingName(AudioType type) {
            // Example: AudioType.UserInterface gives "easy-audio-UserInterface-setting".
            return "easy-audio-" + type + "-setting";
        }
        //Gets a the first audio instance that matches the supplied tag, if not found, null
        private static AudioInstance GetAudioInstance(string tag) {
            // Skips destroyed entries, which compare equal to null in Unity, and returns the
            // earliest match in pool order.
            foreach (AudioInstance audioInstance in audioInstancePool) {
                if (audioInstance != null && audioInstance.Tag == tag) {
                    return audioInstance;
                }
            }
            return null;
        }
        private static List<AudioInstance> GetAllAudioInstances(string tag) {
            List<AudioInstance> audioInstances = new();
            foreach (AudioInstance audioInstance in audioInstancePool) {
                if (audioInstance != null && audioInstance.Tag == tag) {
                    audioInstances.Add(audioInstance);
                }
            }
            return audioInstances;
        }
        //Gets the available audio instance in the pool, or creates another one
        private static AudioInstance GetAvailableAudioInstance(string tag = null) {
            //Search for an audio instance that has no clip queued (is available)
            foreach (AudioInstance audioInstance in audioInstancePool) {
                // Free instances are reused in pool order, so the pool grows only when every live
                // instance is busy.
                if (audioInstance != null && audioInstance.IsAvailable) {
                    return audioInstance;
                }
            }
            //If no available audio instance is found, create one, then return it
            AudioInstance instance = AudioInstance.Create();
            // Entries are never removed, so the pool only grows; destroyed entries are skipped by
            // the null checks.
            audioInstancePool.Add(instance);
            // Reading Instance creates the persistent manager object if it doesn't exist yet.
            instance.transform.SetParent(Instance.transform); //Sets parent to easy audio object
            // Appends the manager's child count after parenting, e.g. the third child gets "-3".
            instance.gameObject.name += "-" + Instance.transform.childCount; //Cleanliness, each gameobject unique name
            return instance;
        }
    }
}
