// Stand-in for the Behavior Designer plug-in's BehaviorDesigner.Runtime.Behavior: the component that owns a tree and its variables.
// No tree asset reaches the stand-in, so enabling a behavior runs no task; the variables are kept for the tasks that read them.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : MonoBehaviour
    {
        static BehaviorManager sManager;
        readonly Dictionary<string, SharedVariable> mVariables = new Dictionary<string, SharedVariable>();
        bool mEnabled;

        public ExternalBehavior ExternalBehavior { get; set; }

        public bool StartWhenEnabled { get; set; } = true;

        public bool RestartWhenComplete { get; set; }

        public static BehaviorManager CreateBehaviorManager()
        {
            if (sManager == null) sManager = new GameObject("Behavior Manager").AddComponent<BehaviorManager>();
            return sManager;
        }

        public void EnableBehavior()
        {
            mEnabled = true;
        }

        public void DisableBehavior()
        {
            mEnabled = false;
        }

        public SharedVariable GetVariable(string name)
        {
            return name != null && mVariables.TryGetValue(name, out var variable) ? variable : null;
        }

        public void SetVariable(string name, SharedVariable item)
        {
            if (item == null) return;
            item.Name = name;
            mVariables[name] = item;
        }

        // Sets the value of a variable the tree has; a name it does not have is reported.
        public void SetVariableValue(string name, object value)
        {
            var variable = GetVariable(name);
            if (variable == null)
            {
                Debug.LogError($"Unable to set the variable {name}: the behavior {gameObject.name} has no such variable.");
                return;
            }
            variable.SetValue(value);
        }
    }
}
