/*
 * Registers the ranking widget for the alliance flagship ranking change headline. This class
 * declares no BindData, so binding goes through the inherited UINewsGuildCommonRank members, which
 * receive the widget through mGuildRanking.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO.Localization;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(type = typeof(UINewsHeadListChangeGuildFlagShipRanking), path = "Assets/Res/UI/Prefab/News/UINewsHeadListChangeGuildFlagShipRanking.prefab")]
    public class UINewsHeadListChangeGuildFlagShipRanking : UINewsGuildCommonRank
    {
        private GameObject mGoRankinfo;

        public UINewsHeadListChangeGuildFlagShipRanking(){}
        public UINewsHeadListChangeGuildFlagShipRanking(GameObject go) { GameObject = go; }

        private void OnAutoLoad()
        {
            mGoRankinfo = mGo.FindByFullPath("rankinfo");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            //控件加载
            mGuildRanking = (UINewsGuildRankinfo)WidgetContainer.AddSingle<UINewsGuildRankinfo>(mGoRankinfo);
            OnNewsAutoLoad();
        }
    }
}
