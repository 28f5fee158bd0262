// Stand-in for Unity's Unity.Collections.Allocator (the engine is the host and is not rebuilt here).
using System;

namespace Unity.Collections
{
    public enum Allocator { Invalid = 0, None = 1, Temp = 2, TempJob = 3, Persistent = 4 }
}
