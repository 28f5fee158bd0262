// Stand-in for Unity's UnityEngine.Events.UnityEventBase (the engine is the host and is not rebuilt here; listeners added at run time (none are saved in scenes here)).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private List<Delegate> m_Calls = new List<Delegate>();
        internal void Add(Delegate call) => Calls.Add(call);
        internal void Remove(Delegate call) => Calls.Remove(call);
        private List<Delegate> Calls => m_Calls ??= new List<Delegate>();
        public void RemoveAllListeners() => Calls.Clear();
        // A copy, so listeners may be added or removed while the event runs.
        internal Delegate[] Snapshot() => Calls.ToArray();
    }
}
