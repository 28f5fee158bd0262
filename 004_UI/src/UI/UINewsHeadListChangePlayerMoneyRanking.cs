/*
 * Sets up the player money ranking change headline. OnLoad finds the "rankinfo" child and stores a
 * UINewsPlayerRankinfo widget in the inherited mPlayerRanking. This class declares no BindData, so
 * binding comes from UINewsPlayerCommonRank.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO.Localization;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(type = typeof(UINewsHeadListChangePlayerMoneyRanking), path = "Assets/Res/UI/Prefab/News/UINewsHeadListChangePlayerMoneyRanking.prefab")]
    public class UINewsHeadListChangePlayerMoneyRanking : UINewsPlayerCommonRank
    {
        private GameObject mGoRankinfo;

        public UINewsHeadListChangePlayerMoneyRanking(){}
        public UINewsHeadListChangePlayerMoneyRanking(GameObject go) { GameObject = go; }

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
