// Stand-in for Unity's UnityEngine.Assertions.Assert (the engine is the host and is not rebuilt here; the files import the namespace and call none of it).
using System;

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
