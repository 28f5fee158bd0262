// Stand-in for the Behavior Designer plug-in's BehaviorDesigner.Runtime.Tasks.Conditional: a task that checks something.
namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Conditional : Task
    {
    }
}
