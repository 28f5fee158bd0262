// Stand-in for the Behavior Designer plug-in's BehaviorDesigner.Runtime.Tasks.TaskDescriptionAttribute.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TaskDescriptionAttribute : Attribute
    {
        public TaskDescriptionAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
