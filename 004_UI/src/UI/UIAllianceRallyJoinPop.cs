/*
 * Shows a pop-up for turning automatic rally joining against monsters on or off, with a slider
 * showing the current auto-join period. Showing the panel and each settings receipt both call
 * Refresh, which redraws the countdown and chooses which of two toggle buttons is visible. The
 * toggle buttons only send a request; the panel updates when the RallyAutoUpdateSettingReceipt
 * event comes back.
 */
using alteria;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using static GARBEZO.Common;
using GARBEZO.Localization;
using UnityEngine.SceneManagement;

namespace UI
{
    [GameCommon.Identifier(-343815456)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceRallyJoinPop.prefab", "Window", default(UILabel))]
    public class UIAllianceRallyJoinPop : UIBase
    {
        protected GARBEZOText mConfirmText;
        protected Slider mSliderSlider;
        protected GARBEZOText mTextTxtTime;
        protected GameObject mBtnBtnJoinClose;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnBtnJoinOpen;

        private void OnAutoLoad()
        {
            this.mConfirmText = this.GameObject.GetComponent<GARBEZOText>("CentreOther/Animation/BtnJoinClose/Text");
            this.mSliderSlider = this.GameObject.GetComponent<Slider>("CentreOther/Animation/Content/Slider");
            this.mTextTxtTime = this.GameObject.GetComponent<GARBEZOText>("CentreOther/Animation/Content/Slider/TxtTime");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "CentreOther/Animation/BtnJoinClose", this.OnBtnBtnJoinCloseTrigger, out this.mBtnBtnJoinClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "CentreOther/Animation/Title/BtnClose", this.OnBtnBtnCloseTrigger, out this.mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "CentreOther/Animation/BtnJoinOpen", this.OnBtnBtnJoinOpenTrigger, out this.mBtnBtnJoinOpen);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            Refresh();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        private void Refresh()
        {
            RefreshSlider();
            RefreshButton();
        }


        private void RefreshSlider()
        {
            var startTime = Logic.G.Player.GetMeta<UnionMeta>().AutoRallyStartTime;
            var autoRallyCd = CConstCfg.Instance.RallyAutoJoinTime;
            // Any running timer on the text is stopped first, so repeated refreshes do not leave
            // several countdowns writing to it.
            UIHelper.StopTiming(mTextTxtTime);
            // A start time of zero, or more than RallyAutoJoinTime elapsed, means no period is
            // running: the slider is full and the text shows the whole period. Example: start
            // 1000, period 300, now 1100 gives 100 elapsed, so a countdown to 1300 starts. At 1301
            // the full state shows, and exactly 300 elapsed still counts as running.
            if (startTime == 0 || (GameCommon.GameTime.Time - startTime) > autoRallyCd)
            {
                mSliderSlider.value = 1;
                mTextTxtTime.text = UIHelper.GetFormatTime(autoRallyCd);
            }
            else
            {
                // Counts down to start plus period, moves the slider across the same span, and
                // takes Refresh as one of its callbacks.
                UIHelper.StartTiming(mTextTxtTime, startTime + autoRallyCd, null,
                    null, true, Refresh, null, true, 1, mSliderSlider, autoRallyCd);
            }
        }


        private void RefreshButton()
        {
            // Only one button is visible: the close button while auto rally is on, the open button
            // while it is off.
            mBtnBtnJoinClose.SetActive(Logic.G.Player.GetMeta<UnionMeta>().IsAutoRallyOpen);
            mBtnBtnJoinOpen.SetActive(!Logic.G.Player.GetMeta<UnionMeta>().IsAutoRallyOpen);
        }

        private void OnBtnBtnJoinCloseTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Both buttons send only the Monster target type; the flag is false here to turn it
            // off and true in the open handler.
            Logic.G.Player.GetMeta<UnionMeta>().ReqRallyAutoUpdateReq(new List<AutoRallyTargetType>() { AutoRallyTargetType.Monster }, false);
        }

        private void OnBtnBtnJoinOpenTrigger(GameObject arg0, PointerEventData arg1)
        {
            Logic.G.Player.GetMeta<UnionMeta>().ReqRallyAutoUpdateReq(new List<AutoRallyTargetType>() { AutoRallyTargetType.Monster }, true);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Both arguments are ignored; the panel rereads everything from UnionMeta.
        /// </summary>
        private void OnRallyAutoUpdateSettingReceipt(long startTime, List<AutoRallyTargetType> typs)
        {
            Refresh();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long ,List<AutoRallyTargetType>>(GameEvent.TEventType.RallyAutoUpdateSettingReceipt,OnRallyAutoUpdateSettingReceipt, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
    }
}
