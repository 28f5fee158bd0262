// Stand-in for the Behavior Designer plug-in's BehaviorDesigner.Runtime.BehaviorManager: the object that ticks the trees.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorManager : MonoBehaviour
    {
    }
}
