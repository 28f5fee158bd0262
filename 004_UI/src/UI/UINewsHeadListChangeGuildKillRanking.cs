/*
 * Sets up the alliance kill ranking change headline by attaching a UINewsGuildRankinfo widget to
 * the "rankinfo" child. No BindData is declared here, so the inherited UINewsGuildCommonRank code
 * handles the data.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO.Localization;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(type = typeof(UINewsHeadListChangeGuildKillRanking), path = "Assets/Res/UI/Prefab/News/UINewsHeadListChangeGuildKillRanking.prefab")]
    public class UINewsHeadListChangeGuildKillRanking : UINewsGuildCommonRank
    {
        private GameObject mGoRankinfo;

        public UINewsHeadListChangeGuildKillRanking(){}
        public UINewsHeadListChangeGuildKillRanking(GameObject go) { GameObject = go; }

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
