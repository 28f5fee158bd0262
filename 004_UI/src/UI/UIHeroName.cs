/*
 * Shows a hero's title, name, quality label, quality banners, troop badge and use label for one
 * hero config ID. The widget binds its children in OnLoad, so Show must run after loading. Show
 * stores the ID for the click handler. If a skin is given and its config is found, its name
 * replaces the hero's name. The troop type comes from the player's own copy of the hero when one
 * exists, otherwise from the hero config. When the two differ, a change marker is shown, and
 * clicking the badge pops a bubble tip naming the old and new troop types.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Role/UIHeroName.prefab")]
    public class UIHeroName : UIWidget
    {
        private GameObject            mGoBg3;                   
        private GameObject            mGoChange;                
        private GARBEZOImage              mGARBEZOImageBgName;          
        private GARBEZOText               mGARBEZOTextHeroName;         
        private GARBEZOText               mGARBEZOTextHeroTitle;        
        private GARBEZOText               mGARBEZOTextHeroQuality;      
        private GARBEZOImage              mGARBEZOImageMainLab;         
        private GARBEZOImage              mGARBEZOImageQuality;         
        private GARBEZOImage              mGARBEZOImageUseLab;          
        private UIBubbleTipsBind      mUIBubbleTipsBindUseLab;  
        private GARBEZOText               mGARBEZOTextUseText;          
        private GameObject            mBtnMainLab;              
        /// <summary>
        /// Set by each Show call and read later by OnBtnMainLabTrigger; it stays 0 until Show has
        /// run.
        /// </summary>
        private int                   mHeroCfgID;              

        public UIHeroName()
        {                
        }

        public UIHeroName(GameObject go)
        {
            GameObject = go;
        }

        #region Auto Bind

        /// <summary>
        /// Finds children by path under mGo. The MainLab object serves both as the troop badge
        /// image and as the click target for the troop tip.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoBg3                   = mGo.FindByFullPath("Title/bg3");
            mGoChange                = mGo.FindByFullPath("Label/bg/MainLab/TroopChange");
            mGARBEZOImageBgName          = mGo.GetComponent<GARBEZOImage>("Name");
            mGARBEZOTextHeroName         = mGo.GetComponent<GARBEZOText>("Name/HeroName");
            mGARBEZOTextHeroTitle        = mGo.GetComponent<GARBEZOText>("Title/HeroTitle");
            mGARBEZOTextHeroQuality      = mGo.GetComponent<GARBEZOText>("Quality/HeroQuality");
            mGARBEZOImageMainLab         = mGo.GetComponent<GARBEZOImage>("Label/bg/MainLab");
            mGARBEZOImageQuality         = mGo.GetComponent<GARBEZOImage>("Quality");
            mGARBEZOImageUseLab          = mGo.GetComponent<GARBEZOImage>("Title/bg3/UseLab");
            mUIBubbleTipsBindUseLab  = mGo.GetComponent<UIBubbleTipsBind>("Title/bg3/UseLab");
            mGARBEZOTextUseText          = mGo.GetComponent<GARBEZOText>("Title/bg3/UseText");
            mBtnMainLab              = mGo.FindByFullPath("Label/bg/MainLab");

            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnMainLab, OnBtnMainLabTrigger);
        }

        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Show(int heroCfgID, int dressID = 0)
        {
            // Calls base Show only when the widget is hidden, so calling Show again on a visible
            // widget just rewrites its content.
            if (!IsActive)
            {
                base.Show();
            }

            mHeroCfgID = heroCfgID;

            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg != null)
            {                
                mGARBEZOTextHeroTitle.text               = heroCfg.Title;
                mGARBEZOTextHeroName.text                = heroCfg.Name;
                // The name text and the quality text use the same quality colour. The quality
                // image and the name background use the same banner key.
                mGARBEZOTextHeroName.color               = UIHelper.GetHeroQualityColor(heroCfg.Quality); 
                mGARBEZOTextHeroQuality.text             = UIHelper.GetHeroQualityName(heroCfg.Quality);
                mGARBEZOTextHeroQuality.color            = UIHelper.GetHeroQualityColor(heroCfg.Quality);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageQuality, UIHelper.GetHeroNameBanner(heroCfg.Quality));
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageBgName, UIHelper.GetHeroNameBanner(heroCfg.Quality));
                // Uses the owned hero's SoldierType if the player has a hero with this config ID,
                // otherwise the config default. For an unowned hero the two values are equal, so
                // the change marker stays hidden.
                var soldierType = G.Player.GetMeta<Logic.HeroMeta>().GetHeroWithCfgID(heroCfgID)?.SoldierType ?? heroCfg.Soldier;
                mGoChange.SetActive(soldierType != heroCfg.Soldier);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageMainLab, UIHelper.GetSoldierTypeDk(soldierType));
                UIHelper.SetHeroUseLabel(heroCfgID, mGARBEZOImageUseLab, mGARBEZOTextUseText);       
            }

            // Runs even when the hero config was not found. A skin name only replaces the name
            // text and keeps the quality colour set above.
            var skinCfg = CHeroSkin.I(dressID);
            if (skinCfg != null)
            {
                mGARBEZOTextHeroName.text = skinCfg.Name;    
            }
        }
        
        /// <summary>
        /// Recomputes the troop type at click time instead of caching it, so the tip reflects any
        /// change since Show. When the types match, the click does nothing.
        /// </summary>
        private void OnBtnMainLabTrigger(GameObject go, PointerEventData data)
        {
            var heroCfg = CHero.I(mHeroCfgID);
            if (heroCfg == null)
            {
                return;
            }

            var soldierType = G.Player.GetMeta<Logic.HeroMeta>().GetHeroWithCfgID(mHeroCfgID)?.SoldierType ?? heroCfg.Soldier;
            if(soldierType != heroCfg.Soldier)
            {
                var oldSoldierName = LocalizationMgr.Get(SoldierConst.GetSoldierTypeName(heroCfg.Soldier));
                var newSoldierName = LocalizationMgr.Get(SoldierConst.GetSoldierTypeName(soldierType));
                var content = LocalizationMgr.Format("Text_HeroTroopChange_TroopTips", oldSoldierName, newSoldierName);
                // The tip has an empty title, points upward and is anchored to the badge's
                // RectTransform.
                UIHelper.ShowUIBubbleTip(string.Empty, content, ArrowDir.Top, mBtnMainLab.transform as RectTransform);
            }  
        }
    }
}
