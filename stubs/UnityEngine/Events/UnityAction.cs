// Stand-in for Unity's UnityEngine.Events.UnityAction (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
