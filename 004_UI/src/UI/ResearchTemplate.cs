/*
 * Draws one research tile that shows either an alliance technology or a personal technology,
 * depending on the isUnionTeck flag passed to Show. Show stores the research ID and mode, then
 * calls RefreshUnionView or RefreshPersonalView. These read the player's UnionMeta or TechMeta
 * plus config to fill the name, icon, level text, lock state and researching effect. In alliance
 * mode, the three registered union events redraw the tile when they concern its research ID. While
 * the tech is being researched, a DOTween tween runs the slider to full and triggers another
 * refresh when it ends. Clicks open a detail popup, but only in tech-tree mode.
 */
using alteria;
using DG.Tweening;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Research/ResearchTemplate.prefab")]
    public class ResearchTemplate : UIWidget
    {
        private int mResearchID;
        private bool mIsTechTree;
        private bool mIsUnionTeck;
        /// <summary>
        /// Tween that moves the research slider to 1. It is kept so it can be killed before a
        /// redraw starts a new one, and when events are unregistered.
        /// </summary>
        private Tweener mSliderTimeTween = null;

        private GameObject mGoSuggest;
        private GameObject mGoLevel;
        private GameObject mGoRoot;
        private GameObject mGoEffect;

        private Slider mSliderResearch;
        private GARBEZOText mTextName;
        private GARBEZOText mTextLevel;
        private GARBEZOText mTextTime;
        private GARBEZOImage mImageIcon;

        private GameObject mBtnClick;

        public ResearchTemplate()
        {
        }

        public ResearchTemplate(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        private void OnAutoLoad()
        {
            mGoSuggest = mGo.FindByFullPath("ImgSuggest");
            mGoLevel = mGo.FindByFullPath("Root/Level");
            mGoRoot = mGo.FindByFullPath("Root");
            mGoEffect = mGo.FindByFullPath("Root/Fx_UITech_Researching");
            mSliderResearch = mGo.GetComponent<Slider>("Root/ResearchSlider");
            mTextName = mGo.GetComponent<GARBEZOText>("Root/Name/Txt");
            mTextLevel = mGo.GetComponent<GARBEZOText>("Root/Level/Txt");
            mTextTime = mGo.GetComponent<GARBEZOText>("Root/ResearchSlider/txt");
            mImageIcon = mGo.GetComponent<GARBEZOImage>("Root/Icon");
            mBtnClick = mGo.FindByFullPath("Root/Click");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnClick, OnBtnClickTrigger, false);
        }

        /// <summary>
        /// The widget is activated first if hidden, and the fields are stored before any refresh
        /// reads them. isTechTree adds lock, recommend and researching state. isUnionTeck defaults
        /// to true, so callers must pass false for a personal tech. A green-arrow red point of type
        /// UnionTechItem is added only for alliance tech in tech-tree mode.
        /// </summary>
        public void Show(int researchID, bool isTechTree = false, bool isUnionTeck = true)
        {
            if (!IsActive)
            {
                Show();
            }

            mResearchID = researchID;
            mIsTechTree = isTechTree;
            mIsUnionTeck = isUnionTeck;

            if (isUnionTeck)
            {
                RefreshUnionView();
                if (mIsTechTree)
                {
                    RedPointComponentHelper.AddRedPoint(mGoRoot, Red.RedPointType.UnionTechItem, researchID, Red.RedPointMode.GreenArrow, true);
                }
            }
            else
            {
                RefreshPersonalView();
            }
        }

        protected override void RegisterEvent()
        {
            // All three handlers return at once for personal tiles and otherwise redraw only when
            // the event's research ID matches mResearchID. The recommend event checks both the new
            // and the old ID, so the tile that gains the suggestion and the tile that loses it
            // both redraw.
            EventMgr.I.RegisterEvent<int, int>(TEventType.OnUpdateUnionTechRecommend, OnUpdateUnionTechRecommend, this);
            EventMgr.I.RegisterEvent<UnionTechResearchingInfo>(TEventType.OnUpdateUnionTechResearching, OnUpdateUnionTechResearching, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnDonateUnionTech, OnDonateUnionTech, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
            // Killing the tween here keeps OnUnionResearchComplete from running after the widget
            // has stopped listening to events.
            ReleaseTween();
        }

        private void OnUpdateUnionTechRecommend(int recommendIDNew, int recommendIDOld)
        {
            if (!mIsUnionTeck)
            {
                return;
            }
            if (mResearchID == recommendIDNew || mResearchID == recommendIDOld)
            {
                RefreshUnionView();
            }
        }

        private void OnUpdateUnionTechResearching(UnionTechResearchingInfo info)
        {
            if (!mIsUnionTeck)
            {
                return;
            }
            if (mResearchID == info.researchID)
            {
                RefreshUnionView();
            }
        }

        private void OnDonateUnionTech(int researchID)
        {
            if (!mIsUnionTeck)
            {
                return;
            }
            if (mResearchID == researchID)
            {
                RefreshUnionView();
            }
        }

        private void RefreshUnionView()
        {
            UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
            UnionTechnology unionTechnology = unionMeta.GetUnionTechnology(mResearchID);
            // With no alliance technology entry for this ID, the tile is left as it was.
            if (unionTechnology == null)
            {
                return;
            }

            // Level 0 is looked up as level 1, so a tech that has not been researched yet still
            // gets a name and icon from the level-1 config.
            GameCommon.Cfg.CUnionResearchCfgCfg researchInfo = GameCommon.Cfg.CUnionResearchCfg.I(Utils.UnionUtils.GenTechID(mResearchID, unionTechnology.level == 0 ? 1 : unionTechnology.level));
            if (researchInfo == null)
            {
                return;
            }
            
            mTextName.text = researchInfo.ResearchName;
            UIHelper.SetImageWithDisplayKey(mImageIcon, researchInfo.DisplayKey);

            // If MaxLevels has no entry for the ID, maxLevel stays 0 and any level counts as max.
            // For example, level 3 with max 5 formats 3 and 5 into Text_Guild_Tech_level, while
            // level 5 with max 5 gives the max text.
            bool isMax = unionTechnology.level >= (GameCommon.Cfg.CUnionResearchCfg.Instance.MaxLevels.TryGetValue(mResearchID, out int maxLevel) ? maxLevel : 0);
            mTextLevel.text = isMax ? "Text_Max" : GARBEZO.Localization.LocalizationMgr.Format("Text_Guild_Tech_level", unionTechnology.level, maxLevel);

            // The old tween is killed and the effect hidden before the state is rebuilt, so a
            // redraw never leaves two tweens driving the slider or a stale effect showing.
            ReleaseTween();
            mGoEffect.SetActive(false);
            if (mIsTechTree)
            {
                // A tech counts as locked when its level 1 is not unlocked, and a locked tile has
                // its events disabled.
                bool isLocked = !unionMeta.IsUnlockTechWithLevel(mResearchID, 1);
                UIHelper.SetEventEnabled(mGoRoot, !isLocked);

                bool isRecommend = unionMeta.RecommendResearchID == mResearchID;
                mGoSuggest.SetActive(isRecommend);

                bool isResearching = unionMeta.ResearchID == mResearchID;
                mGoLevel.SetActive(!isResearching);
                mSliderResearch.gameObject.SetActive(isResearching);
                mGoEffect.SetActive(isResearching);
                if (isResearching)
                {
                    long startTime = unionMeta.ResearchStartTime;
                    long endTime = unionMeta.ResearchEndTime;
                    long upTime = unionMeta.ResearchUpTime;
                    long time = GameCommon.GameTime.Time;
                    // Progress is elapsed time, shifted by ResearchUpTime, over the whole span,
                    // and leftTime divides by 1000 to give the tween seconds. For example, start
                    // 0, end 10000, up 2000 and now 3000 give (3000+2000)/10000 = 0.5 and leftTime
                    // (10000-3000-2000)/1000 = 5, so the slider eases linearly from 0.5 to 1 over
                    // 5 seconds.
                    float progress = (float)(time + upTime - startTime) / (endTime - startTime);
                    mSliderResearch.value = progress;

                    float leftTime = (endTime - time - upTime) / 1000f;

                    // When the tween finishes, OnUnionResearchComplete redraws from UnionMeta,
                    // which decides whether research is still running.
                    mSliderTimeTween = mSliderResearch.DOValue(1, leftTime).SetEase(Ease.Linear)
                        .OnComplete(OnUnionResearchComplete);
                }
            }
            else
            {
                // Outside the tech tree, events stay enabled and the tile shows only the level,
                // with no suggestion, slider or effect.
                UIHelper.SetEventEnabled(mGoRoot, true);
                mGoSuggest.SetActive(false);
                mGoLevel.SetActive(true);
                mSliderResearch.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The finished tween reference is cleared before RefreshUnionView runs, so the
        /// ReleaseTween call inside it has nothing to kill.
        /// </summary>
        private void OnUnionResearchComplete()
        {
            mSliderTimeTween?.Kill();
            mSliderTimeTween = null;

            RefreshUnionView();
        }

        public void ReleaseTween()
        {
            if (mSliderTimeTween != null)
            {
                mSliderTimeTween.Kill();
                mSliderTimeTween = null;
            }
        }

        private void RefreshPersonalView()
        {
            TechMeta meta = G.Player.GetMeta<TechMeta>();
            int techLevel = meta.GetTechLevel(mResearchID);

            // An unknown personal research ID leaves the tile unchanged.
            if (!GameCommon.Cfg.CResearch.Instance.ResearchInfos.TryGetValue(mResearchID, out GameCommon.Cfg.CResearchInfo researchInfo))
            {
                return;
            }
            
            mTextName.text = researchInfo.ResearchName;
            UIHelper.SetImageWithDisplayKey(mImageIcon, researchInfo.DisplayKey);

            bool isMax = techLevel >= (GameCommon.Cfg.CResearch.Instance.MaxLevels.TryGetValue(mResearchID, out int maxLevel) ? maxLevel : 0);
            
            // Group type 1 shows level against max using the guild-tech format, while other groups
            // show only the level using the player-level format.
            string text = Utils.TechUtils.GetGroupTypeByResearchId(mResearchID) == 1
                ? GARBEZO.Localization.LocalizationMgr.Format("Text_Guild_Tech_level", techLevel, maxLevel)
                : GARBEZO.Localization.LocalizationMgr.Format("Text_Player_Lv", techLevel);

            mTextLevel.text = isMax ? "Text_Max" : text;

            ReleaseTween();
            // Personal tiles never show the slider; only the researching effect marks active
            // research.
            mGoLevel.SetActive(true);
            mSliderResearch.gameObject.SetActive(false);

            mGoEffect.SetActive(false);
            if (mIsTechTree)
            {
                bool isLocked = !meta.IsUnlockTechWithLevel(mResearchID, 1);
                UIHelper.SetEventEnabled(mGoRoot, !isLocked);

                mGoSuggest.SetActive(false);

                // Research counts as active when this ID is the one GetResearchingIds returns for
                // the research's group type.
                bool isResearching = meta.GetResearchingIds(Utils.TechUtils.GetGroupTypeByResearchId(mResearchID)) == mResearchID;
                mGoEffect.SetActive(isResearching);
            }
            else
            {
                UIHelper.SetEventEnabled(mGoRoot, true);
                mGoSuggest.SetActive(false);
            }
        }

        private void OnPersonalResearchComplete()
        {
            mSliderTimeTween?.Kill();
            mSliderTimeTween = null;
        }

        /// <summary>
        /// Outside tech-tree mode, clicks do nothing; otherwise the alliance or personal tech popup
        /// opens for this research ID.
        /// </summary>
        private void OnBtnClickTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (!mIsTechTree)
            {
                return;
            }
            
            if (mIsUnionTeck)
            {
                WndMgr.Show<UIAllianceTechPopup>(new UIAllianceTechPopupData()
                {
                    ResearchID = mResearchID
                });
            }
            else
            {
                WndMgr.Show<UITechPopup>(new UITechPopupData()
                {
                    ResearchID = mResearchID
                });
            }
        }
    }
}
