using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GARBEZO.UI
{
    /// <summary>
    /// Placed on a parent to forward its size changes to RectTransformScaler children.
    /// </summary>
    [ExecuteAlways]
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public class RectTransformScaleParent : UIBehaviour
    {
        private bool m_NotifySizeChange;

        public event Action OnSizeChanged;

        public void Init(bool notifySizeChange)
        {
            m_NotifySizeChange = notifySizeChange || OnSizeChanged != null;
        }

        /// <summary>
        /// Raises the event only after Init(true), so a parent left by all its scalers stops
        /// notifying.
        /// </summary>
        protected override void OnRectTransformDimensionsChange()
        {
            if (m_NotifySizeChange)
            {
                OnSizeChanged?.Invoke();
            }
        }
    }
}
