// Stand-in for Unity's UnityEngine.Pool.ListPool<T> (the engine is the host and is not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Pool
{
    public class ListPool<T> : CollectionPool<List<T>, T> { }
}
