/*
 * Sets up the player kill ranking change headline by attaching a UINewsPlayerRankinfo widget to
 * the "rankinfo" child. No BindData is declared, so the inherited UINewsPlayerCommonRank handles
 * the data.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO.Localization;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(type = typeof(UINewsHeadListChangePlayerKillRanking), path = "Assets/Res/UI/Prefab/News/UINewsHeadListChangePlayerKillRanking.prefab")]
    public class UINewsHeadListChangePlayerKillRanking : UINewsPlayerCommonRank
    {
        private GameObject mGoRankinfo;

        public UINewsHeadListChangePlayerKillRanking(){}
        public UINewsHeadListChangePlayerKillRanking(GameObject go) { GameObject = go; }

        private void OnAutoLoad()
        {
            mGoRankinfo = mGo.FindByFullPath("rankinfo");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            //控件加载
            mPlayerRanking = (UINewsPlayerRankinfo)WidgetContainer.AddSingle<UINewsPlayerRankinfo>(mGoRankinfo);
            OnNewsAutoLoad();
        }
    }
}
