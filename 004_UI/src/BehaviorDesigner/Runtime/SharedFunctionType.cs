/*
 * Wraps a FunctionType as a serializable SharedVariable, and assigning a plain FunctionType builds
 * a new wrapper each time.
 */
using GameCommon.Const;

namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedFunctionType : SharedVariable<FunctionType>
    {
        public static implicit operator SharedFunctionType(FunctionType value) { return new SharedFunctionType { mValue = value }; }
    }
}
