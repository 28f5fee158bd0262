/*
 * Renders one seasonal research node. Show stores the research id and a tech-tree flag, then
 * RefreshView fills the node from the research and KVK research configs and the player's TechMeta:
 * name, level, stage lock, one of four frame styles, clickability and the researching effect. The
 * click handler reads the same stored id and flag, so Show must run before a click can do
 * anything. Outside tech-tree mode clicks are ignored. Inside it, a node whose stage is not open
 * yet shows a countdown tip, and any other node opens the research popup.
 */
using DG.Tweening;
using GameCommon;
using Const = GameCommon.Const;
using GameCommon.Cfg;
using Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using GameEvent;
using Cysharp.Text;
using Utils;

namespace UI {
    [UINodeDescribe(typeof(GameObject), "Assets/Res/UI/Prefab/Research/KVKResearch/KVKResearchTemplate.prefab")]
    public class KVKResearchTemplate : UIWidget
    {
        #region Auto Generate
        
        private GameObject mGoSuggest;
        private GameObject mGoLevel;
        private GameObject mGoEffect;
        private GameObject mGoBase;
        private GameObject mGoHigh;
        private GameObject mGoCore;
        private GameObject mGoLock;
        private GameObject mGoName;
        private GameObject mGoRoot;
        private GameObject mGoUnlimited;
        private GARBEZOText mTextLevel;
        private GARBEZOImage mImageIconBase;
        private GARBEZOImage mImageIconHigh;
        private GARBEZOImage mImageIconCore;
        private GARBEZOText mTextName;
        private Slider mSliderResearch;
        private GARBEZOText mTextPointRequireBase;
        private GARBEZOText mTextPointRequireHigh;
        private GARBEZOText mTextPointRequireCore;
        private GARBEZOText mTextPointRequireUnlimited;
        private GARBEZOImage mImageIconUnlimited;
        private GARBEZOImage mImageHero;
        private GameObject mBtnClick;

        public KVKResearchTemplate() {}

        public KVKResearchTemplate(GameObject go) {
            GameObject = go;
        }
        
