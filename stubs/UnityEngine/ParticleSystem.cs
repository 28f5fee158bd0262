// Stand-in for Unity's UnityEngine.ParticleSystem (the engine is the host and is not rebuilt here; emits nothing; keeps its modules' values and its play state).
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool m_Playing, m_Paused;
        private readonly MainModuleData m_Main = new MainModuleData();
        private readonly EmissionModuleData m_Emission = new EmissionModuleData();
        public bool isPlaying => m_Playing && !m_Paused;
        public bool isPaused => m_Paused;
        public bool isStopped => !m_Playing;
        /// <summary>
        /// Always 0, since this stub emits nothing. Unity reports the live particle count.
        /// </summary>
        public int particleCount => 0;
        public float time { get; set; }
        public MainModule main => new MainModule(m_Main);
        public EmissionModule emission => new EmissionModule(m_Emission);
        public void Play() => Play(true);
        public void Play(bool withChildren) { m_Playing = true; m_Paused = false; if (withChildren) ForChildren(p => p.Play(false)); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { m_Playing = false; m_Paused = false; if (withChildren) ForChildren(p => p.Stop(false)); }
        /// <summary>
        /// stopBehavior is ignored, so this acts as a plain Stop. In Unity, StopEmitting lets live
        /// particles finish, while StopEmittingAndClear removes them.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => Stop(withChildren);
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { m_Paused = true; if (withChildren) ForChildren(p => p.Pause(false)); }
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { time = 0f; if (withChildren) ForChildren(p => p.Clear(false)); }
        /// <summary>
        /// withChildren is ignored and the play state is left as it was. Unity also simulates the
        /// children when asked, and leaves the system paused afterwards.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
        private void ForChildren(Action<ParticleSystem> action)
        {
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) action(p);
        }

        internal sealed class MainModuleData
        {
            public float duration = 5f, simulationSpeed = 1f;
            public bool loop = true, playOnAwake = true;
            public MinMaxCurve startLifetime = 5f, startSpeed = 5f, startSize = 1f, startRotation = 0f, startDelay = 0f;
            public MinMaxGradient startColor = Color.white;
            public int maxParticles = 1000;
            public ParticleSystemScalingMode scalingMode;
            public ParticleSystemSimulationSpace simulationSpace;
        }
        internal sealed class EmissionModuleData
        {
            public bool enabled = true;
            public MinMaxCurve rateOverTime = 10f;
        }
        public struct MainModule
        {
            private readonly MainModuleData m_Data;
            internal MainModule(MainModuleData data) { m_Data = data; }
            public float duration { get => m_Data.duration; set => m_Data.duration = value; }
            public bool loop { get => m_Data.loop; set => m_Data.loop = value; }
            public bool playOnAwake { get => m_Data.playOnAwake; set => m_Data.playOnAwake = value; }
            public MinMaxCurve startLifetime { get => m_Data.startLifetime; set => m_Data.startLifetime = value; }
            public MinMaxCurve startSpeed { get => m_Data.startSpeed; set => m_Data.startSpeed = value; }
            public MinMaxCurve startDelay { get => m_Data.startDelay; set => m_Data.startDelay = value; }
            public int maxParticles { get => m_Data.maxParticles; set => m_Data.maxParticles = value; }
        }
        public struct EmissionModule
        {
            private readonly EmissionModuleData m_Data;
            internal EmissionModule(EmissionModuleData data) { m_Data = data; }
            public bool enabled { get => m_Data.enabled; set => m_Data.enabled = value; }
            public MinMaxCurve rateOverTime { get => m_Data.rateOverTime; set => m_Data.rateOverTime = value; }
        }
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; this.constant = constant; constantMin = constantMax = constant; curveMultiplier = 1f; curve = curveMin = curveMax = null; }
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constant = max; constantMin = min; constantMax = max; curveMultiplier = 1f; curve = curveMin = curveMax = null; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) { mode = ParticleSystemCurveMode.Curve; constant = constantMin = constantMax = 0f; curveMultiplier = multiplier; this.curve = curve; curveMin = null; curveMax = curve; }
            public ParticleSystemCurveMode mode { get; set; }
            public float constant { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float curveMultiplier { get; set; }
            public AnimationCurve curve { get; set; }
            public AnimationCurve curveMin { get; set; }
            public AnimationCurve curveMax { get; set; }
            public float Evaluate(float time) => Evaluate(time, 1f);
            public float Evaluate(float time, float lerpFactor) => mode switch
            {
                ParticleSystemCurveMode.Constant => constant,
                ParticleSystemCurveMode.TwoConstants => Mathf.Lerp(constantMin, constantMax, lerpFactor),
                ParticleSystemCurveMode.Curve => (curve?.Evaluate(time) ?? 0f) * curveMultiplier,
                _ => Mathf.Lerp(curveMin?.Evaluate(time) ?? 0f, curveMax?.Evaluate(time) ?? 0f, lerpFactor) * curveMultiplier,
            };
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { mode = ParticleSystemGradientMode.Color; this.color = color; colorMin = colorMax = color; gradient = null; }
            public MinMaxGradient(Gradient gradient) { mode = ParticleSystemGradientMode.Gradient; color = colorMin = colorMax = Color.white; this.gradient = gradient; }
            public ParticleSystemGradientMode mode { get; set; }
            public Color color { get; set; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public Gradient gradient { get; set; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }
    }
}
