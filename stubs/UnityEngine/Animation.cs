// Stand-in for Unity's UnityEngine.Animation (the engine is the host and is not rebuilt here; the legacy animation player; plays its clips in time (they move nothing here)).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> m_States = new List<AnimationState>();
        private AnimationState m_Playing;
        private float m_Started;
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationState this[string name] => State(name);
        private AnimationState State(string name)
        {
            var s = m_States.FirstOrDefault(x => x.name == name);
            if (s == null && clip != null && clip.name == name) m_States.Add(s = new AnimationState(clip, name));
            return s;
        }
        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation)
        {
            var s = State(animation);
            if (s == null) return false;
            m_Playing = s; s.enabled = true; s.time = 0f; m_Started = Time.time;
            return true;
        }
        public void Stop() { if (m_Playing != null) m_Playing.enabled = false; m_Playing = null; }
        public void Stop(string name) { if (m_Playing?.name == name) Stop(); }
        public void Sample() { }
        // Playing until its clip's length has passed (a looping clip plays on).
        public bool isPlaying => m_Playing != null && (m_Playing.wrapMode == WrapMode.Loop || wrapMode == WrapMode.Loop || Time.time - m_Started < m_Playing.length);
        public bool IsPlaying(string name) => isPlaying && m_Playing.name == name;
        public IEnumerator GetEnumerator() => m_States.GetEnumerator();
    }
}
