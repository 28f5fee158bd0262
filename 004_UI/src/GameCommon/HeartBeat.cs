/*
 * Drives a repeating heartbeat on the shared game timer. StartHeartbeat sends one beat at once and
 * re-arms after each send, OnHeartbeatAck refills the retry budget, and once the budget runs out
 * the timeout callback fires instead of another send. Only one timer handle is held, and each arm
 * cancels the previous one.
 */
using System;

namespace GameCommon
{
    /// <summary>
    /// 心跳
    /// </summary>
    public class HeartBeat
    {
        private Action _sendHandler;
        private Action _timeoutHandler;

        public HeartBeat(long interval, int retryTimes, Action sendHandler, Action timeoutHandler)
        {
            this._interval = interval;
            this._retryTimes = retryTimes;
            this._sendHandler = sendHandler;
            this._timeoutHandler = timeoutHandler;

            this._retryRemainTimes = retryTimes;
            this.IsWork = false;
            this.NextHbTimeout = 0;
        }

        public bool IsWork { get; private set; }

        /// <summary>
        /// 下一个心跳的超时间
        /// </summary>
        public long NextHbTimeout { get; set; }

        public int RetryRemainTimes => _retryRemainTimes;

        public void StartHeartbeat()
        {
            this.IsWork = true;
            this._retryRemainTimes = this._retryTimes;
            this.StartTimer();
        }

        public void StopHeartbeat()
        {
            this.CancelTimer();
            this.IsWork = false;
        }

        public void OnHeartbeatAck()
        {
            this._retryRemainTimes = this._retryTimes;
        }

        public void Destroy()
        {
            this.StopHeartbeat();
            this._sendHandler = null;
            this._timeoutHandler = null;
        }

        private void StartTimer()
        {
            this.CancelTimer();
            // Sends the first beat synchronously instead of waiting one interval.
            this.OnTimer(0);
        }

        private void CancelTimer()
        {
            if (this._timer != 0)
            {
                Logic.G.Timer.DelTimer(this._timer);
                this._timer = 0;
            }
        }

        private void StartTimerImp()
        {
            this.CancelTimer();
            // A positive NextHbTimeout replaces the interval for this one arm and is then cleared.
            long timerTime = this.NextHbTimeout > 0 ? this.NextHbTimeout : this._interval;
            this.NextHbTimeout = 0;
            this._timer = Logic.G.Timer.AddTimer(timerTime, this.OnTimer);
        }

        private void OnTimer(float deltaTime)
        {
            if (!this.IsWork)
            {
                return;
            }

            this.CancelTimer();

            // With retryTimes 3 and no acks, four beats go out while the budget counts 3, 2, 1, 0;
            // the next tick fires the timeout without re-arming. A retryTimes of 0 never times
            // out.
            if (this._retryRemainTimes < 0 && this._retryTimes > 0)
            {
                this._timeoutHandler?.Invoke();
            }
            else
            {
                this._sendHandler?.Invoke();
                this.StartTimerImp();
            }

            this._retryRemainTimes -= 1;
        }

        private readonly long _interval;
        private readonly int _retryTimes;

        //剩余的重试次数，负数表示要超时了
        private int _retryRemainTimes;

        /// <summary>
        /// 0 means no timer is armed.
        /// </summary>
        private long _timer;
    }
}
