/*
 * Sets up the player fishing ranking change headline. OnLoad stores a UINewsPlayerRankinfo widget
 * for the "rankinfo" child in the inherited mPlayerRanking. Data binding comes from
 * UINewsPlayerCommonRank, since no BindData is declared here.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO.Localization;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(type = typeof(UINewsHeadListChangePlayerFishingRanking), path = "Assets/Res/UI/Prefab/News/UINewsHeadListChangePlayerFishingRanking.prefab")]
    public class UINewsHeadListChangePlayerFishingRanking : UINewsPlayerCommonRank
    {
        private GameObject mGoRankinfo;

        public UINewsHeadListChangePlayerFishingRanking(){}
        public UINewsHeadListChangePlayerFishingRanking(GameObject go) { GameObject = go; }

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
