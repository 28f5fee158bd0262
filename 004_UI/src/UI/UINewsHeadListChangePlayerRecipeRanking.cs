/*
 * Sets up the player recipe ranking change headline. OnLoad attaches a UINewsPlayerRankinfo widget
 * to the "rankinfo" child and keeps it in the inherited mPlayerRanking. Data binding is inherited
 * from UINewsPlayerCommonRank.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO.Localization;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(type = typeof(UINewsHeadListChangePlayerRecipeRanking), path = "Assets/Res/UI/Prefab/News/UINewsHeadListChangePlayerRecipeRanking.prefab")]
    public class UINewsHeadListChangePlayerRecipeRanking : UINewsPlayerCommonRank
    {
        private GameObject mGoRankinfo;

        public UINewsHeadListChangePlayerRecipeRanking(){}
        public UINewsHeadListChangePlayerRecipeRanking(GameObject go) { GameObject = go; }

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
