/*
 * Talent trail HUD over a monster unit. On show it finds the intelligence task bound to the
 * monster through its creation source ID and refreshes with that task. It then anchors to the
 * unit's display object, lifted 0.1 above the collider's top when there is one. A missing unit or
 * task leaves the widget unnamed and unrefreshed.
 */
using Framework;
using GameCommon;
using Logic;
using Map;
using Object = System.Object;
using UnityEngine;

namespace UI
{
    public class MapWidgetHeroTalentTrail : MapWidgetUnitBase<UIHUDTalentTrail>
    {
        public MapWidgetHeroTalentTrail(HUDMapManager manager) : base(manager) { }

        protected override void OnShown()
        {
            base.OnShown();
            var unit = Master;
            if (unit == null)
            {
                return;
            }

            var taskID = unit.GetComponent<MonsterComp>().CreateSourceBindID;
            var taskData = G.Player?.GetMeta<IntelligenceMeta>()?.GetTask(taskID);
            if (taskData == null)
            {
                return;
            }

            Name = "HeroTalentTrail_" + taskID;
            Element.Refresh(taskData);

            var displayComp = unit.GetComponent<DisplayComp>();
            // The anchor is set only once; later shows keep the first one and skip the offset.
            if (mFollowUnitObj == null && displayComp.GameObject != null)
            {
                mFollowUnitObj = displayComp.GameObject.transform;
                if (displayComp.GameObject.TryGetComponent<Collider>(out var collider))
                {
                    Element.offsetWorldUI = new Vector3(0, collider.bounds.max.y + 0.1f, 0);
                }
            }
        }
    }
}
