/*
 * Queues actions from any thread in a concurrent queue and runs them on whichever thread calls
 * Update; TChannel uses this to bring socket completions onto one thread.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using GARBEZO;

namespace Network
{
    public class ThreadSynchronizationContext : SynchronizationContext
    {
        private readonly ConcurrentQueue<Action> mQueue = new();

        private Action mAction;

        /// <summary>
        /// Drains the queue until it is empty, including actions posted meanwhile. A throwing
        /// action is logged with its target and method, and the remaining actions still run.
        /// </summary>
        public void Update()
        {
            while (true)
            {
                if (!mQueue.TryDequeue(out mAction))
                {
                    return;
                }

                try
                {
                    mAction.Invoke();
                }
                catch (Exception e)
                {
                    D.I?.Error($"{mAction?.Target?.GetType().FullName}, {mAction?.Method.Name}, {e}");
                }
            }
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            Post(() => callback(state));
        }

        public void Post(Action action)
        {
            mQueue.Enqueue(action);
        }
    }
}
