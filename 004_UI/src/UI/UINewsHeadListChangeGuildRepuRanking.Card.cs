/*
 * Builds the alliance reputation ranking change headline. OnLoad finds the "rankinfo" child and
 * stores a UINewsGuildRankinfo widget for it in the inherited mGuildRanking. Data binding is left
 * to UINewsGuildCommonRank.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO.Localization;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(type = typeof(UINewsHeadListChangeGuildRepuRanking), path = "Assets/Res/UI/Prefab/News/UINewsHeadListChangeGuildRepuRanking.prefab")]
    public class UINewsHeadListChangeGuildRepuRanking : UINewsGuildCommonRank
    {
        private GameObject mGoRankinfo;

        public UINewsHeadListChangeGuildRepuRanking(){}
        public UINewsHeadListChangeGuildRepuRanking(GameObject go) { GameObject = go; }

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
