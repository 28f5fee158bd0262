// Stand-in for the Behavior Designer plug-in's BehaviorDesigner.Runtime.SharedVector3.
namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedVector3 : SharedVariable<UnityEngine.Vector3>
    {
        public static implicit operator SharedVector3(UnityEngine.Vector3 value) => new SharedVector3 { mValue = value };
    }
}
