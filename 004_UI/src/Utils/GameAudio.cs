/*
 * Wraps AudioManager for the game. Init initialises the manager, hooks button clicks and the
 * ShowUI event so each plays its configured sound, and DeInit undoes those hooks. Config-based
 * calls look up a CAudioList entry and turn its fields into AudioManager.Play arguments, while the
 * path overload passes fixed defaults. Background music is tracked in two static fields, the
 * config ID and the handle returned by Play, so a repeat request for the same track is ignored and
 * the old track is stopped before a new one starts. Dialogue lines share one channel, and a new
 * line fades the current one out before it starts.
 */
using System;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;
using GameCommon.Cfg;
using GameBootInstall;

namespace Utils
{
    public static class GameAudio
    {
        /// <summary>
        /// Config ID of the current background track, 0 when none; PlayBgm compares against it to
        /// skip replays.
        /// </summary>
        private static int sAudioCfgID;
        /// <summary>
        /// Handle returned by AudioManager.Play for the background track; StopBgm stops it only
        /// when it is above 0.
        /// </summary>
        private static int sBgmID;

        /// <summary>
        /// Seconds used both as the fade-out of a playing dialogue line and as the wait before the
        /// next line starts, so the two stay in step.
        /// </summary>
        private const float DIALOGUE_LERP_TIME = 0.1f;

        #region 公共接口

        public static void Init()
        {
            AudioManager.Init("AudioRoot", 10);
            ButtonScale.buttonClicked += OnButtonClick;
            GameBootInstall.ButtonEffector.PlayAudioEvent += OnButtonClick;
            // 界面打开时播放关联的音乐
            GameEvent.EventMgr.I.RegisterEvent<Type>(GameEvent.TEventTypeCCommon.ShowUI, OnEventOnUIShown, "GameAudio");
        }

        public static void DeInit()
        {
            AudioManager.DeInit();
            ButtonScale.buttonClicked -= OnButtonClick;
            GameBootInstall.ButtonEffector.PlayAudioEvent -= OnButtonClick;
            
            // Unregisters by the same "GameAudio" tag that Init registered the ShowUI handler
            // with.
            GameEvent.EventMgr.I.UnregisterEvent("GameAudio");
        }

        public static void PlayBgm(int bgmCfgID)
        {
            // Requesting the track already playing does nothing, so reopening a screen does not
            // restart its music. Unlike PlaySound, this path does not check whether sound is
            // enabled.
            if (bgmCfgID == sAudioCfgID) {
                return;
            }

            // Stop first, because StopBgm resets sAudioCfgID to 0 and the new ID must be stored
            // after that.
            StopBgm();
            sAudioCfgID = bgmCfgID;
            sBgmID = PlayAudio(bgmCfgID);
        }

        public static void StopBgm()
        {
            if (sBgmID > 0) {
                StopAudio(sBgmID);
                sBgmID = 0;
            }
            sAudioCfgID = 0;
        }

        public static int PlaySound(int id, float volume = 1, Transform attachNode = null)
        {
            // Returns -1 without playing when the manager is missing or sound is switched off;
            // otherwise returns the handle from Play.
            if (AudioManager.Instance == null || !AudioManager.Instance.IsSoundOpen()) {
                return -1;
            }

            return PlayAudio(id, volume, attachNode);
        }
        
        public static int PlaySound(AudioChannelType channelType, string assetPath, float time, float volume = 1f)
        {
            if (AudioManager.Instance == null || !AudioManager.Instance.IsSoundOpen()) {
                return -1;
            }
            
            return PlayAudio(channelType, assetPath, time, volume);
        }
        
