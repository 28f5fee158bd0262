// Stand-in for the Behavior Designer plug-in's BehaviorDesigner.Runtime.Tasks.Action: a task that does something.
namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Action : Task
    {
    }
}
