/*
 * Wraps a List<int> as a serializable SharedVariable, and an implicit conversion builds a new
 * wrapper around the given list.
 */
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedIntList : SharedVariable<List<int>>
    {
        public static implicit operator SharedIntList(List<int> value) => new SharedIntList { mValue = value };

    }
}
