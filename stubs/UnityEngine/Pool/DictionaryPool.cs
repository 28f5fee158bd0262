// Stand-in for Unity's UnityEngine.Pool.DictionaryPool<TKey,TValue> (the engine is the host and is not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Pool
{
    public class DictionaryPool<TKey, TValue> : CollectionPool<Dictionary<TKey, TValue>, KeyValuePair<TKey, TValue>> { }
}
