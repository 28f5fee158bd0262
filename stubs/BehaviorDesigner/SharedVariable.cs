// Stand-in for the Behavior Designer plug-in's BehaviorDesigner.Runtime.SharedVariable: a named value that a tree's tasks share.
namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        public string Name { get; set; }

        // Whether the variable refers to a shared variable of the tree rather than holding its own value.
        public bool IsShared { get; set; }

        // A shared variable that names none of the tree's variables.
        public bool IsNone => IsShared && string.IsNullOrEmpty(Name);

        public abstract object GetValue();

        public abstract void SetValue(object value);
    }
}
