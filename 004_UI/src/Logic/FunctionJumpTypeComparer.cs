/*
 * Equality comparer for FunctionJumpType that compares values directly and hashes by the enum's
 * integer value; FunctionJump's tree lookup uses the shared Instance.
 */
using System.Collections.Generic;

namespace Logic
{
    public class FunctionJumpTypeComparer : IEqualityComparer<FunctionJumpType>
    {
        public static FunctionJumpTypeComparer Instance { get; } = new FunctionJumpTypeComparer();

        public bool Equals(FunctionJumpType x, FunctionJumpType y)
        {
            return x == y;
        }

        public int GetHashCode(FunctionJumpType obj)
        {
            return (int)obj;
        }
    }
}
