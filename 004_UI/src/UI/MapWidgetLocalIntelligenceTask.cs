/*
 * Places an intelligence-task marker over the task's scene object. The marker is filled from the
 * player's intelligence meta for the task id.
 */
using Spine.Unity;
using Logic;
using Map;
using UnityEngine;
using alteria;
using GameCommon.Cfg;
using GARBEZO;

namespace UI
{
    public class MapWidgetLocalIntelligenceTask : MapWidgetBase<IntelligenceSystem.TaskView, UIHUDIntelligenceTask>
    {
        public MapWidgetLocalIntelligenceTask(HUDMapManager manager) : base(manager)
        {
        }
        
        protected override void OnLoadUnit()
        {
            base.OnLoadUnit();
            var taskData = G.Player?.GetMeta<IntelligenceMeta>()?.GetTask(Data.ID);
            // Without matching task data, the widget stays unnamed and unfilled and no follow
            // target is bound.
            if (taskData == null) return;
            
            Name = $"IntelligenceTask_{Data.ID}";
            Element.Refresh(taskData);
            if (mFollowUnitObj == null && Data.GameObject != null)
            {
                mFollowUnitObj = Data.GameObject.transform;
                if (Data.GameObject.TryGetComponent<Collider>(out var col))
                {
                    // The offset y is the collider's world-space top plus 0.1, so a top at 2.0
                    // gives 2.1. Without a collider the offset is left as it was.
                    Element.offsetWorldUI = new Vector3(0, col.bounds.max.y + 0.1f, 0);
                }
            }
        }
    }
}
