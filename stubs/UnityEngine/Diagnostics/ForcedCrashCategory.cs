// Stand-in for Unity's UnityEngine.Diagnostics.ForcedCrashCategory (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.Diagnostics
{
    public enum ForcedCrashCategory { AccessViolation = 0, FatalError = 1, Abort = 2, PureVirtualFunction = 3, MonoAbort = 4 }
}
