/*
 * Marker component, one per object, carrying only a scope choice: ONLY_SELF or SELF_AND_CHILDREN,
 * the default.
 */
using UnityEngine;

namespace Utils
{
    [DisallowMultipleComponent]
    public class IgnoreTidCheckTag : MonoBehaviour
    {
        public enum Type
        {
            ONLY_SELF,
            SELF_AND_CHILDREN,
        }
        
        [SerializeField]
        public Type type = Type.SELF_AND_CHILDREN;
    }
}
