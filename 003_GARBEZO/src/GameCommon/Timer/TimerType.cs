/*
 * Timer kinds: None at 0, then once, repeating and counted forms, first for time and then for
 * frames.
 */
namespace GameCommon.Timer
{
    public enum TimerType
    {
        None,
        OnceTimer,
        RepeatedTimer,
        RepeatedTimesTimer,
        OnceFrameTimer,
        RepeatedFrameTimer,
        RepeatedFrameTimesTimer
    }
}
