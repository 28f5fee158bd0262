// Stand-in for the Behavior Designer plug-in's BehaviorDesigner.Runtime.Tasks.TaskStatus.
namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }
}
