// Stand-in for Unity's UnitySynchronizationContext (the engine is the host and is not rebuilt here):
// continuations posted to the main thread run during a frame.
using System.Collections.Concurrent;
using System.Threading;

namespace UnityEngine.StandIn
{
    internal sealed class EngineSynchronizationContext : SynchronizationContext
    {
        private readonly ConcurrentQueue<(SendOrPostCallback, object)> m_Queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
        internal int MainThreadId = Thread.CurrentThread.ManagedThreadId;

        public override void Post(SendOrPostCallback d, object state) => m_Queue.Enqueue((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread.ManagedThreadId == MainThreadId) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        // Runs what was posted before this call; what those post runs in the next frame.
        internal void Exec()
        {
            int n = m_Queue.Count;
            for (int i = 0; i < n && m_Queue.TryDequeue(out var item); i++)
            {
                try { item.Item1(item.Item2); }
                catch (System.Exception e) { Debug.LogException(e); }
            }
        }
    }
}
