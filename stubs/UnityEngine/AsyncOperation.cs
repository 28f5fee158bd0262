// Stand-in for Unity's UnityEngine.AsyncOperation (the engine is the host and is not rebuilt here): an operation that
// finishes in a later frame; coroutines wait on it, and completed fires on the main thread.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> m_Completed;
        private bool m_IsDone;

        public bool isDone => m_IsDone;
        public virtual float progress => m_IsDone ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;


        // Marks the operation done and fires completed (on the main thread).
        internal void Complete()
        {
            if (m_IsDone) return;
            m_IsDone = true;
            var c = m_Completed;
            m_Completed = null;
            c?.Invoke(this);
        }
    }
}
