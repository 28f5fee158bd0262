// Stand-in for the Behavior Designer plug-in's BehaviorDesigner.Runtime.Tasks.Task: the base of a tree's tasks.
namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Task
    {
        // The behavior whose tree runs this task.
        public Behavior Owner { get; set; }

        public virtual void OnAwake()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public virtual void OnEnd()
        {
        }
    }
}
