/*
 * Intelligence task HUD over a monster unit. On show it finds the task via the monster's creation
 * source bind ID in the player's intelligence meta, refreshes with it, and makes the element
 * follow the display's head root. Hiding notifies the element.
 */
using System;
using Framework;
using GameCommon;
using Logic;
using Map;
using Object = UnityEngine.Object;
using UnityEngine;

namespace UI
{
    public class MapWidgetIntelligenceTask : MapWidgetUnitBase<UIHUDIntelligenceTask>
    {
        public MapWidgetIntelligenceTask(HUDMapManager manager) : base(manager)
        {
        }
        
        protected override void OnShown()
        {
            base.OnShown();
            var unit = Master;
            if (unit == null)
            {
                return;
            }

            var taskID = unit.GetComponent<Map.MonsterComp>().CreateSourceBindID;
            var taskData = Logic.G.Player?.GetMeta<Logic.IntelligenceMeta>()?.GetTask(taskID);
            // No player, no meta or no task ends the show before naming or binding.
            if (taskData == null)
            {
                return;
            }

            Name = "IntelligenceTask_" + taskID;
            Element.Refresh(taskData);

            var displayComp = unit.GetComponent<DisplayComp>();
            Element.FollowTrans = displayComp.BindPointData.HeadRoot;
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            Element.OnHidden();
        }
    }
}
