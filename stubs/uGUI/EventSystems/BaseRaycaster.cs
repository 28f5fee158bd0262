// Stand-in for Unity's uGUI UnityEngine.EventSystems.BaseRaycaster (the engine is the host and is not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// A raycaster registers itself with the EventSystem while enabled; RaycastAll asks each one
    /// for its hits.
    /// </summary>
    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> s_Raycasters = new List<BaseRaycaster>();

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        public abstract Camera eventCamera { get; }

        public virtual int sortOrderPriority => int.MinValue;

        public virtual int renderOrderPriority => int.MinValue;

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Raycasters.Contains(this))
                s_Raycasters.Add(this);
        }

        protected override void OnDisable()
        {
            s_Raycasters.Remove(this);
            base.OnDisable();
        }
    }
}
