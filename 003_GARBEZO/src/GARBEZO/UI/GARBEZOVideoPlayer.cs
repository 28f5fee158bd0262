/*
 * Plays a video from a URL into the RawImage on this object and sends its audio to an AudioSource.
 * Start finds or adds the VideoPlayer and AudioSource, so Play must come after Start. Play resets
 * state and prepares the clip, and Prepared starts it. The first Update that sees the clip playing
 * binds the texture, computes the duration and fires the start listener. Update then counts
 * mCurTime and stops at the end, firing the finish listener, while Pause, Resume and Stop forward
 * to the player and fire their listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace GARBEZO.UI
{
    [RequireComponent(typeof(RawImage))]
    public class GARBEZOVideoPlayer : MonoBehaviour
    {
        private float mAudioValue = 0;
        /// <summary>
        /// Tracked apart from the player: Update advances it by Time.deltaTime while playing, and
        /// it is resynced from the player only on seek.
        /// </summary>
        private float mCurTime = 0;
        private float mDuration = 0;
        private VideoPlayer mVideoPlayer = null;
        private AudioSource mAudioSource = null;
        private RawImage mRawImage = null;
        /// <summary>
        /// mIsNeedInited is set by Play and cleared on the first Update after playback starts.
        /// mIsInited is true from then until OnFinishPlay.
        /// </summary>
        private bool mIsNeedInited = false;
        private bool mIsInited = false;
        private System.Action OnStart = null;
        private System.Action OnPause = null;
        private System.Action OnResume = null;
        private System.Action OnFinish = null;

        public void Play(string url)
        {
            mCurTime = 0;
            mDuration = 0;
            mIsNeedInited = true;
            mIsInited = false;
            mVideoPlayer.source = VideoSource.Url;
            mVideoPlayer.url = url;
            mVideoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
            // Audio track 0 goes to mAudioSource, which is the volume that SetAudioValue and
            // GetAudioValue control.
            mVideoPlayer.SetTargetAudioSource(0, mAudioSource);
            mVideoPlayer.prepareCompleted += Prepared;
            mVideoPlayer.Prepare();
        }

        public bool Paused()
        {
            return mVideoPlayer.isPaused;
        }

        public void Pause()
        {
            if (mVideoPlayer.isPlaying)
            {
                mVideoPlayer.Pause();
                OnPausePlay();
            }
        }

        public void Resume()
        {
            if (mVideoPlayer.isPaused)
            {
                mVideoPlayer.Play();
                OnResumePlay();
            }
        }

        public void Stop()
        {
            // Only a playing video is stopped and reports finish.
            if (mVideoPlayer.isPlaying)
            {
                mVideoPlayer.Stop();
                OnFinishPlay();
            }
        }

        public void SetAudioValue(float value)
        {
            mAudioSource.volume = value;
        }

        public float GetAudioValue()
        {
            return mAudioSource.volume;
        }

        public void SetVideoTime(float value)
        {
            // Seeks before preparation finishes are ignored.
            if (mVideoPlayer.isPrepared)
            {
                mVideoPlayer.time = value;
                mCurTime = (float)mVideoPlayer.time;
            }
        }

        public void SetVideoTimeOffset(float offset)
        {
            if (mVideoPlayer.isPrepared)
            {
                // The offset is added to the player's time and clamped only at 0; a time of 3 with
                // an offset of -5 seeks to 0.
                float newValue = offset + (float)mVideoPlayer.time;
                if (newValue < 0)
                {
                    newValue = 0;
                }
                mVideoPlayer.time = newValue;
                mCurTime = (float)mVideoPlayer.time;
            }
        }

        public float GetVideoTime()
        {
            return mCurTime;
        }

        public float GetVideoDuration()
        {
            return mDuration;
        }

        public void SetOnStartListener(System.Action action)
        {
            OnStart = action;
        }

        public void SetOnPauseListener(System.Action action)
        {
            OnPause = action;
        }

        public void SetOnFinishListener(System.Action action)
        {
            OnFinish = action;
        }

        private void Prepared(VideoPlayer player)
        {
            D.I?.Info("Prepared....");
            player.Play();
        }

        private void Update()
        {
            if (mVideoPlayer.isPlaying && mIsNeedInited)
            {
                mIsNeedInited = !mIsNeedInited;
                mRawImage.texture = mVideoPlayer.texture;
                // Duration is frames divided by rate, so 300 frames at 30 fps give 10 seconds.
                mDuration = (float)mVideoPlayer.frameCount / mVideoPlayer.frameRate;
                mIsInited = true;
                OnStartPlay();
            }

            if (mIsInited)
            {
                // The clip ends within 0.1 s of the duration or past it, so a 10 s clip stops once
                // time reaches 9.9. The frame is set to frameCount before stopping.
                if (Mathf.Abs((float)(mVideoPlayer.time - mDuration)) <= 0.1f
                    || mVideoPlayer.time > mDuration)
                {
                    mVideoPlayer.frame = (long)(mVideoPlayer.frameCount);
                    mVideoPlayer.Stop();
                    OnFinishPlay();
                }
                else
                {
                    if (mVideoPlayer.isPlaying)
                    {
                        // Counting only while playing keeps paused time out of mCurTime.
                        mCurTime += Time.deltaTime;
                    }
                }
            }
        }

        private void Awake()
        {
            mRawImage = GetComponent<RawImage>();
        }

        private void Start()
        {
            mVideoPlayer = GetComponent<VideoPlayer>();
            if (null == mVideoPlayer)
            {
                mVideoPlayer = gameObject.AddComponent<VideoPlayer>();
            }
            mAudioSource = GetComponent<AudioSource>();
            if (null == mAudioSource)
            {
                mAudioSource = gameObject.AddComponent<AudioSource>();
            }
            // Both components have playOnAwake switched off so nothing starts before Play.
            mVideoPlayer.playOnAwake = false;
            mAudioSource.playOnAwake = false;
            mAudioSource.Pause();
        }

        private void OnStartPlay()
        {
            D.I?.Info("OnStartPlay....");
            OnStart?.Invoke();
        }

        private void OnPausePlay()
        {
            D.I?.Info("OnPausePlay....");
            OnPause?.Invoke();
        }

        private void OnResumePlay()
        {
            D.I?.Info("OnResumePlay....");
            OnResume?.Invoke();
        }

        private void OnFinishPlay()
        {
            // Clearing mIsInited stops the end check and time counting in Update.
            mIsInited = false;
            D.I?.Info("OnFinishPlay....");
            OnFinish?.Invoke();
        }
    }
}
