/*
 * Sets up this NPC unit on scene entry. It stores the home data provider's player info and the
 * customer config ID, plays idle, and gives the display object a box collider if it lacks one. It
 * then disables any NavMeshAgent and shows the thumbs-up HUD widget. Afterwards the widget is
 * shown on activation and hidden on deactivation or scene exit.
 */
using alteria;
using Logic;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.AI;
using IHomeDataProvider = Logic.IHomeDataProvider;

namespace Render.Scene
{
    public class VisitThumbsUpNpcData
    {
        public PlayerBasicCacheInfo basicCacheInfo;
        public int npcCfgID;
    }

    public class VisitThumbsUpComp : UnitComp, IHandleActive
    {
        public VisitThumbsUpNpcData NpcData { get; set; }
        /// <summary>
        /// False when either lookup along the chain yields null; it reads NpcData, so OnEnterScene
        /// must have run first.
        /// </summary>
        public bool IsReceivedGift => G.Player?.GetMeta<ThumbsUpMeta>()?.IsReceivedGift(NpcData.basicCacheInfo.playerID) ?? false;
        
        public override void OnEnterScene()
        {
            base.OnEnterScene();
            // Requires a ShopVisitorComp on this unit, whose customer data supplies the config ID.
            NpcData = new VisitThumbsUpNpcData
            {
                basicCacheInfo = Master.BelongScene.GetService<IHomeDataProvider>().GetPlayerBasicCacheInfo(),
                npcCfgID = GetComponent<ShopVisitorComp>().CustomerData.cfgID,
            };
            var display = Master.GetComponent<DisplayComp>();
            display.PlayIdle();
            
            #region 添加碰撞器
            
            var obj = display.GameObject;
            if (obj.GetComponent<BoxCollider>() == null)
            {
                // Size 1×2×1 centred 1 unit up, so the box spans from the object's origin to 2
                // units above it.
                var col = obj.AddComponent<BoxCollider>();
                col.center = new Vector3(0, 1f, 0);
                col.size = new Vector3(1, 2f, 1);
            }
            
            #endregion


            #region 禁用寻路组件

            // With the agent disabled, it no longer steers this object, so the unit stays where it
            // was placed.
            if (obj.TryGetComponent<NavMeshAgent>(out var navMeshAgent))
            {
                navMeshAgent.enabled = false;
            }

            #endregion
            
            UIHUDMapWidgets.ShowUnit(Master.ID, HudTypes.VisitThumbsUp, this);
        }

        public override void OnExitScene()
        {
            base.OnExitScene();
            UIHUDMapWidgets.HideUnit(Master.ID);
        }

        public void HandleActive(bool active)
        {
            if (active)
            {
                UIHUDMapWidgets.ShowUnit(Master.ID, HudTypes.VisitThumbsUp, this);
            }
            else
            {
                UIHUDMapWidgets.HideUnit(Master.ID);
            }
        }
    }
}
