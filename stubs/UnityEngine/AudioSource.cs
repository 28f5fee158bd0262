// Stand-in for Unity's UnityEngine.AudioSource (the engine is the host and is not rebuilt here; plays no sound; keeps its settings and is playing for the clip's length).
using System;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private float m_StartedAt = -1f;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get => isPlaying ? Time.time - m_StartedAt : 0f; set => m_StartedAt = Time.time - value; }
        public bool isPlaying => m_StartedAt >= 0f && clip != null && (loop || Time.time - m_StartedAt < clip.length / System.Math.Max(0.01f, System.Math.Abs(pitch)));
        public void Play() => m_StartedAt = Time.time;
        public void Stop() => m_StartedAt = -1f;
        public void Pause() => m_StartedAt = -1f;
        public void UnPause() { }
    }
}
