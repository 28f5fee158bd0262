/*
 * Wraps one GameObject with an AudioSource that a channel reuses for successive sounds. Play
 * records the request, configures the source and starts a fire-and-forget load; the clip plays
 * only when loading ends, when IsReady, StartTime and EndTime are set. Stop and Destroy release
 * the asset handle taken for the clip, and the channel reads EndTime, Progress and SrcVolume to
 * decide when to release the source and how to rescale it.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace GARBEZO
{
    public class AudioObject
    {
        private readonly GameObject m_GameObject;
        private readonly Transform m_Tran;
        private readonly AudioSource m_AudioSource;

        /// <summary>
        /// Play length in seconds: the requested time, or the clip length when 0 was requested.
        /// </summary>
        private float m_Time;
        /// <summary>
        /// Set by Pause; PlayAsync checks it, so a pause made while loading keeps the clip from
        /// starting.
        /// </summary>
        private bool m_Paused;
        
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_Tran;
        public int ID { get; }
        public float StartTime { get; private set; }
        public float EndTime { get; private set; }
        public bool LoopTime { get; private set; }
        public bool IsReady { get; private set; }
        public bool IsPlaying => m_AudioSource != null && m_AudioSource.isPlaying;
        public bool Is3DAudio { get; private set; }

        public float Volume
        {
            get
            {
                if (m_AudioSource != null)
                {
                    return m_AudioSource.volume;
                }
                return 0;
            }
            set
            {
                if (m_AudioSource != null)
                {
                    m_AudioSource.volume = value;
                }
            }
        }

        /// <summary>
        /// The requested volume before any factor; channels rebuild Volume from it.
        /// </summary>
        public float SrcVolume { get; private set; }

        /// <summary>
        /// Share of the play length elapsed in real time, 0 until loaded: 1.25 s into a 2.5 s play
        /// gives 0.5.
        /// </summary>
        public float Progress
        {
            get
            {
                if (!IsReady) return 0;
                return (Time.realtimeSinceStartup - StartTime) / m_Time;
            }
        }

        public string AudioAssetPath { get; private set; }
        public AudioPlayMode AudioPlayMode { get; private set; }
        public int Priority { get; private set; }
        
        public AudioObject(AudioChannelType audioChannelType, int id)
        {
            this.ID = id;
            this.m_GameObject = new GameObject("AudioObject");
            this.m_Tran = m_GameObject.transform;
            m_AudioSource = m_GameObject.AddComponent<AudioSource>();
            this.m_AudioSource.playOnAwake = false;
        }
        
        /// <summary>
        /// A negative time loops; 0 means the clip length. Stop runs first so a reused source drops
        /// its previous clip and handle.
        /// </summary>
        public void Play(string assetPath, float time, float srcVolume, float playVolume, float speed, int priority, bool is3DAudio, AudioPlayMode audioPlayMode)
        {
            Stop();
            m_Paused = false;
            this.AudioAssetPath = assetPath;
            this.Priority = priority;
            this.Is3DAudio = is3DAudio;
            this.AudioPlayMode = audioPlayMode;
            this.SrcVolume = srcVolume;
            this.LoopTime = time < 0;
            // Only the AudioSource level is clamped to 0..1; SrcVolume keeps the unclamped
            // request.
            m_AudioSource.volume = Mathf.Clamp01(playVolume);
            m_AudioSource.pitch = speed;
            m_AudioSource.loop = LoopTime;
            // 1 is fully 3D, with linear falloff between the distances below; 0 is fully 2D, where
            // they have no effect.
            m_AudioSource.spatialBlend = Is3DAudio ? 1 : 0;

            if (Is3DAudio)
            {
                m_AudioSource.rolloffMode = AudioRolloffMode.Linear;
                m_AudioSource.minDistance = 15;
                m_AudioSource.maxDistance = 80;
            }

            PlayAsync(assetPath, time).Forget();
        }

        public void Pause()
        {
            m_AudioSource.Pause();
            m_Paused = true;
        }
        
        public void UnPause()
        {
            m_AudioSource.UnPause();
            m_Paused = false;
        }

        /// <summary>
        /// Resets the timing window and replays from the start if loaded; before loading, PlayAsync
        /// sets the timing anyway.
        /// </summary>
        public void Restart()
        {
            StartTime = Time.realtimeSinceStartup;
            EndTime = StartTime + m_Time;
            m_Paused = false;
            if (IsReady)
                m_AudioSource.Play();
        }
        
        /// <summary>
        /// The source is only touched once a clip was loaded; the handle is released in every case.
        /// </summary>
        public void Stop()
        {
            if (IsReady)
            {
                IsReady = false;
                m_AudioSource.Stop();
                m_AudioSource.clip = null;
            }
            mAssetPoolItem.Release();
        }
        
        public void Destroy()
        {
            IsReady = false;
            mAssetPoolItem.Release();
            UnityEngine.Object.Destroy(gameObject);
        }
        
        private global::Utils.AssetPoolItem mAssetPoolItem;

        /// <summary>
        /// The handle is stored before the await so a Stop during loading can release it.
        /// </summary>
        private async UniTaskVoid PlayAsync(string assetPath, float time)
        {
            var item = AudioManager.AcquireAudioClip(assetPath);
            mAssetPoolItem = item;
            var clip = await item.GetAssetAsync<AudioClip>(default);
            // Nothing plays if the handle reports invalid after the await.
            if (!item.IsValid) return;
            
            if (clip == null)
            {
                D.I?.ErrorFormat("Failed to load AudioClip '{0}'", assetPath);
                return;
            }

            IsReady = true;
            // Time 0 with a 2.5 s clip puts EndTime 2.5 s from now; looping plays keep their
            // negative time, which Update ignores.
            m_Time = time == 0 ? clip.length : time;
            StartTime = Time.realtimeSinceStartup;
            EndTime = StartTime + m_Time;

            m_AudioSource.clip = clip;

            if (!m_Paused)
                m_AudioSource.Play();
        }
    }
}
