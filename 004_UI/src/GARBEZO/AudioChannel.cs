/*
 * Keeps a fixed pool of AudioObject sources for one channel and lends them out for playback;
 * sources are only created in Init. A source leaves the idle queue for the playing list when
 * TryGetAudioObject picks it, and returns through ReleaseAudioObject, either at once from Stop or
 * one Update later via the pending-stop list. Update must run every frame: it advances a StopAll
 * fade, releases sources queued earlier, and queues non-looping sources whose end time has passed.
 * Playing volume is rebuilt from each source's SrcVolume times the sound or music factor and a
 * channel-wide multiplier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace GARBEZO
{
    public class AudioChannel
    {
        #region var
        
        /// <summary>
        /// Number of pooled sources created in Init, and how many IDs this channel takes after its
        /// offset.
        /// </summary>
        private int _capacity = 1;
        /// <summary>
        /// Factor for sounds played in any mode except Unique; set by OnValidate with isSound true.
        /// </summary>
        private float _soundVolumeScaleFactor = 1;
        /// <summary>
        /// Factor for Unique-mode sounds, which the settings code treats as music.
        /// </summary>
        private float _bgVolumeScaleFactor = 1;
        private float _speedScaleFactor = 1;
        private bool _enable = true;
        private AudioChannelType _channel;
        /// <summary>
        /// Sources lent out by TryGetAudioObject; a finished source stays here while also waiting
        /// in the pending list until Update releases it.
        /// </summary>
        private List<AudioObject> _playingAudioObjects;
        /// <summary>
        /// Sources released at the start of the next Update, filled by the end-time scan and by
        /// StopAll.
        /// </summary>
        private List<AudioObject> _pendingStopAudioObjects;
        /// <summary>
        /// Every pooled source by ID whatever its state; Stop(int) uses it to tell whether an ID
        /// belongs to this channel.
        /// </summary>
        private Dictionary<int, AudioObject> _audioObjectsDic;
        /// <summary>
        /// Free sources; TryGetAudioObject takes from the front, ReleaseAudioObject adds to the
        /// back.
        /// </summary>
        private Queue<AudioObject> _idleAudioObjectsQueue;
        private Transform _tran;
        /// <summary>
        /// Seconds left in a StopAll fade; zero or less means no fade is running.
        /// </summary>
        private float _lerpTime = -1;
        /// <summary>
        /// Channel-wide multiplier set by ModifyOtherAudioChannelVolume, used by new plays and
        /// during fades.
        /// </summary>
        private float _audioChannelVolumeTime = 1;
        public int PlayingAudiosCount => _playingAudioObjects?.Count ?? 0;
        #endregion
        public AudioChannel(AudioChannelType channelType, int capacity, Transform tran)
        {
            _channel = channelType;
            _capacity = capacity;
            _tran = tran;
            Init();
        }
        
        #region Init
        private void Init()
        {
            _audioObjectsDic = new Dictionary<int, AudioObject>();
            _idleAudioObjectsQueue = new Queue<AudioObject>();
            _playingAudioObjects = new List<AudioObject>();
            _pendingStopAudioObjects = new List<AudioObject>();

            // IDs are offset by 110 per channel value so ranges of different channels do not
            // overlap while capacity stays at 110 or less, letting the manager find a source by ID
            // alone. For channel value 2 and capacity 5 the loop runs 220..224 and the IDs are
            // 221..225.
            var offset=110;
            offset *= (int)_channel;
            for (int id = offset; id < offset+_capacity; id++)
            {
                // Adding 1 means channel value 0 starts at ID 1, so no source gets ID 0.
                var realId=id+1;
                var audioObj = new AudioObject(_channel, realId);
                // New sources sit under the channel transform until PlayNormal re-parents them.
                audioObj.gameObject.transform.SetParent(_tran);
                _audioObjectsDic[realId] = audioObj;
                _idleAudioObjectsQueue.Enqueue(audioObj);
            }
        }
        #endregion
        
        #region Play
        /// <summary>
        /// Returns the source ID, or -1 when the channel is disabled, the path is empty, or no
        /// source can be obtained; a null parent means the channel transform.
        /// </summary>
        public int Play(string assetPath, float time, float volume, float speed, int priority = 0, AudioPlayMode playMode = AudioPlayMode.Normal, bool is3DAudio = false, Transform parent = null, bool useClipLength = false)
        {
            if (!_enable || string.IsNullOrEmpty(assetPath))
            {
                return -1;
            }
            parent = parent == null ? _tran : parent;
            int id;
            switch (playMode)
            {
                case AudioPlayMode.Normal:
                    id = PlayNormal(assetPath, time, volume, speed, priority, is3DAudio, parent,playMode, useClipLength);
                    break;
                case AudioPlayMode.Unique:
                    id = PlayUnique(assetPath, time, volume, speed, priority, is3DAudio, parent);
                    break;
                case AudioPlayMode.Preemptive:
                    id = PlayPreemptive(assetPath, time, volume, speed, priority, is3DAudio, parent);
                    break;
                default:
                    id = -1;
                    break;
            }
            return id;
        }
        private int PlayNormal(string assetPath, float time, float volume, float speed, int priority, bool is3DAudio, Transform parent, AudioPlayMode audioPlayMode, bool useClipLength=false)
        {
            // Fails when no source is idle and no playing source has a lower priority than the
            // request.
            if (!TryGetAudioObject(priority, out var audioObj))
            {
                return -1;
            }
            //0属于音效，默认1,属于背景音乐
            var playVolume = volume * (audioPlayMode == AudioPlayMode.Unique ? _bgVolumeScaleFactor : _soundVolumeScaleFactor) * _audioChannelVolumeTime;
            // volume is kept as SrcVolume so later rescaling starts from the request, while
            // playVolume is the scaled level: volume 0.8, sound factor 1 and channel multiplier
            // 0.5 give 0.4. With useClipLength the time passed is 0, which AudioObject turns into
            // the clip length.
            audioObj.Play(assetPath, useClipLength?0:time, volume, playVolume, speed * _speedScaleFactor, priority, is3DAudio, audioPlayMode);
            // Unity's null check also catches a GameObject already destroyed.
            if (audioObj.transform)
            {
                // Every source, 3D or not, is placed at the requested parent's origin, so a 3D
                // sound plays from the parent's position.
                audioObj.transform.SetParent(parent);
                audioObj.transform.localPosition = Vector3.zero;
            }
            return audioObj.ID;
        }
        /// <summary>
        /// When the path is already in the playing list, that source's ID is returned and it keeps
        /// running; otherwise it plays in Unique mode, which selects the music factor.
        /// </summary>
        private int PlayUnique(string assetPath, float time, float volume, float speed, int priority, bool is3DAudio, Transform parent)
        {
            var audioObj = FindPlayingAudioObject(assetPath);
            if (audioObj != null)
            {
                return audioObj.ID;
            }
            return PlayNormal(assetPath, time, volume, speed, priority, is3DAudio, parent, AudioPlayMode.Unique);
        }
        /// <summary>
        /// Like PlayUnique, but a source already playing the path is rewound with Restart.
        /// </summary>
        private int PlayPreemptive(string assetPath, float time, float volume, float speed, int priority, bool is3DAudio, Transform parent)
        {
            var audioObj = FindPlayingAudioObject(assetPath);
            if (audioObj != null)
            {
                audioObj.Restart();
                return audioObj.ID;
            }
            return PlayNormal(assetPath, time, volume, speed, priority, is3DAudio, parent, AudioPlayMode.Preemptive);
        }
        /// <summary>
        /// Acts only on a source already playing the path and restarts it once its Progress reaches
        /// the threshold, so with 0.5 a 2 s clip is rewound only after 1 s. The ID is returned
        /// either way; -1 means the path is not playing here.
        /// </summary>
        public int PlayPreemptive(string assetPath, float time, float progress = 0.5f)
        {
            if (!_enable || string.IsNullOrEmpty(assetPath))
            {
                return -1;
            }
            var audioObj = FindPlayingAudioObject(assetPath);
            if (audioObj != null)
            {
                if (audioObj.Progress >= progress)
                {
                    audioObj.Restart();
                }
                return audioObj.ID;
            }
            return -1;
        }
        /// <summary>
        /// Asks every pooled AudioSource, so a paused source or one still loading its clip counts
        /// as not playing.
        /// </summary>
        public bool CheckAnyIsPlaying()
        {
            return _audioObjectsDic.Values.Any(obj=>obj.IsPlaying);
        }
        #endregion
        
        #region Update
        public void Update(float deltaTime)
        {
            // The fade runs first so that a fade ending this frame puts its sources in the pending
            // list released just below.
            StopAllLerpTime(deltaTime);
            
            if (_pendingStopAudioObjects == null) return;
            // Sources queued by StopAll keep sounding until this loop releases them.
            foreach(var audioObj in _pendingStopAudioObjects)
            {
                ReleaseAudioObject(audioObj);
            }
            _pendingStopAudioObjects.Clear();
            foreach (var audioObj in _playingAudioObjects)
            {
                // Only loaded, non-looping sources whose real-time end has passed are queued; they
                // stay in the playing list until the next Update, which is why TryGetAudioObject
                // drops a taken-over source from the pending list.
                if (audioObj.IsReady && !audioObj.LoopTime && Time.realtimeSinceStartup > audioObj.EndTime)
                {
                    this._pendingStopAudioObjects.Add(audioObj);                }
            }
        }
        #endregion
        
        #region Destroy
        /// <summary>
        /// Destroys every pooled GameObject and empties all collections, leaving the channel with
        /// no sources.
        /// </summary>
        public void OnDestroy()
        {
            foreach (var obj in _audioObjectsDic.Values)
            {
                obj.Destroy();
            }
            _audioObjectsDic.Clear();
            _idleAudioObjectsQueue.Clear();
            _playingAudioObjects.Clear();
            _pendingStopAudioObjects.Clear();
        }
        #endregion
        
        #region Volume
        /// <summary>
        /// Stores the factor for sound (isSound) or music, then applies it to playing sources of
        /// the matching mode, Normal for sound and Unique for music, as SrcVolume times the factor:
        /// SrcVolume 0.8 with factor 0 mutes, with factor 1 gives 0.8.
        /// </summary>
        public void OnValidate(bool isSound, float scaleFactor)
        {
            if (_playingAudioObjects == null) return;
            
            AudioPlayMode mode;
            if (isSound)
            {
                mode = AudioPlayMode.Normal;
                _soundVolumeScaleFactor = scaleFactor;
            }
            else
            {
                mode = AudioPlayMode.Unique;
                _bgVolumeScaleFactor = scaleFactor;
            }
            foreach(var audioObj in _playingAudioObjects)
            {
                if (audioObj != null && audioObj.AudioPlayMode == mode)
                {
                    //0属于音效，默认1,属于背景音乐
                    float volume = audioObj.SrcVolume * scaleFactor;
                    audioObj.Volume = volume;
                }
            }
        }
        
        #endregion
        
        #region Any
        
        /// <summary>
        /// 查找正在播放的资源
        /// </summary>
        private AudioObject FindPlayingAudioObject(string assetPath)
        {
            return _playingAudioObjects.Find(obj => obj.AudioAssetPath == assetPath);
        }
        
        /// <summary>
        /// 试图获取一个可用的音源
        /// </summary>
        private bool TryGetAudioObject(int priority, out AudioObject obj)
        {
            // An idle source is preferred and moves into the playing list.
            if (_idleAudioObjectsQueue.TryDequeue(out obj))
            {
                _playingAudioObjects.Add(obj);
                return true;
            }
			
            // With none idle, the first playing source in list order with strictly lower priority
            // is taken over; equal priority never preempts, so two priority-0 requests cannot take
            // from each other. It stays in the playing list and AudioObject.Play stops its old
            // clip.
            foreach(var other in _playingAudioObjects)
            {
                if (priority > other.Priority)
                {
                    // Without this the next Update would release the source now playing the new
                    // sound.
                    _pendingStopAudioObjects.Remove(other);
                    obj = other;
                    return true;
                }
            }
            obj = null;
            return false;
        }
        /// <summary>
        /// Sets the multiplier for later plays and rescales playing sources from SrcVolume with
        /// their mode's factor: SrcVolume 0.8, multiplier 0.5 and factor 1 give 0.4; calling again
        /// with 1 restores 0.8.
        /// </summary>
        public void ModifyOtherAudioChannelVolume(float volumeTimes)
        {
            _audioChannelVolumeTime = volumeTimes;
            foreach(var audioObj in _playingAudioObjects)
            {
                if (audioObj.AudioPlayMode == AudioPlayMode.Unique)
                {
                    audioObj.Volume = audioObj.SrcVolume * volumeTimes* _bgVolumeScaleFactor;
                }
                else
                {
                    audioObj.Volume = audioObj.SrcVolume*volumeTimes* _soundVolumeScaleFactor;
                }
            }
        }
        #endregion
        
        #region Pause
        /// <summary>
        /// Searches only the playing list, so sources already moved out by StopAll are not found.
        /// </summary>
        public bool Pause(int id)
        {
            var audioObjList = _playingAudioObjects;
            if (audioObjList == null || audioObjList.Count <= 0)
            {
                return false;
            }
            foreach(var audioObj in audioObjList)
            {
                if (audioObj.ID == id)
                {
                    audioObj.Pause();
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Pauses only the first playing source with this path.
        /// </summary>
        public bool Pause(string assetPath)
        {
            var audioObj = FindPlayingAudioObject(assetPath);
            if (audioObj != null)
            {
                audioObj.Pause();
                return true;
            }
           
            return false;
        }
        #endregion
        
        #region UnPause
        public bool UnPause(int id)
        {
            var audioObjList = _playingAudioObjects;
            if (audioObjList == null || audioObjList.Count <= 0)
            {
                return false;
            }
            foreach(var audioObj in audioObjList)
            {
                if (audioObj.ID == id)
                {
                    audioObj.UnPause();
                    return true;
                }
            }
            return false;
        }
        
        public bool UnPause(string assetPath)
        {
            var audioObj = FindPlayingAudioObject(assetPath);
            if (audioObj != null)
            {
                audioObj.UnPause();
                return true;
            }
           
            return false;
        }
        #endregion
        
        #region Stop
        /// <summary>
        /// Returns true for any ID this channel owns, even when nothing was stopped, which ends
        /// AudioManager's search. The source is released only while its AudioSource reports
        /// playing.
        /// </summary>
        public bool Stop(int id)
        {
            if (!_audioObjectsDic.TryGetValue(id, out var audioObj))
            {
                return false;
            }
            if (audioObj.IsPlaying)
            {
                // Removing it from the pending list first keeps Update from enqueueing the same
                // source into the idle queue a second time.
                _pendingStopAudioObjects.Remove(audioObj);
                ReleaseAudioObject(audioObj);
            }

            return true;
        }
        
        /// <summary>
        /// Like Stop(int), this stops the source and returns it to the idle queue right away.
        /// </summary>
        public bool Stop(string assetPath)
        {
            var audioObj = FindPlayingAudioObject(assetPath);
            if (audioObj != null)
            {
                // Same guard against a second release by Update.
                _pendingStopAudioObjects.Remove(audioObj);
                ReleaseAudioObject(audioObj);
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// A positive lerpTime only starts the fade and Update finishes the stop; otherwise all
        /// playing sources move to the pending list for the next Update, and the playing list is
        /// emptied at once, so Pause, Stop(string) and takeover no longer see them.
        /// </summary>
        public void StopAll(float lerpTime = -1)
        {
            if (lerpTime>0)
            {
                _lerpTime = lerpTime;
                return;
            }
            _pendingStopAudioObjects.AddRange(_playingAudioObjects);
            _playingAudioObjects.Clear();
        }


        private void StopAllLerpTime(float deltaTime)
        {
            if (_lerpTime <= 0)
            {
                return;
            }
            
            // At zero or below the sources are stopped immediately.
            var time = _lerpTime -= deltaTime;
            if (time <= 0)
            {
                StopAll();
                return;
            }
            // Mathf.Lerp clamps its factor to 0..1, so volume stays at full scaled level until
            // under one second remains, then falls linearly to zero. With lerpTime 3 it stays full
            // for 2 s; with 0.5 s left, SrcVolume 0.8 and factors 1 give 0.4.
            foreach (var objD in _playingAudioObjects)
            {
                var scale = objD.AudioPlayMode == AudioPlayMode.Unique ? _bgVolumeScaleFactor : _soundVolumeScaleFactor;
                objD.Volume = objD.SrcVolume*Mathf.Lerp(0, scale,time)*_audioChannelVolumeTime;
            }
        }
        
        /// <summary>
        /// 回收一个音源
        /// </summary>
        private void ReleaseAudioObject(AudioObject obj)
        {
            if (obj == null) return;
            // Stops playback and releases the clip's asset handle before the source is reused.
            obj.Stop();
            // Only 3D sources go back under the channel transform; others keep the parent
            // PlayNormal gave them.
            if (obj.Is3DAudio && obj.transform)
            {
                obj.transform.SetParent(_tran);
            }
            // A no-op for sources StopAll already took out of the list.
            _playingAudioObjects.Remove(obj);
            _idleAudioObjectsQueue.Enqueue(obj);
        }
        #endregion
    }
}
