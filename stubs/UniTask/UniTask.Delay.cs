// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.UniTask waits (Delay, DelayFrame, NextFrame, Yield, WaitUntil…), run by the stand-in engine's frame loop.
using System;
using System.Diagnostics;
using System.Threading;
using Cysharp.Threading.Tasks.Internal;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public readonly partial struct UniTask
    {
        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false,
            PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default,
            bool cancelImmediately = false)
        {
            return Delay(TimeSpan.FromMilliseconds(millisecondsDelay), ignoreTimeScale, delayTiming, cancellationToken, cancelImmediately);
        }

        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false,
            PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default,
            bool cancelImmediately = false)
        {
            var delayType = ignoreTimeScale ? DelayType.UnscaledDeltaTime : DelayType.DeltaTime;
            return Delay(delayTimeSpan, delayType, delayTiming, cancellationToken, cancelImmediately);
        }

        public static UniTask Delay(int millisecondsDelay, DelayType delayType,
            PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default,
            bool cancelImmediately = false)
        {
            return Delay(TimeSpan.FromMilliseconds(millisecondsDelay), delayType, delayTiming, cancellationToken, cancelImmediately);
        }

        public static UniTask Delay(TimeSpan delayTimeSpan, DelayType delayType,
            PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default,
            bool cancelImmediately = false)
        {
            if (delayTimeSpan < TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(nameof(delayTimeSpan), "Delay does not allow minus delayTimeSpan.");
            return Wait(delayTiming, cancellationToken, cancelImmediately, ElapsedCheck(delayTimeSpan.TotalSeconds, delayType));
        }

        public static UniTask WaitForSeconds(float duration, bool ignoreTimeScale = false,
            PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default,
            bool cancelImmediately = false)
        {
            return Delay(TimeSpan.FromSeconds(duration), ignoreTimeScale, delayTiming, cancellationToken, cancelImmediately);
        }

        public static UniTask DelayFrame(int delayFrameCount, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default, bool cancelImmediately = false)
        {
            if (delayFrameCount < 0)
                throw new ArgumentOutOfRangeException(nameof(delayFrameCount), "Delay does not allow minus delayFrameCount.");
            int startFrame = Time.frameCount;
            return Wait(delayTiming, cancellationToken, cancelImmediately, () => Time.frameCount - startFrame >= delayFrameCount);
        }

        public static UniTask NextFrame(CancellationToken cancellationToken = default, bool cancelImmediately = false)
        {
            return NextFrame(PlayerLoopTiming.Update, cancellationToken, cancelImmediately);
        }

        public static UniTask NextFrame(PlayerLoopTiming timing, CancellationToken cancellationToken = default,
            bool cancelImmediately = false)
        {
            int startFrame = Time.frameCount;
            return Wait(timing, cancellationToken, cancelImmediately, () => Time.frameCount != startFrame);
        }

        /// <summary>
        /// This stub returns a UniTask, unlike UniTask's parameterless Yield, which returns a
        /// YieldAwaitable.
        /// </summary>
        public static UniTask Yield()
        {
            return Yield(PlayerLoopTiming.Update, CancellationToken.None);
        }

        public static UniTask Yield(CancellationToken cancellationToken, bool cancelImmediately = false)
        {
            return Yield(PlayerLoopTiming.Update, cancellationToken, cancelImmediately);
        }

        public static UniTask Yield(PlayerLoopTiming timing, CancellationToken cancellationToken = default,
            bool cancelImmediately = false)
        {
            return Wait(timing, cancellationToken, cancelImmediately, () => true);
        }

        public static UniTask WaitForFixedUpdate(CancellationToken cancellationToken = default, bool cancelImmediately = false)
        {
            return Yield(PlayerLoopTiming.LastFixedUpdate, cancellationToken, cancelImmediately);
        }

        public static UniTask WaitForEndOfFrame(MonoBehaviour coroutineRunner, CancellationToken cancellationToken = default,
            bool cancelImmediately = false)
        {
            // The runner is ignored in this stub and the wait ends at the last post-late-update
            // phase, unlike UniTask, which starts a coroutine on the runner that yields
            // WaitForEndOfFrame.
            return Yield(PlayerLoopTiming.LastPostLateUpdate, cancellationToken, cancelImmediately);
        }

        public static UniTask WaitUntil(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default, bool cancelImmediately = false)
        {
            return Wait(timing, cancellationToken, cancelImmediately, predicate);
        }

        public static UniTask WaitWhile(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default, bool cancelImmediately = false)
        {
            return Wait(timing, cancellationToken, cancelImmediately, () => !predicate());
        }

        // A check that holds once the time has passed, counted as the delay type counts it.
        internal static Func<bool> ElapsedCheck(double seconds, DelayType delayType)
        {
            if (delayType == DelayType.Realtime)
            {
                var stopwatch = Stopwatch.StartNew();
                return () => stopwatch.Elapsed.TotalSeconds >= seconds;
            }
            int startFrame = Time.frameCount;
            double elapsed = 0;
            return () =>
            {
                // The frame that started the wait is not counted.
                if (Time.frameCount == startFrame) return seconds <= 0;
                elapsed += delayType == DelayType.DeltaTime ? Time.deltaTime : Time.unscaledDeltaTime;
                return elapsed >= seconds;
            };
        }

        // Completes at the given timing of the first frame in which isDone holds; cancels once the token is.
        internal static UniTask Wait(PlayerLoopTiming timing, CancellationToken cancellationToken, bool cancelImmediately,
            Func<bool> isDone)
        {
            if (cancellationToken.IsCancellationRequested) return FromCanceled(cancellationToken);
            var promise = new UniTaskPromise<object>();
            CancellationTokenRegistration registration = default;
            if (cancelImmediately && cancellationToken.CanBeCanceled)
                registration = cancellationToken.Register(() => promise.TrySetCanceled(cancellationToken));
            PlayerLoopRunner.Add(timing, () =>
            {
                if (promise.Status != UniTaskStatus.Pending)
                {
                    registration.Dispose();
                    return false;
                }
                if (cancellationToken.IsCancellationRequested)
                {
                    registration.Dispose();
                    promise.TrySetCanceled(cancellationToken);
                    return false;
                }
                bool done;
                try
                {
                    done = isDone();
                }
                catch (Exception ex)
                {
                    registration.Dispose();
                    promise.TrySetException(ex);
                    return false;
                }
                if (!done) return true;
                registration.Dispose();
                promise.TrySetResult(null);
                return false;
            });
            return new UniTask(promise);
        }
    }
}
