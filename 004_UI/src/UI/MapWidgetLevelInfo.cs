/*
 * Shows a label over a gathering point on the map and hands taps on it to the exploring unit. On
 * load it names itself after the gathering config id, binds its follow transform to the point's
 * head root if none is set, and fills the element from the gathering config. A click finds the
 * owning unit by MasterID and selects the point's resource index on that unit's ExploreComp.
 */
using GameCommon;
using GameCommon.Cfg;
using Map;
using Spine.Unity;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;
using Logic;
using alteria;
using GameEvent;
using TGS;

namespace UI
{
    public class MapWidgetLevelInfo : MapWidgetBase<Map.GatheringPointDisplay, UIHUDMapLevelInfo>
    {
        public MapWidgetLevelInfo(HUDMapManager manager) : base(manager)
        {
            Element.OnClick = OnClick;
        }
        
        private void OnClick()
        {
            if (Data == null) return;
            // Any lookup step may yield null; a missing scene, system or unit ends the click with
            // nothing selected.
            var display = G.CurScene?.GetSystem<UnitSystem>()?.GetUnit(Data.MasterID);
            if (display == null) return;
            var explore = display.GetComponent<ExploreComp>();
            explore?.SelectGatheringPoint(Data.ResIndex);
        }

        protected override void OnLoadUnit()
        {
            Name = $"MapWidgetLevelInfo{Data.GatheringCfgID}";
            // The follow target is bound only while none is set, so an already assigned target is
            // kept.
            if (mFollowUnitObj == null)
            {
                var head = Data.HeadRoot;
                mFollowUnitObj = head;
                Element.FollowTrans = head;
            }

            RefreshUI();
        }
        
        private void RefreshUI()
        {
            var cfg = CGathering.I(Data.GatheringCfgID);
            // With no config for the id, the element keeps its previous Active state and content.
            if (cfg == null) return;
            Element.Active = true;
            Element.Refresh(cfg.DKHead);
        }
    }
}
