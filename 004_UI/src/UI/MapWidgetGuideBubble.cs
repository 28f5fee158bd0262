/*
 * Tutorial guide bubble anchored to a supplied game object and refreshed with its guide data;
 * callers can toggle whether the bubble is clickable.
 */
using EasyBuildSystem.Features.Scripts.Extensions;
using Framework;
using GameCommon;
using Map;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UI
{
    /// <summary>
    /// Guide ID, the object to follow, and the guide config ID used in the widget name.
    /// </summary>
    public class GuideBubbleData
    {
        public long ID;
        public GameObject FollowUnitObj;
        public int GuideCfgID;
    }

    public class MapWidgetGuideBubble : MapWidgetBase<GuideBubbleData, UIHUDGuideBubble>
    {
        public MapWidgetGuideBubble(HUDMapManager manager) : base(manager)
        {
        }

        protected override void OnLoadUnit()
        {
            this.Name = $"GuideBubble_{this.Data.GuideCfgID}";
            if (mFollowUnitObj == null && Data.FollowUnitObj != null)
            {
                mFollowUnitObj = Data.FollowUnitObj.transform;
                // 期望头顶对齐
                var collider = mFollowUnitObj.GetComponent<Collider>();
                // Lifts the bubble to the top of the object's collider bounds. A max Y of exactly
                // 0 is treated as having no bounds and falls back to the child meshes' bounds.
                float maxY = collider.bounds.max.y;
                if (maxY == 0) // 没有Bound形状需要去地面模型中去读取
                {
                    maxY = mFollowUnitObj.gameObject.GetChildMeshBounds().max.y;
                }
                Element.offsetWorldUI = new Vector3(0, maxY, 0);
            }
            Element.Refresh(Data);
        }

        /// <summary>
        /// Passes the clickable flag straight to the element.
        /// </summary>
        public void SetBubbleClickable(bool clickable)
        {
            Element.SetBubbleClickable(clickable);
        }
    }
}
