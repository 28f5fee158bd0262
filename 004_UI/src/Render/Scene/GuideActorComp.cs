/*
 * Prepares a guide NPC when it enters the scene. It plays the idle animation, names the object by
 * its display key, tags it with the unit ID, switches off its NavMesh agent, and can add a NavMesh
 * modifier with the "RoomLeave" area where the NPC stands. It then announces the NPC through an
 * event. ShowBubble puts a guide bubble HUD over the model. Exiting the scene removes the modifier
 * and the HUD.
 */
using EasyBuildSystem.Features;
using GameEvent;
using UI;
using UI.Guide;
using UnityEngine;
using UnityEngine.AI;

namespace Render.Scene
{
    public class GuideActorComp : NPCCompBase
    {
        public bool UseNavMeshModifier { get; init; }

        public override void OnEnterScene()
        {
            base.OnEnterScene();
            var displayComp = Master.GetComponent<DisplayComp>();
            displayComp.PlayIdle();
            var go = displayComp.GameObject;
            go.name = displayComp.DisplayKey;
            displayComp.CheckAddCollider();

            // Reuses an existing GuideExtraData component so that re-entering the scene does not
            // stack duplicates. The component carries the unit ID.
            var extraData = go.GetComponent<GuideExtraData>();
            if (extraData == null)
            {
                extraData = go.AddComponent<GuideExtraData>();
            }

            extraData.ID = Master.ID;

            // 导航组件置为不启用，避免被导航
            if (go.TryGetComponent(out NavMeshAgent navMeshAgent))
            {
                navMeshAgent.enabled = false;
            }

            // 添加需要禁用的导航遮罩
            if (UseNavMeshModifier)
            {
                var homeMapSys = this.GetSystem<HomeMapSystem>();
                if (homeMapSys != null)
                {
                    // The modifier uses the box collider's size, or a unit cube when there is
                    // none. It is keyed by Master.ID so OnExitScene can remove the same modifier.
                    var modifierSize = go.TryGetComponent(out BoxCollider boxCollider) 
                        ? boxCollider.size
                        : Vector3.one;
                    homeMapSys.AddNavMeshModifier(Master.ID, displayComp.Position, displayComp.Rotation, modifierSize, "RoomLeave");
                }
            }

            EventMgr.I.FireEvent(TEventType.CreateGuideNPC, (LocalUnitHandle)Master);
        }

        public void ShowBubble()
        {
            var displayComp = Master.GetComponent<DisplayComp>();
            var obj = displayComp.GameObject;
            // The log line is written before the null check, so a missing model is still recorded.
            UIGuideMgr.GuideLog($"[Guide] ShowBubble: go:{(obj != null ? obj.ToString() : "null")} MasterID:{Master.ID} NpcData.id:{NpcData.id}");
            if (obj == null) return;
            var data = new GuideBubbleData()
            {
                ID = Master.ID,
                FollowUnitObj = obj,
                GuideCfgID = NpcData.cfgID
            };
            UIHUDMapWidgets.ShowUnit(Master.ID, HudTypes.GuideBubble, data);
        }

        public override void OnExitScene()
        {
            base.OnExitScene();
            if (UseNavMeshModifier)
            {
                this.GetSystem<HomeMapSystem>()?.RemoveNavMeshModifier(Master.ID);
            }
            UIHUDMapWidgets.HideUnit(Master.ID);
        }
    }
}
