// Stand-in for Unity's UnityEngine.Video.VideoPlayer (the engine is the host and is not rebuilt here; decodes nothing: Prepare finishes in the next frame with an empty video, and play state and time are kept).
using System;
using UnityEngine.StandIn;

namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public event EventHandler prepareCompleted;
        public event EventHandler started;
        private bool m_Playing, m_Paused;
        public VideoSource source { get; set; }
        public string url { get; set; }
        public VideoClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying => m_Playing && !m_Paused;
        public bool isPaused => m_Paused;
        public double time { get; set; }
        public long frame { get; set; }
        public ulong frameCount => 0;
        /// <summary>
        /// This is fixed at 30 and ignores clip.frameRate. Unity reports the frame rate of the
        /// prepared source.
        /// </summary>
        public float frameRate => 30f;
        public double length => 0;
        public Texture texture => null;
        public RenderTexture targetTexture { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        private AudioSource m_AudioSource;
        /// <summary>
        /// Keeps one source whatever trackIndex is given, where Unity keeps one per audio track.
        /// </summary>
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) => m_AudioSource = source;
        public void Prepare() => Engine.PostToMainThread(() => { if (this == null) return; isPrepared = true; prepareCompleted?.Invoke(this); });
        public void Play() { m_Playing = true; m_Paused = false; if (!isPrepared) Prepare(); started?.Invoke(this); }
        public void Pause() => m_Paused = true;
        public void Stop() { m_Playing = false; m_Paused = false; time = 0; frame = 0; isPrepared = false; }
    }
}
