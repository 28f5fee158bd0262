/*
 * Shows the shop sell HUD over the counter system's selected NPC, where Data is a scene id.
 * Loading only stores the scene id. Refresh redraws the trade info and then rebinds the follow
 * target, so the widget sits over an NPC only once a Refresh has found one.
 */
using System;
using Framework;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using Map;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Render.Scene;
using Random = UnityEngine.Random;

namespace UI
{
    public class MapWidgetShopSell : MapWidgetBase<long, UIHUDShopSell>
    {
        public override ShowOrder Order { get; set; } = ShowOrder.High;
        
        public MapWidgetShopSell(HUDMapManager manager) : base(manager)
        {

        }

        protected override void OnLoadUnit()
        {
            Element.SceneID = Data;
            Name = $"ShopSell_{WidgetID}";
        }
        
        private void BindFollowUnitPosition()
        {
            // Without a selected NPC the previous follow target and offset stay.
            var followTrans = Element.GetCounterSystem()?.SelectedNpcTransform;
            if (followTrans == null)
                return;
            mFollowUnitObj = followTrans;
            // Keeps the HUD 3 units above the NPC; ResetFollow runs after the target changes.
            Element.offsetWorldUI = Vector3.up * 3f;
            ResetFollow();
        }

        public void Refresh(bool smoothPrice = false)
        {
            Element.ShowTradeInfo(smoothPrice);
            BindFollowUnitPosition();
        }

        public void RefreshSwitchButtons()
        {
            Element.RefreshSwitchButtons();
        }

        protected override void OnUnLoadUnit()
        {
            // Resets the scene id to 0 and drops any events registered against this widget.
            Element.SceneID = 0;
            EventMgr.I.UnregisterEvent(this);
            base.OnUnLoadUnit();
        }
    }
}
