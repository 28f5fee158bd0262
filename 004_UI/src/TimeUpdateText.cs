/*
 * Countdown text. StartTiming stores an end time and registers FrameUpdate or SecUpdate with
 * FrameUpdateRegistry. On each tick, Timing writes the remaining time to the ITFWText on this
 * object, and UpdateBindOtherUI reports it to an optional listener. Once the remaining time is
 * zero or less, Timing shows the end text and End unregisters, clears the callbacks and fires
 * onTimingEnd once. The text reference is held only while the object is enabled or visible, so
 * ticks in between update no text but can still end the timer.
 */
using System;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;

/// <summary>
/// 计时文本
/// 指定实现了ITFWText或者包含实现了ITFWText组件的对象上
/// 可以指定一个回调，当每次计时时会回调
/// 传入一个format用于格式化
/// 如果开启了useRegisterUpdate则会注册每帧update来进行计算，否则注册每秒update
/// </summary>
public class TimeUpdateText : MonoBehaviour, IChangeVisibilityListener
{
    private enum State
    {
        None,
        UpdatePerFrame,
        UpdatePerSecond,
    }
    public Action onTimingEnd;
    public Func<long, string> onUpdate;
    public Action<long> onUpdateOtherUI;

    /// <summary>
    /// 倒计时中
    /// </summary>
    /// <param name="endText">计时完后显示的内容</param>
    /// <param name="format">格式化样式</param>
    /// <param name="useFormatTime">是否使用富时间内容</param>
    /// <param name="useRegisterUpdate">是否使用每帧update</param>
    public void StartTiming(long endTime, string format = null, string endText = null, bool useFormatTime = true, bool useRegisterUpdate = false, float perInterval = 0f)
    {
        mEndTime = endTime;
        mFormat = format;
        mEndText = endText;
        mUseFormatTime = useFormatTime;
        mPerInterval = perInterval;
        mPassTime = 0f;
        // Must run before mState is overwritten, because UnRegisterUpdate picks the registry call
        // from the old state.
        UnRegisterUpdate();
        mState = useRegisterUpdate ? State.UpdatePerFrame : State.UpdatePerSecond;
        RegisterUpdate();
        // Renders at once without ending. An endTime already in the past shows the end text now,
        // while End and onTimingEnd wait for the first tick.
        Timing(false);
    }
    
    /// <summary>
    /// 停止倒计时
    /// </summary>
    public void StopTiming()
    {
        if(mText != null && mEndText != null)
        {
            mText.text = mEndText;
        }
        End(false);
    }
    
    private void RegisterUpdate()
    {
        if (mState == State.UpdatePerFrame)
        {
            FrameUpdateRegistry.RegisterUpdate(this, FrameUpdate);
        }
        else if(mState == State.UpdatePerSecond)
        {
            FrameUpdateRegistry.RegisterPerSecondUpdate(this, SecUpdate);
        }
    }

    private void UnRegisterUpdate()
    {
        if (mState == State.UpdatePerFrame)
        {
            FrameUpdateRegistry.UnregisterUpdate(this);    
        }
        else if(mState == State.UpdatePerSecond)
        {
            FrameUpdateRegistry.UnregisterPerSecondUpdate(this);
        }
        mState = State.None;
    }
    
    private void FrameUpdate(float time)
    {
        mPassTime += time;
        // With perInterval 0 this fires every frame. With 0.5 and frames of 0.2 s it fires on the
        // third frame (0.6), and the reset drops the 0.1 overshoot.
        if (mPassTime >= mPerInterval)
        {
            mPassTime = 0f;
            Timing();
        }

        UpdateBindOtherUI();
    }

    private void SecUpdate(float time)
    {
        Timing();
        UpdateBindOtherUI();
    }

    private void UpdateBindOtherUI()
    {
        // Clamped at zero so listeners never receive a negative value. This runs on every tick,
        // even when FrameUpdate skips Timing.
        var processTime = mEndTime - GameCommon.GameTime.Time;
        if (processTime < 0)
            processTime = 0;
        onUpdateOtherUI?.Invoke(processTime);
    }
    
    private long mEndTime;
    private string mEndText;
    private string mFormat;
    private bool mUseFormatTime;
    private ITFWText mText;
    private State mState = State.None;
    private float mPerInterval;
    private float mPassTime;
    
    private void Timing(bool handleEnd = true)
    {
        var process = mEndTime - GameCommon.GameTime.Time;
        if (process > 0)
        {
            if (mText != null)
            {
                string result;
                if (onUpdate == null)
                {
                    // Without a formatter or rich time, the remaining time is divided by 1000 and
                    // truncated, so 65400 gives "65".
                    result = mUseFormatTime
                        ? UIHelper.GetFormatTime(process, true, true, true)
                        : $"{(int)(process / 1000)}";
                }
                else
                {
                    result = onUpdate(process);
                }

                mText.text = string.IsNullOrEmpty(mFormat)
                    ? result
                    : GARBEZO.Localization.LocalizationMgr.Format(mFormat, result);
            }
        }
        else
        {
            if(mEndText != null && mText != null)
            {
                mText.text = mEndText;
            }
            if (handleEnd)
            {
                End(true);
            }
        }
    }
    
    private void End(bool fireEvent)
    {
        UnRegisterUpdate();
        // Callers must assign onUpdate and onUpdateOtherUI again before each new StartTiming,
        // because every End clears them.
        onUpdate = null;
        mEndText = null;
        mFormat = null;
        onUpdateOtherUI = null;
        // The callback is captured and the field cleared before invoking, so a handler that starts
        // a new countdown and sets onTimingEnd keeps its new callback.
        var callback = fireEvent ? onTimingEnd : null;
        onTimingEnd = null;
        callback?.Invoke();
    }

    private void OnEnable()
    {
        mText = GetComponent<ITFWText>();
        if (mState != State.None)
        {
            Timing();
        }
    }

    private void OnDisable()
    {
        mText = null;
    }

    private void OnDestroy()
    {
        End(false);
    }

    #region IChangeVisibilityListener
    void IChangeVisibilityListener.OnBecomeVisible()
    {
        mText = GetComponent<ITFWText>();
        if (mState != State.None)
        {
            Timing();
        }
    }

    void IChangeVisibilityListener.OnBecomeInvisible()
    {
        mText = null;
    }
    #endregion
}
