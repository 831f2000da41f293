// Stand-in for UnityEngine.Animator and its controller/clip types: parameters and the played state are kept,
// the state's normalized time runs with game time; no art is animated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime, Fixed = 1 }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public partial class AnimationClip : Object
    {
        public float length { get; set; } = 1;
        public float frameRate { get; set; } = 60;
        public WrapMode wrapMode { get; set; }
        public bool isLooping => wrapMode == WrapMode.Loop;
        public bool legacy { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent e) => events = events.Append(e).ToArray();
    }

    public partial class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public string stringParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public partial class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public partial class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name] { get => overrides.TryGetValue(name, out var c) ? c : null; set => overrides[name] = value; }
        public AnimationClip this[AnimationClip clip] { get => clip == null ? null : this[clip.name]; set { if (clip != null) this[clip.name] = value; } }
        public int overridesCount => overrides.Count;
    }

    public partial struct AnimatorStateInfo
    {
        internal string stateName;
        internal int hash;
        internal float normalized, stateLength, stateSpeed;
        internal bool looping;
        public bool IsName(string name) => name == stateName || Animator.StringToHash(name) == hash || (stateName != null && name.EndsWith("." + stateName));
        /// <summary>
        /// Every tag gives false here, unlike Unity, which compares the argument with the tag set
        /// on the playing state.
        /// </summary>
        public bool IsTag(string tag) => false;
        public int fullPathHash => Animator.StringToHash("Base Layer." + stateName);
        public int shortNameHash => hash;
        public int nameHash => hash;
        public int tagHash => 0;
        public float normalizedTime => normalized;
        public float length => stateLength;
        public float speed => stateSpeed;
        public float speedMultiplier => 1;
        public bool loop => looping;
    }

    public partial struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public partial class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
        public int nameHash => Animator.StringToHash(name);
        public bool defaultBool { get; set; }
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
    }

    public partial class Animator : Behaviour
    {
        /// <summary>Hash names so that the same name always gives the same number.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return (int)h;
            }
        }

        [NonSerialized] Dictionary<int, object> values = new Dictionary<int, object>();
        [NonSerialized] Dictionary<int, string> names = new Dictionary<int, string>();
        [NonSerialized] string state = "";
        [NonSerialized] float stateStart, stateOffset;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1;
        public bool applyRootMotion { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool keepAnimatorStateOnDisable { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get => keepAnimatorStateOnDisable; set => keepAnimatorStateOnDisable = value; }
        public bool fireEvents { get; set; } = true;
        public bool logWarnings { get; set; } = true;
        public bool writeDefaultValuesOnDisable { get; set; }
        public bool isInitialized => runtimeAnimatorController != null && isActiveAndEnabled;
        public bool hasBoundPlayables => runtimeAnimatorController != null;
        public bool isHuman => false;
        public bool isOptimizable => false;
        public bool stabilizeFeet { get; set; }
        public int layerCount => 1;
        public Avatar avatar { get; set; }
        public Vector3 deltaPosition => Vector3.zero;
        public Quaternion deltaRotation => Quaternion.identity;
        public Vector3 velocity => Vector3.zero;

        /// <summary>
        /// Only parameters set since the last Rebind are listed, and none is ever typed Trigger;
        /// Unity lists the controller's own parameters. A parameter first set by id is named with
        /// the id's digits.
        /// </summary>
        public AnimatorControllerParameter[] parameters => values.Select(p => new AnimatorControllerParameter
        {
            name = names[p.Key],
            type = p.Value is bool ? AnimatorControllerParameterType.Bool : p.Value is int ? AnimatorControllerParameterType.Int : AnimatorControllerParameterType.Float,
        }).ToArray();
        public int parameterCount => values.Count;

        T Get<T>(int id) => values.TryGetValue(id, out var v) && v is T t ? t : default;
        void Set(string name, object v) { int id = StringToHash(name); names[id] = name; values[id] = v; }
        void Set(int id, object v) { if (!names.ContainsKey(id)) names[id] = id.ToString(); values[id] = v; }

        public void SetBool(string name, bool value) => Set(name, value);
        public void SetBool(int id, bool value) => Set(id, value);
        public bool GetBool(string name) => Get<bool>(StringToHash(name));
        public bool GetBool(int id) => Get<bool>(id);
        public void SetFloat(string name, float value) => Set(name, value);
        public void SetFloat(int id, float value) => Set(id, value);
        /// <summary>
        /// The damping arguments are ignored and the value is set at once; Unity moves the
        /// parameter toward the target over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => Set(name, value);
        public float GetFloat(string name) => Get<float>(StringToHash(name));
        public float GetFloat(int id) => Get<float>(id);
        public void SetInteger(string name, int value) => Set(name, value);
        public void SetInteger(int id, int value) => Set(id, value);
        public int GetInteger(string name) => Get<int>(StringToHash(name));
        public int GetInteger(int id) => Get<int>(id);
        /// <summary>A trigger stays set until reset: no controller is here to use it up.</summary>
        public void SetTrigger(string name) => Set(name, true);
        public void SetTrigger(int id) => Set(id, true);
        public void ResetTrigger(string name) => Set(name, false);
        public void ResetTrigger(int id) => Set(id, false);
        public bool IsParameterControlledByCurve(string name) => false;

        float Now => updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (!string.IsNullOrEmpty(stateName)) state = stateName.Contains('.') ? stateName.Substring(stateName.LastIndexOf('.') + 1) : stateName;
            stateStart = Now;
            stateOffset = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime;
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
            => Play(names.TryGetValue(stateNameHash, out var n) ? n : stateNameHash.ToString(), layer, normalizedTime);
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity) => Play(stateName, layer, fixedTime);
        /// <summary>
        /// The new state starts at once with no blend, and the transition duration is ignored;
        /// Unity blends over that time.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) => Play(stateName, layer, normalizedTimeOffset);
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) => Play(stateHashName, layer, normalizedTimeOffset);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0) => Play(stateName, layer, fixedTimeOffset);
        /// <summary>
        /// Every id gives true here, unlike Unity, which checks that the layer holds such a state.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) => true;
        public void Rebind() { values.Clear(); state = ""; stateStart = Now; stateOffset = 0; }
        public void Update(float deltaTime) => stateStart -= deltaTime;
        public void StopPlayback() { }
        public string GetLayerName(int layerIndex) => "Base Layer";
        public int GetLayerIndex(string layerName) => layerName == "Base Layer" ? 0 : -1;
        public float GetLayerWeight(int layerIndex) => layerIndex == 0 ? 1 : 0;
        public void SetLayerWeight(int layerIndex, float weight) { }
        /// <summary>
        /// Always false here, so any code waiting for a transition to end never waits.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;

        /// <summary>The played state: length 1 second, normalized time running with speed since Play.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo
            {
                stateName = state, hash = StringToHash(state), stateLength = 1, stateSpeed = speed, looping = false,
                normalized = stateOffset + (isActiveAndEnabled ? (Now - stateStart) * speed : 0),
            };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
        /// <summary>
        /// Always empty in this stub; Unity gives the clips that the state is playing, with their
        /// weights.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];

        internal override void OnEngineEnable() => stateStart = Now;
    }

    public partial class Avatar : Object { public bool isValid => false; public bool isHuman => false; }
}
