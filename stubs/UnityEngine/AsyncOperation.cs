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
        public virtual float progress => m_IsDone ? 1f : m_Progress;
        internal float m_Progress;

        // A scene load waits at 0.9 for activation; m_Activate finishes it once allowSceneActivation is set.
        internal Action m_Activate;
        private bool m_AllowSceneActivation = true;
        public bool allowSceneActivation
        {
            get => m_AllowSceneActivation;
            set
            {
                m_AllowSceneActivation = value;
                if (value && m_Activate != null)
                {
                    var activate = m_Activate;
                    m_Activate = null;
                    StandIn.Engine.PostToMainThread(activate);
                }
            }
        }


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
