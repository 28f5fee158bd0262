// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.CancellationTokenSourceExtensions (CancelAfterSlim, timed by the stand-in engine's frame loop).
using System;
using System.Threading;
using Cysharp.Threading.Tasks.Internal;

namespace Cysharp.Threading.Tasks
{
    public static class CancellationTokenSourceExtensions
    {
        // Cancels the source once the time has passed; disposing the result stops the timer.
        public static IDisposable CancelAfterSlim(this CancellationTokenSource cts, TimeSpan delayTimeSpan,
            DelayType delayType = DelayType.DeltaTime, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update)
        {
            var timer = new CancelTimer();
            var elapsed = UniTask.ElapsedCheck(delayTimeSpan.TotalSeconds, delayType);
            PlayerLoopRunner.Add(delayTiming, () =>
            {
                if (timer.Stopped || cts.IsCancellationRequested) return false;
                if (!elapsed()) return true;
                try
                {
                    cts.Cancel();
                }
                catch (ObjectDisposedException)
                {
                }
                return false;
            });
            return timer;
        }

        sealed class CancelTimer : IDisposable
        {
            public volatile bool Stopped;

            public void Dispose()
            {
                Stopped = true;
            }
        }
    }
}
