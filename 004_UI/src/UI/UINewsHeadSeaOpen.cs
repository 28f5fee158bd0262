/*
 * Shows a daily news headline with fixed text and no player or figures. OnLoad finds only the text
 * label before the shared news setup. BindData shows the panel and writes the cfgId template into
 * both SetContent and the label.
 */
using GARBEZO.Localization;
using UnityEngine;
using GARBEZO;

namespace UI
{
    [UINodeDescribe(typeof(UINewsHeadSeaOpen), "Assets/Res/UI/Prefab/News/UINewsHeadSeaOpen.prefab")]
    public class UINewsHeadSeaOpen : INewsBigPrefab
    {
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadSeaOpen()
        {
        }

        public UINewsHeadSeaOpen(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            if (!IsActive)
            {
                Show();
            }
            
            // SetContent receives null for its argument list.
            SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], null);
            // GetText is used rather than Format because this headline takes no values.
            mGARBEZOTextTxt.text = LocalizationMgr.GetText(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId]);
        }
    }
}