        /// <summary>
        /// Resolves each child by its path under the prefab root and wires the Click child to
        /// OnBtnClickTrigger. It runs once from OnLoad, so these fields are unset until the widget
        /// has loaded.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoSuggest = mGo.FindByFullPath("ImgSuggest");
            mGoLevel = mGo.FindByFullPath("Root/Level");
            mGoEffect = mGo.FindByFullPath("Root/Fx_UITech_Researching");
            mGoBase = mGo.FindByFullPath("Root/Research/Base");
            mGoHigh = mGo.FindByFullPath("Root/Research/High");
            mGoCore = mGo.FindByFullPath("Root/Research/Core");
            mGoLock = mGo.FindByFullPath("Root/Research/Lock");
            mGoName = mGo.FindByFullPath("Root/Name");
            mGoRoot = mGo.FindByFullPath("Root");
            mGoUnlimited = mGo.FindByFullPath("Root/Research/Unlimited");
            mTextLevel = mGo.GetComponent<GARBEZOText>("Root/Level/Txt");
            mImageIconBase = mGo.GetComponent<GARBEZOImage>("Root/Research/Base/Mask/Icon");
            mImageIconHigh = mGo.GetComponent<GARBEZOImage>("Root/Research/High/Mask/Icon");
            mImageIconCore = mGo.GetComponent<GARBEZOImage>("Root/Research/Core/Mask/Icon");
            mTextName = mGo.GetComponent<GARBEZOText>("Root/Name/Txt");
            mSliderResearch = mGo.GetComponent<Slider>("Root/ResearchSlider");
            mTextPointRequireBase = mGo.GetComponent<GARBEZOText>("Root/Research/Base/PointRequire");
            mTextPointRequireHigh = mGo.GetComponent<GARBEZOText>("Root/Research/High/PointRequire");
            mTextPointRequireCore = mGo.GetComponent<GARBEZOText>("Root/Research/Core/PointRequire");
            mTextPointRequireUnlimited = mGo.GetComponent<GARBEZOText>("Root/Research/Unlimited/PointRequire");
            mImageIconUnlimited = mGo.GetComponent<GARBEZOImage>("Root/Research/Unlimited/Mask/Icon");
            mImageHero = mGo.GetComponent<GARBEZOImage>("Root/Research/Core/HeroImg");
            mBtnClick = mGo.FindByFullPath("Root/Click");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnClick, OnBtnClickTrigger);
        }
        
        #endregion

        protected override void OnLoad ()
        {
            OnAutoLoad();
        }
        
        protected override void RegisterEvent ()
        {
        }

        /// <summary>
        /// RegisterEvent adds nothing, so this only clears whatever handlers were registered
        /// against this widget.
        /// </summary>
        protected override void UnregisterEvent ()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Show sets both fields, and RefreshView and OnBtnClickTrigger read them. The flag
        /// switches between tech-tree behaviour and a plain display.
        /// </summary>
        private int mResearchID;
        private bool mIsTechTree;

        /// <summary>
        /// Activates the widget if needed before storing the arguments and redrawing. Calling it
        /// again on a visible widget just redraws with the new id.
        /// </summary>
        public void Show(int researchID,bool isTechTree = false)
        {
            if (!IsActive)
            {
                Show();
            }

            mResearchID = researchID;
            mIsTechTree = isTechTree;

            RefreshView();
        }

        private void RefreshView()
        {
            // Both config lookups must succeed. If either is missing the method returns early, and
            // whatever the widget last showed stays on screen.
            var kvkResearchCfg = CKVKResearchInfo.I(mResearchID);
            if (kvkResearchCfg == null)
            {
                return;
            }
            
            var meta = G.Player.GetMeta<TechMeta>();
            var researchLevel = meta.GetTechLevel(mResearchID);
            // Name
            if (!CResearch.Instance.ResearchInfos.TryGetValue(mResearchID, out var cfg))
            {
                return;
            }
            
            mTextName.text = cfg.ResearchName;
            // Level
            //技能最高等级
            bool isMax = researchLevel >= (CResearch.Instance.MaxLevels.TryGetValue(mResearchID, out int maxLeval) ? maxLeval : 0);
            mTextLevel.text = isMax ? "Text_Max" : LocalizationMgr.Format("Text_KVK_Research_Level", researchLevel, maxLeval);
            // 阶级锁
            var kvkSeasonStage = G.Player.GetMeta<TechMeta>().GetSeasonStage();
            // The stage id built from group and stage maps to a list of research ids. The lock
            // icon appears only on the first id in that list, and only while this research's stage
            // is above the player's current season stage.
            if (CKVKResearchInfo.Instance.GroupInfos.TryGetValue(TechUtils.GenSeasonTechStageId(kvkResearchCfg.GroupID, kvkResearchCfg.Stage), out var cListInt)) {
                var researchPointId = cListInt.Vals.FirstOrDefault();
                mGoLock.SetActive(researchPointId == kvkResearchCfg.ID && kvkResearchCfg.Stage > kvkSeasonStage);
            }
            // Research
            mGoBase.SetActive(false);
            mGoHigh.SetActive(false);
            mGoCore.SetActive(false);
            mGoUnlimited.SetActive(false);
            mTextPointRequireBase.text = string.Empty;
            mTextPointRequireBase.gameObject.SetActive(mIsTechTree);
            mTextPointRequireHigh.text = string.Empty;
            mTextPointRequireHigh.gameObject.SetActive(mIsTechTree);
            mTextPointRequireCore.text = string.Empty;
            mTextPointRequireCore.gameObject.SetActive(mIsTechTree);
            mTextPointRequireUnlimited.text = string.Empty;
            mTextPointRequireUnlimited.gameObject.SetActive(mIsTechTree);
            // Type picks exactly one of four frame styles, and a type outside 1 to 4 leaves all
            // four hidden. A RequireLevel of 0 or less leaves the requirement label empty.
            switch (kvkResearchCfg.Type)
            {
                case 1:
                {
                    mGoBase.SetActive(true);
                    if(kvkResearchCfg.RequireLevel > 0)
                        mTextPointRequireBase.text = $"{kvkResearchCfg.RequireLevel}";
                    UIHelper.SetImageWithDisplayKey(mImageIconBase, cfg.DisplayKey, false);
                    break;
                }
                case 2:
                {
                    mGoHigh.SetActive(true);
                    if(kvkResearchCfg.RequireLevel > 0)
                        mTextPointRequireHigh.text = $"{kvkResearchCfg.RequireLevel}";
                    UIHelper.SetImageWithDisplayKey(mImageIconHigh, cfg.DisplayKey, false);
                    break;
                }
                case 3:
                {
                    mGoCore.SetActive(true);
                    if(kvkResearchCfg.RequireLevel > 0)
                        mTextPointRequireCore.text = $"{kvkResearchCfg.RequireLevel}";
                    UIHelper.SetImageWithDisplayKey(mImageIconCore, cfg.DisplayKey, false);
                    // Core nodes may carry a hero portrait, and an empty SpecialHeroImg hides it.
                    if (string.IsNullOrEmpty(kvkResearchCfg.SpecialHeroImg))
                    {
                        mImageHero.gameObject.SetActive(false);
                        break;
                    }
                    mImageHero.gameObject.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mImageHero, kvkResearchCfg.SpecialHeroImg, false);
                    break;
                }
                case 4:
                {
                    mGoUnlimited.SetActive(true);
                    if(kvkResearchCfg.RequireLevel > 0)
                        mTextPointRequireUnlimited.text = $"{kvkResearchCfg.RequireLevel}";
                    UIHelper.SetImageWithDisplayKey(mImageIconUnlimited, cfg.DisplayKey, false);
                    break;
                }
            }
            mGoLevel.SetActive(true);
            mGoEffect.SetActive(false);
            // In tech-tree mode the node accepts input only when IsUnlockTechWithLevelAny reports
            // it unlocked at level 1. The researching effect shows when the current researching id
            // for this research's group type equals this id.
            if (mIsTechTree)
            {
                var isActive = meta.IsUnlockTechWithLevelAny(mResearchID, 1);
                UIHelper.SetEventEnabled(mGoRoot, isActive);
                
                mGoSuggest.SetActive(false);

                bool showEffect = meta.GetResearchingIds(Utils.TechUtils.GetGroupTypeByResearchId(mResearchID)) == mResearchID;
                mGoEffect.SetActive(showEffect);
            }
            else
            {
                // Outside the tech tree the node always accepts input, but OnBtnClickTrigger still
                // ignores the click.
                UIHelper.SetEventEnabled(mGoRoot, true);
                
                mGoSuggest.SetActive(false);
            }
        }

        private void OnBtnClickTrigger(GameObject go,PointerEventData data)
        {
            // Clicks do nothing unless the node was shown in tech-tree mode.
            if (!mIsTechTree)
            {
                return;
            }
            var cfg = CKVKResearchInfo.I(mResearchID);
            if (cfg == null)
            {
                return;
            }
            var curStage = G.Player.GetMeta<TechMeta>().GetSeasonStage();
            // Stages 1 to 3 map to StartTime1 to StartTime3 of the season's stage config. Any
            // other stage, or a missing config, leaves the offset at 0. The wait is the expedition
            // start time plus that offset minus the current game time; for example, start 1000,
            // offset 500 and now 1200 give 300.
            if (cfg.Stage > curStage)
            {
                var stageInfo = CKVKResearchStageInfo.I(CKvkTemplate.I(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID)?.SeasonTech ?? 0);
                long openTime = 0;
                if (stageInfo != null)
                {
                    if (cfg.Stage == 1) openTime = stageInfo.StartTime1;
                    if (cfg.Stage == 2) openTime = stageInfo.StartTime2;
                    if (cfg.Stage == 3) openTime = stageInfo.StartTime3;
                }
                var tillOpen = G.Player.GetMeta<ExpdMeta>().ExpdStartTime + openTime - GameTime.Time;
                // A stage with no Stage2Tid entry falls back to the dictionary's default value as
                // the title key.
                var stageTitle = LocalizationMgr.Get(Const.TechConst.Stage2Tid.GetValueOrDefault(cfg.Stage));
                UIHelper.PopTips(LocalizationMgr.Format("Text_KVK_Research_Stage_Open_Tips", stageTitle, UIHelper.GetFormatTime(tillOpen, true, true, true)));
                return;
            }
            // A node whose stage is already open shows the research popup for this node's id.
            WndMgr.Show<UITechPopup>(new UITechPopupData(){ResearchID = mResearchID});
        } 
    }
}
