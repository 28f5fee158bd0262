/*
 * Shows the player's research in progress: a template card, a countdown text, a progress slider
 * and the action buttons that apply. ShowResearching stores the research ID and calls RefreshView.
 * RefreshView reads the researching info from TechMeta and hides all four buttons. While time is
 * left it enables Cancel plus either Help or Speedup, and HandleProgress runs the slider tween and
 * countdown; otherwise it enables Finish and fills the slider. ReleaseTween clears the shared
 * tween and timer before each refresh and on unregister, and every button handler acts on the
 * stored mResearchID.
 */
using GameCommon;
using GameEvent;
using DG.Tweening;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using Utils;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/Research/ResearchingWidget.prefab")]
    public class ResearchingWidget : UIWidget
    {
        private GameObject mGoResearchTemplate;
        private GameObject mGoKVKResearchTemplate;
        private Slider mSliderTime;
        private GARBEZOText mTextLeftTime;
        private GameObject mBtnFinish;
        private GameObject mBtnSpeedup;
        private GameObject mBtnHelp;
        private GameObject mBtnCancel;

        /// <summary>
        /// Holds the running slider animation so ReleaseTween can kill it before a new one starts.
        /// </summary>
        private Tweener mSliderTimeTween;
        
        private ResearchTemplate mResearchTemplate;      
        private KVKResearchTemplate mKVKResearchTemplate;
           
        
        /// <summary>
        /// Set by ShowResearching and read by RefreshView and every button handler.
        /// </summary>
        private int mResearchID = 0;

        public ResearchingWidget()
        {
        }

        public ResearchingWidget(GameObject go)
        {
            GameObject = go;
        }
        
        /// <summary>
        /// Finds the child objects by path under mGo and attaches the click handlers; OnLoad runs
        /// it first because the template objects it finds are wrapped right after.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoResearchTemplate = mGo.FindByFullPath("Template/ResearchTemplate");
            mGoKVKResearchTemplate = mGo.FindByFullPath("Template/KVKResearchTemplate");
            mSliderTime = mGo.GetComponent<Slider>("TimeSlider");
            mTextLeftTime = mGo.GetComponent<GARBEZOText>("TimeSlider/LeftTime");
            mBtnFinish = mGo.FindByFullPath("BtnFinish");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnFinish, OnBtnFinishTrigger, false);
            mBtnSpeedup = mGo.FindByFullPath("BtnSpeedup");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnSpeedup, OnBtnSpeedupTrigger, false);
            mBtnHelp = mGo.FindByFullPath("BtnHelp");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnHelp, OnBtnHelpTrigger, false);
            mBtnCancel = mGo.FindByFullPath("BtnCancel");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnCancel, OnBtnCancelTrigger, false);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Each template object is wrapped once as a child widget; RefreshView later shows one
            // and hides the other.
            mResearchTemplate = (ResearchTemplate)WidgetContainer.AddSingle<ResearchTemplate>(mGoResearchTemplate);
            mKVKResearchTemplate = (KVKResearchTemplate)WidgetContainer.AddSingle<KVKResearchTemplate>(mGoKVKResearchTemplate);
        }

        protected override void RegisterEvent()
        {
            
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
            // Stops the countdown and the slider tween so neither keeps running after the widget
            // is torn down.
            ReleaseTween();
        }
        
        public void ShowResearching(int researchID)
        {
            // Show runs only when the widget is inactive, so later calls just switch the research
            // and refresh.
            if (!IsActive)
            {
                Show();
            }
            mResearchID = researchID;
            RefreshView();
        }
        
        void RefreshView()
        {
            // All buttons start hidden, and the branches below turn on only the set that fits the
            // current state.
            mBtnFinish.SetActive(false);
            mBtnHelp.SetActive(false);
            mBtnSpeedup.SetActive(false);
            mBtnCancel.SetActive(false);
            TechMeta techMeta = G.Player.GetMeta<TechMeta>();
            alteria.TechResearchingInfo researchingInfo = techMeta.GetTechResearchingInfo(mResearchID);
            int groupType = TechUtils.GetGroupTypeByResearchId(mResearchID);
            // Research IDs of group type 3 use the KVK template, and every other group uses the
            // regular one.
            if (groupType == 3)
            {
                mResearchTemplate.Hide();
                mKVKResearchTemplate.Show(mResearchID, false);
            }
            else
            {
                mResearchTemplate.Show(mResearchID, false, false);
                mKVKResearchTemplate.Hide();
            }
            // Clears any earlier countdown and tween before the new state is chosen.
            ReleaseTween();
            if (techMeta.GetLeftTime(researchingInfo) > 0)
            {
                mBtnCancel.SetActive(true);
                UnionMeta unionMeta = Logic.G.Player.GetMeta<UnionMeta>();
                // Help and Speedup never show together: Speedup appears only when union help
                // cannot be requested for this research.
                if (unionMeta.CheckCanSeekUnionHelp(alteria.UnionHelpType.Research, mResearchID))
                {
                    mBtnHelp.SetActive(true);
                }
                else
                {
                    mBtnSpeedup.SetActive(true);
                }
                HandleProgress(researchingInfo.researchStartTime, researchingInfo.researchEndTime, researchingInfo.researchUpTime);
            }
            else
            {
                mBtnFinish.SetActive(true);
                mSliderTime.value = 1f;
                mTextLeftTime.text = "Text_ToDo_Pop_Soldier_Recruit_Success";
            }
        }

        
        /// <summary>
        /// The effective end is endTime minus speedupTime, so both the time left and the progress
        /// count the speedup as time already passed. For example, start 0, end 10000, speedup 2000
        /// and now 5000 give 3000 left, a slider value of (5000+2000-0)/10000 = 0.7, and a linear
        /// tween to 1 lasting 3000/1000 = 3.
        /// </summary>
        private void HandleProgress(long startTime, long endTime, long speedupTime)
        {
            ReleaseTween();
            long curTime = GameTime.Time;
            long leftTime = endTime - curTime - speedupTime;
            long endTimeStamp = endTime - speedupTime;
            // Counts the text down to the effective end, formats it with FormatTimeStr and hands
            // RefreshView to the timer as its callback.
            UIHelper.StartTiming(mTextLeftTime, endTimeStamp, null, string.Empty, true, RefreshView, UIHelper.FormatTimeStr);
            if (leftTime > 0)
            {
                mSliderTime.value = ((float)(curTime + speedupTime - startTime)) / (endTime - startTime);
                float duration = ((float)leftTime) / 1000;
                mSliderTimeTween = mSliderTime.DOValue(1f, duration).SetEase(Ease.Linear);
            }
            else
            {
                mSliderTime.value = 1f;
                mTextLeftTime.text = "Text_ToDo_Pop_Soldier_Recruit_Success";
            }
        }

        /// <summary>
        /// Accepts a null tween, so it can run repeatedly; setting the field to null keeps a killed
        /// tween from being killed again.
        /// </summary>
        void ReleaseTween()
        {
            UIHelper.StopTiming(mTextLeftTime);
            if (mSliderTimeTween != null)
            {
                mSliderTimeTween.Kill(false);
                mSliderTimeTween = null;
            }
        }
        
        void OnBtnCancelTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowCancelResearchTechBoxTips(mResearchID);
        }
        
        void OnBtnHelpTrigger(GameObject go, PointerEventData data)
        {
            var techMeta = G.Player.GetMeta<TechMeta>();
            // Nothing is requested once the tech has reached its max level.
            if (techMeta.IsTechLevelMax(mResearchID))
            {
                return;
            }

            // Help is asked for the next level, and the end time falls back to 0 when there is no
            // researching info.
            int techLevel = techMeta.GetTechLevel(mResearchID) + 1;
            var researchingInfo = techMeta.GetTechResearchingInfo(mResearchID);
            long endTime = researchingInfo?.researchEndTime ?? 0;

            ErrorCode errCode = G.Player.GetMeta<UnionMeta>().ReqSeekUnionHelp(alteria.UnionHelpType.Research, mResearchID, techLevel, endTime);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errCode);
            }            
        }
        
        void OnBtnSpeedupTrigger(GameObject go, PointerEventData data)
        {
            TechMeta techMeta = Logic.G.Player.GetMeta<TechMeta>();
            var researchingInfo = techMeta.GetTechResearchingInfo(mResearchID);
            // Without researching info there is nothing to speed up, so no popup opens.
            if(researchingInfo == null)
            { 
                return;
            }
            // TotalTime is the full span from start to end, and the gem cost comes from the
            // per-minute research constant.
            UISpeedupData uiData = new UISpeedupData()
            {
                SpeedUpType = (int)alteria.SpeedUpType.Research,
                TotalTime = researchingInfo.researchEndTime - researchingInfo.researchStartTime,
                GemCostPerMinute = GameCommon.Cfg.CConstCfg.Instance.ResearchDiamondPerMinute,
                ExtraInfo = new alteria.SpeedUpExtraInfo() { researchID = mResearchID },
            };
            WndMgr.Show<UISpeedupPopup>(uiData);
        }
        
        void OnBtnFinishTrigger(GameObject go, PointerEventData data)
        {
            var meta = G.Player.GetMeta<TechMeta>();
            // TechMeta does the finishing; this handler only shows an error popup when the result
            // is not success.
            var errorCode = meta.FinishResearchTech(mResearchID);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }
    }
}
