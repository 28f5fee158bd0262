/*
 * Widget for the pirate invasion warning, with two phases. Before the battle window it counts down
 * to the start time, with a slider that spans from loop start. Inside the window it counts down to
 * the end time, using the duration-warning slider and the effect. A player pirate-invasion refresh
 * event calls BindData, which shows or hides the widget, and showing runs Refresh. Each countdown
 * calls Refresh again when it ends, so the widget moves to the next phase.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Building/UIPirateInvasionWarning.prefab")]
    public class UIPirateInvasionWarning : UIWidget
    {
        private GameObject mGoEffect;
        private GameObject mGoDurationWarning;
        private Slider mSliderTimeSlider;
        private GARBEZOText mGARBEZOTextTitle;
        private GARBEZOSlider mGARBEZOSliderDurationWarning;
        private GARBEZOText mGARBEZOTextTime;
        private GameObject mBtnRoot;

        public UIPirateInvasionWarning()
        {
        }

        public UIPirateInvasionWarning(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // BindData is bound directly as the handler, so every refresh event re-checks
            // visibility.
            EventMgr.I.RegisterEvent(TEventType.RefreshPlayerPirateInvasion, BindData, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Stops the countdown so the text's timer is not left running while the widget is
            // hidden.
            UIHelper.StopTiming(mGARBEZOTextTime);
        }

        #region BindData

        public void BindData()
        {
            var isShow = G.Player.GetMeta<PirateInvadeMeta>().IsShowPirateInvade;
            if (!isShow)
            {
                Hide();
                return;
            }
            Show();
        }

        protected override void OnShow()
        {
            base.OnShow();
            Refresh();
        }

        private void Refresh()
        {
            var pirateInvadeMeta = G.Player.GetMeta<PirateInvadeMeta>();
            var battleEndTime = pirateInvadeMeta.BattleEndTime;
            var battleStartTime = pirateInvadeMeta.BattleStartTime;
            // Stopping first keeps a single timer on the text, since Refresh also runs from the
            // timers' own onEnd.
            UIHelper.StopTiming(mGARBEZOTextTime);
            // Both bounds are inclusive. Example: with loop start 1000, battle start 1600, end
            // 1900 and time 1200, the else branch counts down to 1600 on a slider spanning 600. At
            // time 1700 the first branch counts down to 1900.
            var isShowDurationWarning = battleEndTime >= GameTime.Time && battleStartTime <= GameTime.Time;
            if (isShowDurationWarning)
            {
                UIHelper.StartTiming(mGARBEZOTextTime, battleEndTime, slider: mGARBEZOSliderDurationWarning, sliderDuration: CConstCfg.Instance.PirateInvasionWarningDutationTime, onEnd: Refresh);
            }
            else
            {
                var loopStart = pirateInvadeMeta.LoopStartTime;
                UIHelper.StartTiming(mGARBEZOTextTime, battleStartTime, slider: mSliderTimeSlider, sliderDuration: battleStartTime - loopStart, onEnd: Refresh);
            }
            // The duration-warning parts show in one phase, and the title and time slider show in
            // the other.
            mGoDurationWarning.SetActive(isShowDurationWarning);
            mGoEffect.SetActive(isShowDurationWarning);
            mGARBEZOTextTitle.gameObject.SetActive(!isShowDurationWarning);
            mSliderTimeSlider.gameObject.SetActive(!isShowDurationWarning);
        }
        #endregion

        private void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.PopTips("Text_Pirate_Invasion_Warning_Btn_Desc");
        }

        private void OnAutoLoad()
        {
            mGoEffect = GameObject.FindByFullPath("Root/Effect");
            mGoDurationWarning = GameObject.FindByFullPath("Root/DurationWarning");
            mSliderTimeSlider = GameObject.GetComponent<Slider>("Root/TimeSlider");
            mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Title");
            mGARBEZOSliderDurationWarning = GameObject.GetComponent<GARBEZOSlider>("Root/DurationWarning");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Time");
            mBtnRoot = GameObject.FindByFullPath("Root");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
        }
    }
}
