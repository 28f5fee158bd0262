/*
 * Shows one research slot in a to-do list. Show stores a research ID and a group type, and Refresh
 * redraws the slot from the player's TechMeta in one of three states: empty, counting down, or
 * finished. The countdown on the slider text is started in Refresh and stopped on every Refresh
 * and on hide, so only one timer drives that text. The buttons either open a research window
 * chosen by the group type or ask TechMeta to finish the research.
 */
using Logic;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GameCommon;
using GameCommon.Const;
using System;
using Utils;

namespace UI
{    
    /// <summary>
    /// UIToDoTechUnit
    /// </summary>
    [UINodeDescribe(typeof(UIToDoList), "Root/List/Viewpoint/Content/TechRoot/Content/UIToDoTechUnit")]
    public class UIToDoTechUnit : UIWidget
    {
        //------------------------------------------------
        // Attribute IDs
        //------------------------------------------------
        UnityEngine.UI.Slider mSliderResearch;
        GARBEZOText mTextSliderResearch;
        GARBEZOText mTextTechStateTitle;
        GARBEZOText mTextTechStateDesc;
        GARBEZOImage mImageTechIcon;
        GameObject mBtnFinish;
        GameObject mBtnTechGo;
        GameObject mBtnTechUse;

        /// <summary>
        /// Zero marks an empty slot with nothing being researched, and Refresh branches on it.
        /// </summary>
        private int mResearchID;
        /// <summary>
        /// When the go button is clicked, this is compared with TechGroupType.KVK to pick which
        /// research window opens.
        /// </summary>
        private int mType;

        //------------------------------------------------
        // Constructors
        //------------------------------------------------
        public UIToDoTechUnit()
        {
        }

        public UIToDoTechUnit(GameObject go)
        {
            GameObject = go;
        }

        //------------------------------------------------
        // IPart API
        //------------------------------------------------
        private void OnAutoLoad()
        {
            mSliderResearch = mGo.GetComponent<UnityEngine.UI.Slider>("Slider");
            mTextSliderResearch = mGo.GetComponent<GARBEZOText>("Slider/RecruitLeftTime");
            mTextTechStateTitle = mGo.GetComponent<GARBEZOText>("TechStateTitle");
            mTextTechStateDesc = mGo.GetComponent<GARBEZOText>("TechStateDesc");
            mImageTechIcon = mGo.GetComponent<GARBEZOImage>("Img/Icon");
            mBtnFinish = mGo.FindByFullPath("Btn/BtnFinish");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnFinish, OnBtnFinishTrigger);
            mBtnTechGo = mGo.FindByFullPath("Btn/UIBtnCommon");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnTechGo, OnBtnTechGoTrigger);
            mBtnTechUse = mGo.FindByFullPath("Btn/UIBtnUse");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnTechUse, OnBtnTechUseTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnHide()
        {
            // Stops the countdown bound to the slider text so it does not keep running while the
            // widget is hidden.
            UIHelper.StopTiming(mTextSliderResearch);
        }

        //------------------------------------------------
        // extend methods
        //------------------------------------------------
        
        public void Show(int researchID, int type)
        {
            mResearchID = researchID;
            mType = type;
            Refresh();
        }

        public void Refresh()
        {
            // Every optional element is hidden and any running countdown is stopped first. Each
            // branch below then turns on only what its state needs, and nothing carries over from
            // the previous state.
            mBtnTechGo.SetActive(false);
            mBtnFinish.SetActive(false);
            mBtnTechUse.SetActive(false);
            mTextTechStateDesc.gameObject.SetActive(false);
            mSliderResearch.gameObject.SetActive(false);
            UIHelper.StopTiming(mTextSliderResearch);
            if (mResearchID == 0)
            {
                // In an empty slot the title key, the description and the go button are shown, and
                // the slider stays hidden.
                mTextTechStateTitle.text = "Text_slotname_research";
                mTextTechStateDesc.gameObject.SetActive(true);
                mBtnTechGo.SetActive(true);
            }
            else
            {
                string resName = TechUtils.GetResearchName(mResearchID);
                mTextTechStateTitle.text = resName;
                var techMeta = Logic.G.Player.GetMeta<TechMeta>();
                // A positive left time means the research is still running; otherwise the slot is
                // shown as finished.
                var leftTime = techMeta.GetLeftTime(mResearchID);
                mSliderResearch.gameObject.SetActive(true);
                if (leftTime > 0)
                {
                    mBtnTechGo.SetActive(true);
                    // The formatted left time is written at once, so the text is correct before
                    // the timer's first tick.
                    mTextSliderResearch.text = UIHelper.GetFormatTime(leftTime);
                    var techResearchingInfo = techMeta.GetTechResearchingInfo(mResearchID);
                    var startTime = techResearchingInfo?.researchStartTime ?? 0;
                    // The slider spans the whole research. For a start of 100 and an end of 700 it
                    // gets a duration of 600, while the countdown itself runs on the end time
                    // minus the up time.
                    var allLeftTime = (techResearchingInfo?.researchEndTime ?? 0) - startTime;
                    UIHelper.StartTiming(mTextSliderResearch, techResearchingInfo.researchEndTime - techResearchingInfo.researchUpTime, endText: "Text_CountDown_Finish", slider: mSliderResearch, sliderDuration: allLeftTime);
                }
                else
                {
                    // In the finished state the slider is pinned full and only the finish button
                    // is offered.
                    mTextSliderResearch.text = "Text_CountDown_Finish";
                    mSliderResearch.value = 1;
                    mBtnFinish.SetActive(true);
                }
            }
        }

        private void OnBtnFinishTrigger(GameObject go, PointerEventData data)
        {
            // Asks TechMeta to finish the research in this slot. Only a non-success error code
            // gets a visible response here, shown as a tip.
            var err = G.Player.GetMeta<TechMeta>().FinishResearchTech(mResearchID);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(err);
            }
        }

        private void OnBtnTechGoTrigger(GameObject go, PointerEventData data)
        {
            // KVK group slots open the KVK research window; every other type opens the general
            // tech window.
            if (mType == TechGroupType.KVK)
            {
                WndMgr.Show<UIKVKResearchMain>();
            }
            else
            {
                WndMgr.Show<UITech>();
            }
        }

        private void OnBtnTechUseTrigger(GameObject go, PointerEventData data)
        {

        }
    }
}