        public static void PlayDialogueAudio(int id, float volume = 1f, Transform attachNode = null)
        {
            Action play = () =>
            {
                if (AudioManager.Instance == null || !AudioManager.Instance.IsSoundOpen()) {
                    return;
                }
                var cfg = CAudioList.I(id);
                if (cfg != null) {
                    D.I?.InfoFormat("[GameAudio] PlayDialogueAudio id:{0}, Asset:{1}", id, cfg.Asset);
                }
                // Passes useClipLength as true, unlike every other sound played here.
                PlayAudio(id, volume, attachNode, true);
            };

            // If a line is still playing, fade the channel out over DIALOGUE_LERP_TIME and start
            // the new line after the same delay; the closure rechecks the manager and the sound
            // setting at that later moment.
            if (AudioManager.Instance.CheckAnyIsPlaying(AudioChannelType.DIALOGUE)) {
                AudioManager.Instance.StopAudioChannel(AudioChannelType.DIALOGUE, DIALOGUE_LERP_TIME);
                CoroutineMgr.DelayCall(DIALOGUE_LERP_TIME, play);
            }
            else {
                play.Invoke();
            }

        }
        
        public static void StopDialogueAudio()
        {
            AudioManager.Instance.StopAudioChannel(AudioChannelType.DIALOGUE, 0f);
        }

        public static void PauseAudio(int audioID, bool pause)
        {
            if (AudioManager.Instance == null) {
                return;
            }

            if (pause) {
                AudioManager.Instance.Pause(audioID);
            } else {
                AudioManager.Instance.UnPause(audioID);
            }
        }

        public static void StopAudio(int audioId)
        {
            if (AudioManager.Instance != null) {
                AudioManager.Instance.Stop(audioId);
            }
        }

        public static void StopAllAudio()
        {
            if (AudioManager.Instance != null) {
                AudioManager.Instance.StopAll();
            }

            // Background state is reset too, so a later PlayBgm of the previous track is not taken
            // as a replay and skipped.
            sAudioCfgID = 0;
            sBgmID = 0;
        }

        private static void OnButtonClick(int audioCfgID)
        {
            PlaySound(audioCfgID);
        }
        
        /// <summary>
        /// Plays the shown window's UIConfig.AudioID only if it is positive; windows without a
        /// UIConfig, or with ID 0, stay silent.
        /// </summary>
        private static void OnEventOnUIShown(Type uiType)
        {
            if (AudioManager.Instance == null || !AudioManager.Instance.IsSoundOpen()) {
                return;
            }

            var wnd = WndMgr.Get(uiType);

            if (wnd != null) {
                var cfg = wnd.GetComponent<UIConfig>();
                if (cfg != null && cfg.AudioID > 0) {
                    PlaySound(cfg.AudioID);
                }
            }
        }

        #endregion

        /// <summary>
        /// Maps a CAudioList row onto Play: Scene becomes the channel, Typ the play mode, Mode == 1
        /// the boolean flag, and the volume is scaled by VolScale, e.g. volume 0.5 with VolScale
        /// 0.8 plays at 0.4.
        /// </summary>
        private static int PlayAudio(int id, float volume = 1, Transform attachNode = null, bool useClipLength = false)
        {
            var cfg = CAudioList.I(id);
            D.I?.Assert(cfg != null, $"[GameAudio] Audio config {id} not found.");
            
            return AudioManager.Instance.Play(
                (AudioChannelType)cfg.Scene,
                cfg.Asset.ToDisplayKeyAssetPath(),
                cfg.Time,
                volume * cfg.VolScale,
                1f,
                cfg.Priority,
                (AudioPlayMode)cfg.Typ,
                cfg.Mode == 1,
                attachNode,
                useClipLength);
        }
        
        /// <summary>
        /// Returns 0 rather than -1 when no manager exists; plays with priority 0, Normal mode and
        /// no attach node.
        /// </summary>
        private static int PlayAudio(AudioChannelType channelType, string assetPath, float time, float volume = 1)
        {
            if (AudioManager.Instance != null) {
                return AudioManager.Instance.Play(
                    channelType,
                    assetPath,
                    time,
                    volume,
                    1f,
                    0,
                    AudioPlayMode.Normal,
                    false,
                    null,
                    false);
            }

            return 0;
        }
    }
}
