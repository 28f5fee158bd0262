/*
 * Drives the HUD badge over the gift stall scene object. On load it anchors to the object's
 * "UIRoot" child and shows two things for the player's current stall: the icon of its furniture
 * item and a countdown to its end time. A click on the content button opens that stall's pack.
 */
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using UnityEngine;

namespace UI
{
    public class MapWidgetStall : MapWidgetBase<Render.Scene.StallComp, UIHUDStall>
    {
        public MapWidgetStall(HUDMapManager manager) : base(manager)
        {
            Element.OnBtnContentClick = OnBtnContentClick;
        }

        protected override void OnLoadUnit()
        {
            GameObject obj = Data.GetComponent<Render.Scene.DisplayComp>().GameObject;
            if (obj != null)
            {
                // If the display object is missing, the follow target and name stay unset, but
                // Refresh still runs, so the icon and timer are filled in anyway.
                mFollowUnitObj = Common.FindTransformInChild(obj.transform, "UIRoot");
                Name = "Stall";
            }
            Refresh();
        }

        private void Refresh()
        {
            GiftMeta giftMeta = G.Player.GetMeta<GiftMeta>();
            int stallId = giftMeta.StallId;
            int furnitureId = giftMeta.GetFurnitureId(stallId);
            Element.ShowIconByItemId(furnitureId);
            Element.StartTime(giftMeta.GiftStallEndTime());
        }

        protected override void OnUnLoadUnit()
        {
            base.OnUnLoadUnit();
            // The null-conditional skips stopping the timer when Element is already gone.
            Element?.StopTime();
        }

        private void OnBtnContentClick()
        {
            // The config is looked up from the current StallId on each click rather than cached; a
            // null config ends the click with nothing shown.
            CPackStallCfg cPackStallCfg = CPackStall.I(G.Player.GetMeta<GiftMeta>().StallId);
            if (cPackStallCfg == null)
            {
                return;
            }

            int packId = cPackStallCfg.Pack;
            UIHelper.ShowPackCommon(packId);
        }
    }
}
