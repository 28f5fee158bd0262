// Stand-in for Unity's UnityEngine.Events.UnityAction<T0> (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
