/*
 * Sets up the player popularity ranking change headline. A UINewsPlayerRankinfo widget for the
 * "rankinfo" child is stored in the inherited mPlayerRanking. No BindData is declared here, so
 * UINewsPlayerCommonRank binds the data.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO.Localization;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(type = typeof(UINewsHeadListChangePlayerPopularRanking), path = "Assets/Res/UI/Prefab/News/UINewsHeadListChangePlayerPopularRanking.prefab")]
    public class UINewsHeadListChangePlayerPopularRanking : UINewsPlayerCommonRank
    {
        private GameObject mGoRankinfo;

        public UINewsHeadListChangePlayerPopularRanking(){}
        public UINewsHeadListChangePlayerPopularRanking(GameObject go) { GameObject = go; }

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
