/*
 * Wraps a FunctionJumpType as a serializable SharedVariable, and an implicit conversion builds a
 * new wrapper for each value.
 */
namespace BehaviorDesigner.Runtime
{
    using Logic;

    [System.Serializable]
    public class SharedFunctionJumpType : SharedVariable<FunctionJumpType>
    {
        public static implicit operator SharedFunctionJumpType(FunctionJumpType value) { return new SharedFunctionJumpType { mValue = value }; }

    }
}
