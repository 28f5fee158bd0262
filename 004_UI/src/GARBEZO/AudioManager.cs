/*
 * Owns one AudioChannel per channel type and routes play, pause, stop, fade and volume requests to
 * them, either by channel index or by trying channels in order. The static Init builds a
 * persistent host object; adding the component runs Awake at once, which sets Instance, creates
 * the channels and applies the saved music and sound switches as volume factors. Update passes
 * frame time to every channel, which finishes fades and returns finished sources to their pools.
 * Clips come from a static expiring asset cache that Init creates and DeInit clears.
 */
using System;
using System.Linq;
using UnityEngine;

namespace GARBEZO
{
    
    public class AudioManager : MonoBehaviour
    {

        /// <summary>
        /// Set in Awake, so it exists as soon as Init adds the component.
        /// </summary>
        public static AudioManager Instance { get; private set; }
        
        private float mDeltaTime = 0;

        /// <summary>
        /// When false, Play and PlayPreemptive return -1; pause, stop and volume calls still reach
        /// the channels.
        /// </summary>
        public bool Enable { get; set; } = true;

        private static AudioListener sAudioListener;

        private AudioChannel[] mAudioArr;
        /// <summary>
        /// Clip cache shared by every AudioObject through AcquireAudioClip; null before Init and
        /// after DeInit.
        /// </summary>
        private static global::Utils.AssetsExpireCleaner sAudioExpireCleaner;

        #region Init
        
        /// <summary>
        /// The listener rides on the host object, which survives scene loads; the cache and
        /// preloads are set up after the component's Awake has already run.
        /// </summary>
        public static void Init(string name, int capacity = 10)
        {
            var go = new GameObject(name);
            go.AddComponent<AudioManager>();
            DontDestroyOnLoad(go);
            sAudioListener = go.AddComponent<AudioListener>();
            sAudioExpireCleaner = new global::Utils.AssetsExpireCleaner(15*1000, Logic.G.Timer, 32);
            StartPreLoad();
        }

        /// <summary>
        /// Warms the cache with the clips of two fixed config entries.
        /// </summary>
        public static void StartPreLoad()
        {
            PreLoad(100001);
            PreLoad(100003);
        }

        /// <summary>
        /// Does nothing when the entry is missing or gives an empty path.
        /// </summary>
        private static void PreLoad(int cfgId)
        {
            var audio = GameCommon.Cfg.CAudioList.I(cfgId);
            if (audio == null) return;
            var assetPath = audio.Asset.ToDisplayKeyAssetPath();
            if (!string.IsNullOrEmpty(assetPath))
                sAudioExpireCleaner.Preload<AudioClip>(assetPath);
        }

        /// <summary>
        /// No effect before Init has created the listener.
        /// </summary>
        public static void EnableAudioListener(bool enable)
        {
            if (sAudioListener != null)
            {
                sAudioListener.enabled = enable;
            }
        }
        
        /// <summary>
        /// Returns a default item when the cache does not exist.
        /// </summary>
        public static global::Utils.AssetPoolItem AcquireAudioClip(string assetPath)
        {
            return sAudioExpireCleaner?.Acquire<AudioClip>(assetPath) ?? default;
        }
        
        /// <summary>
        /// Drops the cache, turns the listener back on and stops every channel at once; sources are
        /// released on the next Update and the host object is kept.
        /// </summary>
        public static void DeInit()
        {
            sAudioExpireCleaner?.Clear();
            sAudioExpireCleaner = null;
            EnableAudioListener(true);

            if (Instance != null)
            {
                Instance.StopAll();
            }
        }
        #endregion
        
        #region Unity
        private void Awake()
        {
            Instance = this;
            Init();
            LoadAudioSettingInfo();
        }
        /// <summary>
        /// Array position is used as the channel value everywhere, since Play indexes it with
        /// (int)channelType and the Other methods cast the index back, so this order must match
        /// AudioChannelType. The number is each channel's pool size, its limit on simultaneous
        /// sounds.
        /// </summary>
        private void Init()
        {
            var transform = this.transform;
            mAudioArr = new AudioChannel[]
            {
                new AudioChannel(AudioChannelType.UI, 5, transform),
                new AudioChannel(AudioChannelType.CITY, 10, transform),
                new AudioChannel(AudioChannelType.CITY_BUILDING, 5, transform),
                new AudioChannel(AudioChannelType.WORLD, 10, transform),
                new AudioChannel(AudioChannelType.LOADING, 1, transform),
                new AudioChannel(AudioChannelType.DIALOGUE, 2, transform)
            };
        }

