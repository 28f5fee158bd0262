/*
 * Sets up the player arena ranking change headline. A UINewsPlayerRankinfo widget is attached to
 * the "rankinfo" child and stored in the inherited mPlayerRanking. This class declares no
 * BindData, so UINewsPlayerCommonRank handles the data.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO.Localization;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(type = typeof(UINewsHeadListChangePlayerArenaRanking), path = "Assets/Res/UI/Prefab/News/UINewsHeadListChangePlayerArenaRanking.prefab")]
    public class UINewsHeadListChangePlayerArenaRanking : UINewsPlayerCommonRank
    {
        private GameObject mGoRankinfo;

        public UINewsHeadListChangePlayerArenaRanking(){}
        public UINewsHeadListChangePlayerArenaRanking(GameObject go) { GameObject = go; }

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
