/*
 * Clock callbacks receive a clock id with its last and next fire times; owners also supply a timer
 * manager.
 */
namespace GameCommon.Clock
{
    public interface IClockHelperOwner
    {
        Timer.ITimerManager GetTimer();
        void OnClockTrigger(int clockID, long lastFireTime, long nextFireTime);
    }

    public interface IClockTrigger
    {
        void OnClockTrigger(int clockID, long lastFireTime, long nextFireTime);
    }
}
