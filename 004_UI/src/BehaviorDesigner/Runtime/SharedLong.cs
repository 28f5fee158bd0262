/*
 * A serializable SharedVariable for long values that can be built implicitly from a plain long.
 */
namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedLong : SharedVariable<long>
    {
        public static implicit operator SharedLong(long value) => new SharedLong { mValue = value };
    }
}
