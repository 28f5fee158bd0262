// Stand-in for Unity's UnityEngine.Coroutine (the engine is the host and is not rebuilt here): a running IEnumerator,
// resumed by UnityEngine.StandIn.Engine's frame loop after Update (WaitForEndOfFrame: at the end of the frame).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private object m_Wait;
        private int m_WaitFrame;
        private float m_WaitUntil;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }

        internal void Start() => Advance();
        internal void Stop() => m_Done = true;

        internal void Resume(bool endOfFrame)
        {
            if (m_Done) return;
            if (m_Owner != null && m_Owner.m_Destroyed) { m_Done = true; return; }
            if ((m_Wait is WaitForEndOfFrame) != endOfFrame) return;
            bool ready = m_Wait switch
            {
                WaitForEndOfFrame _ => true,
                WaitForSeconds _ => Time.time >= m_WaitUntil,
                Coroutine c => c.m_Done,
                AsyncOperation op => op.isDone,
                _ => Time.frameCount > m_WaitFrame,
            };
            if (ready) Advance();
        }

        // Runs the innermost routine to its next yield; a nested IEnumerator (or CustomYieldInstruction) runs at once.
        private void Advance()
        {
            while (!m_Done)
            {
                var top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); m_Done = true; return; }
                if (m_Done) return;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { m_Done = true; return; }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested) { m_Stack.Push(nested); continue; }
                m_Wait = current;
                m_WaitFrame = Time.frameCount;
                if (current is WaitForSeconds w) m_WaitUntil = Time.time + w.m_Seconds;
                return;
            }
        }
    }
}
