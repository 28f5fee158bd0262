// Stand-in for Unity's UnityEngine.AI.NavMeshPathStatus (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }
}
