/*
 * Builds one row of the hero list: it shows a hero's head icon, name and secret collection
 * progress, and reports the hero id through a callback when its go button is tapped. The list
 * window creates each row and calls BindData with a hero config id and the selection callback.
 * OnAutoLoad fetches the row's child widgets by relative path and wires the go button to the
 * stored callback.
 */
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public partial class UIActvHeroSecretList
    {
        [UINodeDescribe(typeof(UIActvHeroSecretList), "Root/Content/LoopVer/Viewpoint/Content/HeroUnit")]
        private partial class HeroUnit : UIWidget
        {
            private int                mHeroCfgId;
            private System.Action<int> mSelectAction;

            public HeroUnit()
            {
            }

            public HeroUnit(GameObject go)
            {
                GameObject = go;
            }
            
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void BindData(int heroCfgId, System.Action<int> selectAction)
            {
                // The id and callback are stored before the config check, so the go button still
                // reports this id even when the hero config is missing and the visuals are left
                // unchanged.
                mHeroCfgId   = heroCfgId;   
                mSelectAction = selectAction;
                var pCfg = CHero.I(mHeroCfgId);
                if (pCfg == null)
                {
                    return;
                }
                UIHelper.SetImageWithDisplayKey(GARBEZOImageIcon, pCfg.DKHeadIcon);
                GARBEZOTextTextTitle.text = pCfg.Name;
                // GetHeroSecretNum returns a collected/total pair for this hero; both numbers fill
                // the localized collection text, for example 2 and 5 for a hero with two of five
                // secrets.
                var (collectNum, collectTotal) = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetHeroSecretNum(mHeroCfgId);
                GARBEZOTextTextTitle1.text = LocalizationMgr.Format("Text_HeroSecret_HeroList_CollectNum", collectNum, collectTotal);
            }

            private void OnBtnBtnGoTrigger(GameObject go, PointerEventData data)
            {
                // Reports the id stored by the most recent BindData, so a reused row always
                // reports the hero it currently shows.
                mSelectAction?.Invoke(mHeroCfgId);
            }
        }
    }
    
    public partial class UIActvHeroSecretList
    {
        private partial class HeroUnit
        {
            public GARBEZOImage GARBEZOImageIcon { get; private set; }
            public GARBEZOText GARBEZOTextTextTitle { get; private set; }
            public GARBEZOText GARBEZOTextTextTitle1 { get; private set; }
            public GameObject BtnBtnGo { get; private set; }

            private void OnAutoLoad()
            {
                GARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("iconbg/icon");
                GARBEZOTextTextTitle = mGo.GetComponent<GARBEZOText>("text_title");
                GARBEZOTextTextTitle1 = mGo.GetComponent<GARBEZOText>("text_title (1)");
                BtnBtnGo = mGo.FindByFullPath("BtnGo");
                // The click listener sits on the BtnGo child only, not on the whole row.
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.BtnBtnGo, OnBtnBtnGoTrigger);
            }
        }
    }
}
