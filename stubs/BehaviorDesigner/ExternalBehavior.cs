// Stand-in for the Behavior Designer plug-in's BehaviorDesigner.Runtime.ExternalBehavior: a tree kept as an asset.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class ExternalBehavior : ScriptableObject
    {
    }
}
