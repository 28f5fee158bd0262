// Stand-in for the UniTask plug-in's Cysharp.Threading.Tasks.UniTask thread switches (SwitchToMainThread, SwitchToThreadPool).
using System.Threading;

namespace Cysharp.Threading.Tasks
{
    public readonly partial struct UniTask
    {
        public static SwitchToMainThreadAwaitable SwitchToMainThread(CancellationToken cancellationToken = default)
        {
            return new SwitchToMainThreadAwaitable(PlayerLoopTiming.Update, cancellationToken);
        }

        public static SwitchToMainThreadAwaitable SwitchToMainThread(PlayerLoopTiming timing,
            CancellationToken cancellationToken = default)
        {
            return new SwitchToMainThreadAwaitable(timing, cancellationToken);
        }

        public static SwitchToThreadPoolAwaitable SwitchToThreadPool()
        {
            return new SwitchToThreadPoolAwaitable();
        }
    }
}
