/*
 * Shows one list of RectTransforms and hides another according to the isOn passed to
 * RefreshChildrenActiveState. ControlChildsOn follow isOn and ControlChildsOff follow its inverse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GARBEZO.UI
{
    public class GARBEZOToggleExpand : MonoBehaviour
    {
        public List<RectTransform> ControlChildsOn;
        public List<RectTransform> ControlChildsOff;

        /// <summary>
        /// 刷新可控制的节点激活状态
        /// </summary>
        public void RefreshChildrenActiveState(bool isOn)
        {
            // Null or empty lists are skipped. SetActive is called only when a child's own active
            // state differs from the target.
            if (ControlChildsOn != null && ControlChildsOn.Count > 0)
            {
                foreach (RectTransform child in ControlChildsOn)
                {
                    bool setState = isOn;
                    if (child.gameObject.activeSelf != setState)
                    {
                        child.gameObject.SetActive(setState);
                    }
                }
            }

            if (ControlChildsOff != null && ControlChildsOff.Count > 0)
            {
                foreach (RectTransform child in ControlChildsOff)
                {
                    bool setState = !isOn;
                    if (child.gameObject.activeSelf != setState)
                    {
                        child.gameObject.SetActive(setState);
                    }
                }
            }
        }
    }
}
