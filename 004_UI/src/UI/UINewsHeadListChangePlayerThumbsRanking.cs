/*
 * Sets up the player thumbs ranking change headline. OnLoad stores a UINewsPlayerRankinfo widget
 * for the "rankinfo" child in the inherited mPlayerRanking. This class declares no BindData, so
 * UINewsPlayerCommonRank handles the data.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO.Localization;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(type = typeof(UINewsHeadListChangePlayerThumbsRanking), path = "Assets/Res/UI/Prefab/News/UINewsHeadListChangePlayerThumbsRanking.prefab")]
    public class UINewsHeadListChangePlayerThumbsRanking : UINewsPlayerCommonRank
    {
        private GameObject mGoRankinfo;

        public UINewsHeadListChangePlayerThumbsRanking(){}
        public UINewsHeadListChangePlayerThumbsRanking(GameObject go) { GameObject = go; }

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
