/*
 * Wraps a List<long> as a serializable SharedVariable, and an implicit conversion creates a new
 * wrapper for each list.
 */
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedLongList : SharedVariable<List<long>>
    {
        public static implicit operator SharedLongList(List<long> value) => new SharedLongList { mValue = value };

    }
}
