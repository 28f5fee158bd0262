// Stand-in for the Behavior Designer plug-in's BehaviorDesigner.Runtime.ExternalBehaviorTree.
namespace BehaviorDesigner.Runtime
{
    public class ExternalBehaviorTree : ExternalBehavior
    {
    }
}