        // Update is called once per frame
        void Update()
        {
            // Scaled frame time, so fades follow Time.timeScale and halt at 0, unlike the
            // real-time end times in AudioObject.
            mDeltaTime = Time.deltaTime;
            foreach(AudioChannel audioChannel in mAudioArr)
            {
                audioChannel.Update(mDeltaTime);
            }
        }
        /// <summary>
        /// true updates the sound factor for Normal-mode sounds, false the music factor for
        /// Unique-mode sounds.
        /// </summary>
        private void OnAudioValidate(bool isSound, float scaleFactor)
        {
            foreach(AudioChannel audioChannel in mAudioArr)
            {
                audioChannel.OnValidate(isSound, scaleFactor);
            }
        }

        #endregion

        #region Play
        /// <summary>
        /// playMode decides whether a play of the same path already in the channel is reused
        /// (Unique), rewound (Preemptive) or joined by a second one (Normal).
        /// </summary>
        public int Play(AudioChannelType channelType, string assetPath, float time, float volume, float speed, int priority = 0, AudioPlayMode playMode = AudioPlayMode.Normal, bool is3DAudio = false,
                               Transform parent = null, bool useClipLength=false)
        {
            if (!Enable || string.IsNullOrEmpty(assetPath))
            {
                return -1;
            }
            return mAudioArr[(int)channelType].Play(assetPath, time, volume, speed, priority, playMode, is3DAudio, parent, useClipLength);
        }
        /// <summary>
        /// Searches every channel, not only channelType, for a source already playing the path; IDs
        /// start at 1, so ret &gt; 0 means found. Otherwise it plays fresh on channelType at volume
        /// 1, speed 1, priority 0 in Normal mode.
        /// </summary>
        public int PlayPreemptive(AudioChannelType channelType, string assetPath, float time, float progress = 0.5f)
        {
            if (!Enable || string.IsNullOrEmpty(assetPath))
            {
                return -1;
            }
            foreach(AudioChannel audioChannel in mAudioArr)
            {
                int ret = audioChannel.PlayPreemptive(assetPath, time, progress);
                if (ret > 0)
                {
                    return ret;
                }
            }
            return Play(channelType, assetPath, time, 1, 1, 0, AudioPlayMode.Normal);
        }

        #endregion

        #region Pause
        /// <summary>
        /// Stops at the first channel reporting success; the ID ranges of the channels built in
        /// Init do not overlap.
        /// </summary>
        public void Pause(int id)
        {
            foreach(AudioChannel audioChannel in mAudioArr)
            {
                if (audioChannel.Pause(id))
                {
                    return;
                }
            }
        }

        public void Pause(string assetPath)
        {
            foreach(AudioChannel audioChannel in mAudioArr)
            {
                if (audioChannel.Pause(assetPath))
                {
                    return;
                }
            }
        }
        #endregion

        #region UnPause
        public void UnPause(int id)
        {
            foreach(AudioChannel audioChannel in mAudioArr)
            {
                if (audioChannel.UnPause(id))
                {
                    return;
                }
            }
        }
        public void UnPause(string assetPath)
        {
            foreach(AudioChannel audioChannel in mAudioArr)
            {
                if (audioChannel.UnPause(assetPath))
                {
                    return;
                }
            }
        }
        #endregion

        #region Stop

        /// <summary>
        /// A channel answers true for any ID it owns, so the loop ends at the owner whether or not
        /// it was playing.
        /// </summary>
        public void Stop(int id)
        {
            foreach(AudioChannel audioChannel in mAudioArr)
            {
                if (audioChannel.Stop(id))
                {
                    return;
                }
            }
        }
        
        public void Stop(string assetPath)
        {
            foreach(AudioChannel audioChannel in mAudioArr)
            {
                if (audioChannel.Stop(assetPath))
                {
                    return;
                }
            }
        }

        #endregion

        #region 停止音效播放逻辑
        
        // 判断AudioChannelType的channel是否有在播放
        public bool CheckAnyIsPlaying(AudioChannelType channelType)
        {
            return mAudioArr[(int)channelType].CheckAnyIsPlaying();
        }
        
        // 停止AudioChannelType的channel [渐变参数,可为空]
        public void StopAudioChannel(AudioChannelType channelType, float lerpTime = -1)
        {
            // A positive lerpTime fades the channel out over that many seconds; otherwise its
            // sources are released on the next Update.
            mAudioArr[(int)channelType].StopAll(lerpTime);
        }

