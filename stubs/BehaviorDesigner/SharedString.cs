// Stand-in for the Behavior Designer plug-in's BehaviorDesigner.Runtime.SharedString.
namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedString : SharedVariable<string>
    {
        public static implicit operator SharedString(string value) => new SharedString { mValue = value };
    }
}
