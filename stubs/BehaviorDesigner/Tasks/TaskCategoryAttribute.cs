// Stand-in for the Behavior Designer plug-in's BehaviorDesigner.Runtime.Tasks.TaskCategoryAttribute.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TaskCategoryAttribute : Attribute
    {
        public TaskCategoryAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