        // 停止除指定类型外的其他channel [渐变参数,可为空]
        public void StopOtherAudioChannel(float lerpTime = -1, params AudioChannelType[] channelTypeArr)
        {
            // Passing no types stops every channel.
            for (int i = 0; i < mAudioArr.Length; i++)
            {
                if (!IsHaveAudioChannelType(channelTypeArr, (AudioChannelType)i))
                {
                    mAudioArr[i].StopAll(lerpTime);
                }
            }
        }
        
        /// <summary>
        /// With 0.3 and DIALOGUE every other channel drops to 30% of its level; the default 1 with
        /// no types restores all channels.
        /// </summary>
        public void ModifyOtherAudioChannelVolume(float volumeTimes=1, params AudioChannelType[] channelTypeArr)
        {
            for (int i = 0; i < mAudioArr.Length; i++)
            {
                if (!IsHaveAudioChannelType(channelTypeArr, (AudioChannelType)i))
                {
                    mAudioArr[i].ModifyOtherAudioChannelVolume(volumeTimes);
                }
            }
        }
        
        private bool IsHaveAudioChannelType(AudioChannelType[] channelTypeArr, AudioChannelType type)
        {
            return channelTypeArr.Any(t => type == t);
        }
        
        public void StopAll()
        {
            foreach(AudioChannel audioChannel in mAudioArr)
            {
                audioChannel.StopAll(-1);
            }
        }
        #endregion

        #region MONO 周期结束
        /// <summary>
        /// Destroys every pooled source, then nulls the channel array entries.
        /// </summary>
        void OnDestroy()
        {
            foreach(AudioChannel audioChannel in mAudioArr)
            {
                audioChannel.OnDestroy();
            }
            Array.Clear(mAudioArr, 0, mAudioArr.Length);
        }
        #endregion
        
        #region Setting
        
        private bool mIsMusicOpen = true;
        private bool mIsSoundOpen = true;

        /// <summary>
        /// Off sets the music factor to 0, muting Unique-mode sounds without stopping them; the
        /// choice is saved first.
        /// </summary>
        public void SetMusicEnable(bool enable)
        {
            if (mIsMusicOpen == enable) return;
            SaveMusicSetting(enable?1:0);

            OnAudioValidate(false, enable ? 1 : 0);
        }

        /// <summary>
        /// Same for the sound factor, which applies to Normal-mode sounds.
        /// </summary>
        public void SetSoundEnable(bool enable)
        {
            if (mIsSoundOpen == enable) return;
            SaveSoundSetting(enable ? 1 : 0);

            OnAudioValidate(true, enable ? 1 : 0);
        }

        public float GetMusicSetting()
        {
            return mIsMusicOpen ? 1 : 0;
        }
        public bool IsMusicOpen()
        {
            return mIsMusicOpen;
        }

        public float GetSoundSetting()
        {
            return mIsSoundOpen ? 1 : 0;
        }
        
        public bool IsSoundOpen()
        {
            return mIsSoundOpen;
        }
        
        private const string AUDIO_MUSIC_SETTING = "audio_music_setting";
        private const string AUDIO_SOUND_SETTING = "audio_sound_setting";
        
        /// <summary>
        /// Missing keys default to on; this runs from Awake before any play, so it mainly sets the
        /// factors new plays use.
        /// </summary>
        private void LoadAudioSettingInfo()
        {
            mIsMusicOpen = GamePlayerPrefs.GetBool(AUDIO_MUSIC_SETTING,true);
            mIsSoundOpen = GamePlayerPrefs.GetBool(AUDIO_SOUND_SETTING,true);
            // 还是要使用当前加载出来的设置值
            OnAudioValidate(false, GetMusicSetting());
            OnAudioValidate(true, GetSoundSetting());
        }

        /// <summary>
        /// Any positive value counts as on; the cached flag changes before it is saved.
        /// </summary>
        private void SaveMusicSetting(float value)
        {
            mIsMusicOpen = value > 0;
            GamePlayerPrefs.Set(AUDIO_MUSIC_SETTING, mIsMusicOpen);
        }

        private void SaveSoundSetting(float value)
        {
            mIsSoundOpen = value > 0;
            GamePlayerPrefs.Set(AUDIO_SOUND_SETTING, mIsSoundOpen);
        }
        
        #endregion
    }
    
    
}
