// Stand-in for UnityEngine.ParticleSystem: keeps its module settings and play state; emits no particles (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        /// <summary>Module settings live here; the module structs write through to them, as the engine's modules do.</summary>
        [System.Serializable]
        internal sealed class Settings
        {
            public float duration = 5f;
            public MinMaxCurve startLifetime = 5f, startSpeed = 5f, startSize = 1f;
            public MinMaxGradient startColor = Color.white;
            public bool emissionEnabled = true;
            public bool triggerEnabled;
            public readonly System.Collections.Generic.Dictionary<int, Component> triggerColliders = new System.Collections.Generic.Dictionary<int, Component>();
        }

        [SerializeField] internal Settings settings = new Settings();
        private bool playing;
        private bool paused;

        public MainModule main => new MainModule(settings);
        public EmissionModule emission => new EmissionModule(settings);
        public TriggerModule trigger => new TriggerModule(settings);
        public bool isPlaying => playing && !paused;
        public bool isEmitting => playing && !paused && settings.emissionEnabled;
        /// <summary>
        /// Nothing advances this value while the system plays, so it changes only when set or when
        /// Stop clears to zero; in Unity it grows as the system simulates.
        /// </summary>
        public float time { get; set; }

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            playing = true;
            paused = false;
            if (withChildren) foreach (var child in ChildSystems()) child.Play(false);
        }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            playing = false;
            paused = false;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) time = 0f;
            if (withChildren) foreach (var child in ChildSystems()) child.Stop(false, stopBehavior);
        }

        private System.Collections.Generic.IEnumerable<ParticleSystem> ChildSystems()
        {
            foreach (var ps in GetComponentsInChildren<ParticleSystem>(true)) if (ps != this) yield return ps;
        }

        public struct MainModule
        {
            private readonly Settings s;
            internal MainModule(Settings s) { this.s = s; }
            public float duration { get => s.duration; set => s.duration = value; }
            public MinMaxCurve startLifetime { get => s.startLifetime; set => s.startLifetime = value; }
            public MinMaxCurve startSpeed { get => s.startSpeed; set => s.startSpeed = value; }
            public MinMaxCurve startSize { get => s.startSize; set => s.startSize = value; }
            public MinMaxGradient startColor { get => s.startColor; set => s.startColor = value; }
        }

        public struct EmissionModule
        {
            private readonly Settings s;
            internal EmissionModule(Settings s) { this.s = s; }
            public bool enabled { get => s.emissionEnabled; set => s.emissionEnabled = value; }
        }

        public struct TriggerModule
        {
            private readonly Settings s;
            internal TriggerModule(Settings s) { this.s = s; }
            public bool enabled { get => s.triggerEnabled; set => s.triggerEnabled = value; }
            public void SetCollider(int index, Component collider) => s.triggerColliders[index] = collider;
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; this.constant = constant; constantMin = constant; constantMax = constant; curve = null; curveMultiplier = 1f; }
            public ParticleSystemCurveMode mode { get; set; }
            public float constant { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public AnimationCurve curve { get; set; }
            public float curveMultiplier { get; set; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { mode = ParticleSystemGradientMode.Color; this.color = color; colorMin = color; colorMax = color; gradient = null; }
            public MinMaxGradient(Color min, Color max) { mode = ParticleSystemGradientMode.TwoColors; color = max; colorMin = min; colorMax = max; gradient = null; }
            public ParticleSystemGradientMode mode { get; set; }
            public Color color { get; set; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public Gradient gradient { get; set; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }
    public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients, RandomColor }
}
