// Stand-in for UnityEngine.ParticleSystem and ParticleSystemRenderer: module settings kept, particles counted and
// aged by the Engine loop (emitted by rate, living for the start lifetime); nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }
    public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients, RandomColor }
    public enum ParticleSystemShapeType { Sphere, Hemisphere = 2, Cone = 4, Box = 5, Circle = 10, Edge = 12, Rectangle = 18 }
    public enum ParticleSystemRenderMode { Billboard, Stretch, HorizontalBillboard, VerticalBillboard, Mesh, None }
    public enum ParticleSystemStopAction { None, Disable, Destroy, Callback }

    public partial class ParticleSystem : Component
    {
        [Serializable]
        public partial struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin, constantMax, curveMultiplier;
            public AnimationCurve curveMin, curveMax;
            public MinMaxCurve(float constant) : this() { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; curveMultiplier = 1; }
            public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) : this() { mode = ParticleSystemCurveMode.Curve; curveMultiplier = multiplier; curveMax = curve; }
            public float constant { get => constantMax; set { constantMax = value; constantMin = value; } }
            public AnimationCurve curve { get => curveMax; set => curveMax = value; }
            public float Evaluate(float time, float lerp = 1)
                => mode == ParticleSystemCurveMode.Constant ? constantMax
                 : mode == ParticleSystemCurveMode.TwoConstants ? Mathf.Lerp(constantMin, constantMax, lerp)
                 : mode == ParticleSystemCurveMode.Curve ? (curveMax?.Evaluate(time) ?? 0) * curveMultiplier
                 : Mathf.Lerp(curveMin?.Evaluate(time) ?? 0, curveMax?.Evaluate(time) ?? 0, lerp) * curveMultiplier;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        [Serializable]
        public partial struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color colorMin, colorMax;
            public Gradient gradientMin, gradientMax;
            public MinMaxGradient(Color color) : this() { mode = ParticleSystemGradientMode.Color; colorMin = colorMax = color; }
            public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }
            public MinMaxGradient(Gradient gradient) : this() { mode = ParticleSystemGradientMode.Gradient; gradientMax = gradient; }
            public Color color { get => colorMax; set { colorMin = colorMax = value; } }
            public Gradient gradient { get => gradientMax; set => gradientMax = value; }
            /// <summary>
            /// For TwoGradients this stub returns gradientMax alone. Unity lerps between
            /// gradientMin and gradientMax by lerp.
            /// </summary>
            public Color Evaluate(float time, float lerp = 1)
                => mode == ParticleSystemGradientMode.Color ? colorMax
                 : mode == ParticleSystemGradientMode.TwoColors ? Color.Lerp(colorMin, colorMax, lerp)
                 : gradientMax?.Evaluate(time) ?? Color.white;
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }

        public partial struct Particle
        {
            public Vector3 position, velocity;
            public float remainingLifetime, startLifetime, startSize, rotation;
            public Color32 startColor;
            public uint randomSeed;
            /// <summary>
            /// Size and color stay at their start values here. Unity applies the size-over-lifetime
            /// and color-over-lifetime modules, which this stub does not have.
            /// </summary>
            public float GetCurrentSize(ParticleSystem system) => startSize;
            public Color32 GetCurrentColor(ParticleSystem system) => startColor;
        }

        public partial struct EmitParams
        {
            public Vector3? positionValue;
            public Vector3 position { get => positionValue ?? Vector3.zero; set => positionValue = value; }
            public Vector3 velocity { get; set; }
            public float startLifetime { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
        }

        /// <summary>Settings shared by the module views (Unity's modules are views onto their system).</summary>
        [Serializable]
        internal class Settings
        {
            public float duration = 5, startDelaySeconds, simulationSpeed = 1, gravity;
            public bool loop = true, playOnAwake = true, emissionEnabled = true, shapeEnabled = true, prewarm;
            public int maxParticles = 1000;
            public MinMaxCurve startLifetime = 5, startSpeed = 5, startSize = 1, startRotation = 0, startDelay = 0, gravityModifier = 0, rateOverTime = 10, rateOverDistance = 0;
            public MinMaxGradient startColor = Color.white;
            public ParticleSystemSimulationSpace simulationSpace;
            public ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
            public ParticleSystemStopAction stopAction;
            public ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
            public float radius = 1, angle = 25, arc = 360;
            public Vector3 shapeScale = Vector3.one, shapePosition, shapeRotation;
        }

        Settings settings = new Settings();
        [NonSerialized] List<Particle> particles = new List<Particle>();
        [NonSerialized] bool playing, paused, started;
        [NonSerialized] float playTime, emitDebt;

        public partial struct MainModule
        {
            readonly ParticleSystem p;
            internal MainModule(ParticleSystem p) { this.p = p; }
            public float duration { get => p.settings.duration; set => p.settings.duration = value; }
            public bool loop { get => p.settings.loop; set => p.settings.loop = value; }
            public bool prewarm { get => p.settings.prewarm; set => p.settings.prewarm = value; }
            public bool playOnAwake { get => p.settings.playOnAwake; set => p.settings.playOnAwake = value; }
            public int maxParticles { get => p.settings.maxParticles; set => p.settings.maxParticles = value; }
            public float simulationSpeed { get => p.settings.simulationSpeed; set => p.settings.simulationSpeed = value; }
            public MinMaxCurve startLifetime { get => p.settings.startLifetime; set => p.settings.startLifetime = value; }
            public float startLifetimeMultiplier { get => p.settings.startLifetime.constant; set => p.settings.startLifetime.constant = value; }
            public MinMaxCurve startSpeed { get => p.settings.startSpeed; set => p.settings.startSpeed = value; }
            public float startSpeedMultiplier { get => p.settings.startSpeed.constant; set => p.settings.startSpeed.constant = value; }
            public MinMaxCurve startSize { get => p.settings.startSize; set => p.settings.startSize = value; }
            public float startSizeMultiplier { get => p.settings.startSize.constant; set => p.settings.startSize.constant = value; }
            public MinMaxCurve startRotation { get => p.settings.startRotation; set => p.settings.startRotation = value; }
            public MinMaxCurve startDelay { get => p.settings.startDelay; set => p.settings.startDelay = value; }
            public MinMaxCurve gravityModifier { get => p.settings.gravityModifier; set => p.settings.gravityModifier = value; }
            public MinMaxGradient startColor { get => p.settings.startColor; set => p.settings.startColor = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => p.settings.simulationSpace; set => p.settings.simulationSpace = value; }
            public ParticleSystemScalingMode scalingMode { get => p.settings.scalingMode; set => p.settings.scalingMode = value; }
            public ParticleSystemStopAction stopAction { get => p.settings.stopAction; set => p.settings.stopAction = value; }
        }

        public partial struct EmissionModule
        {
            readonly ParticleSystem p;
            internal EmissionModule(ParticleSystem p) { this.p = p; }
            public bool enabled { get => p.settings.emissionEnabled; set => p.settings.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => p.settings.rateOverTime; set => p.settings.rateOverTime = value; }
            public float rateOverTimeMultiplier { get => p.settings.rateOverTime.constant; set => p.settings.rateOverTime.constant = value; }
            /// <summary>
            /// The rate is kept, but Step never reads it, so moving the system emits nothing extra.
            /// Unity emits particles in proportion to the distance travelled.
            /// </summary>
            public MinMaxCurve rateOverDistance { get => p.settings.rateOverDistance; set => p.settings.rateOverDistance = value; }
            /// <summary>
            /// This is always 0 because the stub keeps no bursts. Unity reports the bursts set on
            /// the module.
            /// </summary>
            public int burstCount => 0;
        }

        public partial struct ShapeModule
        {
            readonly ParticleSystem p;
            internal ShapeModule(ParticleSystem p) { this.p = p; }
            public bool enabled { get => p.settings.shapeEnabled; set => p.settings.shapeEnabled = value; }
            public ParticleSystemShapeType shapeType { get => p.settings.shapeType; set => p.settings.shapeType = value; }
            public float radius { get => p.settings.radius; set => p.settings.radius = value; }
            public float angle { get => p.settings.angle; set => p.settings.angle = value; }
            public float arc { get => p.settings.arc; set => p.settings.arc = value; }
            public Vector3 scale { get => p.settings.shapeScale; set => p.settings.shapeScale = value; }
            public Vector3 position { get => p.settings.shapePosition; set => p.settings.shapePosition = value; }
            public Vector3 rotation { get => p.settings.shapeRotation; set => p.settings.shapeRotation = value; }
        }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);

        // names from before the modules, still called by older scripts
        public float emissionRate { get => settings.rateOverTime.constant; set => settings.rateOverTime = value; }
        public int maxParticles { get => settings.maxParticles; set => settings.maxParticles = value; }
        public Color startColor { get => settings.startColor.color; set => settings.startColor = value; }
        public float startLifetime { get => settings.startLifetime.constant; set => settings.startLifetime = value; }
        public float startSpeed { get => settings.startSpeed.constant; set => settings.startSpeed = value; }
        public float startSize { get => settings.startSize.constant; set => settings.startSize = value; }
        public bool loop { get => settings.loop; set => settings.loop = value; }
        public bool playOnAwake { get => settings.playOnAwake; set => settings.playOnAwake = value; }
        public float playbackSpeed { get => settings.simulationSpeed; set => settings.simulationSpeed = value; }
        public float duration => settings.duration;
        public bool enableEmission { get => settings.emissionEnabled; set => settings.emissionEnabled = value; }

        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;
        public bool isStopped => !playing && particles.Count == 0;
        public bool isEmitting => playing && !paused && settings.emissionEnabled && (settings.loop || playTime < settings.duration);
        public int particleCount => particles.Count;
        public float time { get => playTime; set => playTime = value; }
        public bool IsAlive(bool withChildren = true) => playing || particles.Count > 0;

        IEnumerable<ParticleSystem> With(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        /// <summary>
        /// Emission starts at once. startDelay and prewarm are stored but never read, unlike Unity,
        /// which waits out the delay and prewarms a looping system.
        /// </summary>
        public void Play(bool withChildren = true)
        {
            foreach (var s in With(withChildren))
            {
                if (!s.playing) { s.playTime = 0; s.emitDebt = 0; }
                s.playing = true; s.paused = false; s.started = true;
                Live.Add(s);
            }
        }
        public void Stop(bool withChildren = true) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var s in With(withChildren))
            {
                s.playing = false; s.paused = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) s.particles.Clear();
            }
        }
        public void Pause(bool withChildren = true) { foreach (var s in With(withChildren)) if (s.playing) s.paused = true; }
        public void Clear(bool withChildren = true) { foreach (var s in With(withChildren)) s.particles.Clear(); }
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            foreach (var s in With(withChildren)) { if (restart) { s.particles.Clear(); s.playTime = 0; } s.playing = true; s.paused = true; s.Step(t); Live.Add(s); }
        }
        /// <summary>
        /// Particles from Emit start at the transform's position with zero velocity. Unity places
        /// them through the shape module and gives them startSpeed.
        /// </summary>
        public void Emit(int count)
        {
            for (int i = 0; i < count && particles.Count < settings.maxParticles; i++)
            {
                float life = settings.startLifetime.Evaluate(0, Random.value);
                particles.Add(new Particle { position = transform.position, startLifetime = life, remainingLifetime = life, startSize = settings.startSize.Evaluate(0, Random.value), startColor = settings.startColor.Evaluate(0, Random.value) });
            }
            Live.Add(this);
        }
        public void Emit(EmitParams emitParams, int count)
        {
            for (int i = 0; i < count && particles.Count < settings.maxParticles; i++)
            {
                float life = emitParams.startLifetime > 0 ? emitParams.startLifetime : settings.startLifetime.Evaluate(0, Random.value);
                // startSize and startColor are taken from emitParams even if they were never set,
                // which gives 0 and transparent black. Unity falls back to the system's start
                // values for fields that were not set.
                particles.Add(new Particle { position = emitParams.positionValue ?? transform.position, velocity = emitParams.velocity, startLifetime = life, remainingLifetime = life, startSize = emitParams.startSize, startColor = emitParams.startColor });
            }
            Live.Add(this);
        }
        public int GetParticles(Particle[] into) { int n = Math.Min(into.Length, particles.Count); particles.CopyTo(0, into, 0, n); return n; }
        public int GetParticles(Particle[] into, int size) => GetParticles(into.Take(size).ToArray());
        public void SetParticles(Particle[] from, int size) { particles.Clear(); particles.AddRange(from.Take(Math.Min(size, from.Length))); }
        public void SetParticles(Particle[] from) => SetParticles(from, from.Length);

        internal override void OnEngineEnable() { if (settings.playOnAwake && !started) Play(false); }
        internal override void OnEngineDestroy() => Live.Remove(this);

        static readonly HashSet<ParticleSystem> Live = new HashSet<ParticleSystem>();
        static ParticleSystem()
        {
            Engine.AfterUpdate += () =>
            {
                foreach (var s in Live.ToList())
                {
                    if (s.destroyed) { Live.Remove(s); continue; }
                    if (!s.gameObject.activeInHierarchy || s.paused) continue;
                    s.Step(Time.deltaTime);
                    if (!s.playing && s.particles.Count == 0) Live.Remove(s);
                }
            };
            Engine.ResetHooks += () => Live.Clear();
        }

        /// <summary>
        /// Particles only drift by their own velocity, and gravityModifier is never applied. In
        /// Unity it pulls them down over their lifetime.
        /// </summary>
        void Step(float dt)
        {
            dt *= settings.simulationSpeed;
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                var q = particles[i];
                q.remainingLifetime -= dt;
                q.position += q.velocity * dt;
                if (q.remainingLifetime <= 0) particles.RemoveAt(i); else particles[i] = q;
            }
            if (!playing) return;
            playTime += dt;
            if (settings.emissionEnabled)
            {
                emitDebt += settings.rateOverTime.Evaluate(settings.duration <= 0 ? 0 : playTime / settings.duration, Random.value) * dt;
                int n = (int)emitDebt;
                emitDebt -= n;
                if (n > 0) Emit(n);
            }
            if (!settings.loop && playTime >= settings.duration)
            {
                playing = false;
                // The Callback stop action does nothing here. Unity sends OnParticleSystemStopped
                // for it.
                if (settings.stopAction == ParticleSystemStopAction.Disable) gameObject.SetActive(false);
                else if (settings.stopAction == ParticleSystemStopAction.Destroy) Object.Destroy(gameObject);
            }
        }
    }

    public partial class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public float lengthScale { get; set; } = 2;
        public float velocityScale { get; set; }
        public float minParticleSize { get; set; }
        public float maxParticleSize { get; set; } = 0.5f;
        public Material trailMaterial { get; set; }
    }
}
