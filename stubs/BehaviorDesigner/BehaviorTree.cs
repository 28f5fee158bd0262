// Stand-in for the Behavior Designer plug-in's BehaviorDesigner.Runtime.BehaviorTree.
namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : Behavior
    {
    }
}
