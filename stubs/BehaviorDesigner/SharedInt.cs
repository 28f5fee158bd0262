// Stand-in for the Behavior Designer plug-in's BehaviorDesigner.Runtime.SharedInt.
namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedInt : SharedVariable<int>
    {
        public static implicit operator SharedInt(int value) => new SharedInt { mValue = value };
    }
}
