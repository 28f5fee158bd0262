/*
 * Makes an activity building in the scene clickable and shows its HUD map widget while it is
 * present. A click looks up the activity config for ActivityID and acts only for the Expedition
 * activity type. For an expedition, the result of the player's open-map check decides whether to
 * open the activity panel, ask to enter the expedition map, or do nothing.
 */
using GameCommon;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Render.Scene
{
    public class ActivityBuildingComp : UnitComp
    {
        public long ActivityID { get; init; }

        public override void OnEnterScene()
        {
            base.OnEnterScene();

            var component = GetComponent<DisplayComp>();
            component.OnClick += OnClick;

            // The widget is keyed by Master.ID, the same key HideUnit uses on exit. Master is cast
            // to LocalUnitHandle, so this component expects to sit on that unit type.
            UI.UIHUDMapWidgets.ShowUnit<LocalUnitHandle>(Master.ID, UI.HudTypes.ActvBuilding, (LocalUnitHandle)Master);
        }

        public override void OnExitScene()
        {
            var component = GetComponent<DisplayComp>();
            component.OnClick -= OnClick;

            UI.UIHUDMapWidgets.HideUnit(Master.ID);

            base.OnExitScene();
        }

        public void Select()
        {
            var cfg = G.Player.GetMeta<ActivityMeta>().GetActivityCfg(ActivityID);
            if (cfg == null)
            {
                return;
            }

            // Any activity type other than Expedition is ignored for now, as is an unknown
            // ActivityID (null cfg).
            if (cfg.ActvType == (int)ActvType.Expedition)
            {
                SelectExpdBuilding();
            }
        }

        private void OnClick(GameObject go, PointerEventData data)
        {
            Select();
        }

        private void SelectExpdBuilding()
        {
            var errCode = G.Player.GetMeta<ExpdMeta>().CheckCanOpenExpdMap();
            // Players who are not in a union, or whose union lacks access, get the activity panel
            // instead of the map.
            if (errCode == ErrCode.ErrCodePlayerHasNotJoinedUnion || errCode == ErrCode.ErrCodeExpdUnionHasNoAccess)
            {
                UI.UIHelper.OpenActivityPanel(ActivityID);
                return;
            }

            if (errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                string text = "Text_Expd_Goto_tip";
                //直接进入
                System.Action action = () =>
                                       {
                                           G.Player.GetMeta<ExpdMeta>().TryEnterExpdMap(null);
                                       };
                // The player must confirm the message box before TryEnterExpdMap runs. Any other
                // error code from the check falls through and does nothing.
                UI.UIHelper.ShowMsgBoxOptions(null, text, action);
            }
        }
    }
}
