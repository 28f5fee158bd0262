/*
 * Shows a big news headline announcing that a lair has opened. No content keys are read, so
 * BindData always shows the panel. It fills the headline straight from the config template without
 * arguments.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO.Localization;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(type = typeof(UINewsHeadLairOpen), path = "Assets/Res/UI/Prefab/News/UINewsHeadLairOpen.prefab")]
    public class UINewsHeadLairOpen : INewsBigPrefab
    {
        private GARBEZOText mGARBEZOTextName;
        private GARBEZOImage mGARBEZOImageLair;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadLairOpen(){}
        public UINewsHeadLairOpen(GameObject go) { GameObject = go; }

        private void OnAutoLoad()
        {
            mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("LairIcon/Lair/Name");
            mGARBEZOImageLair = mGo.GetComponent<GARBEZOImage>("LairIcon/Lair");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            //控件加载
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            if(IsActive == false){
                Show();
            }
            // SetContent receives null for the arguments, unlike the template panels that pass a
            // list.
            SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], null);
            // LocalizationMgr.GetText is used instead of Format because there is nothing to
            // substitute into the template.
            mGARBEZOTextTxt.text = LocalizationMgr.GetText(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId]);
            
        }
    }
}
