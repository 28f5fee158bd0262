/*
 * Window that warns of a server invasion. It shows the invading and defending servers and a
 * countdown for the activity's current phase, with buttons to close it or open the activity panel.
 * The countdown's completion callback is ShowInvadeState itself, so when one phase's end time
 * passes, the window reads the state again and starts the next phase's countdown. The timer is
 * stopped when the window is hidden.
 */
using GameCommon;
using GARBEZO;
using Activity = GameCommon.Activity;
using UnityEngine;
using UnityEngine.EventSystems;
using GARBEZO.UI;
using GARBEZO.Localization;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/ActvInvasion/UIActvInvasionWarning.prefab", "Window", UILabel.Window)]
    [Identifier(-622442732)]
    public class UIActvInvasionWarning : UIBase<UIActvInvasionWarningData>
    {
        #region 
        private long mActivityId;
        #endregion
        #region
        public UIActvInvasionWarning()
        {

        }
        #endregion
        #region  UI
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTextTime;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextLeftName;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextInvadeTxt;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextRightName;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextDefendTxt;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnBtnGo;
        #endregion

        #region
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.activityId;
            ShowInvadeState();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops the phase countdown so it does not keep running while the window is hidden.
            mGARBEZOTextTextTime.StopTiming();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBtnGoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.OpenActivityPanel(mActivityId);
        }

        /// <summary>
        /// Fills the server names and texts, then picks a localization key by phase: Prepare uses
        /// the start text, Invading and Opening use the progress text, and every other state uses
        /// the end text.
        /// </summary>
        private void ShowInvadeState()
        {
            UIHelper.ShowInvadeServerInfo(mActivityId, mGARBEZOTextLeftName, mGARBEZOTextRightName
                , mGARBEZOTextInvadeTxt, mGARBEZOTextDefendTxt);

            //攻防状态
            mGARBEZOTextTextTime.StopTiming();
            // GetInvadeActivityState also returns the current phase's end time through endTime.
            var state = Activity.ActivityUtils.GetInvadeActivityState(Logic.G.Player.GetMeta<Logic.ActivityMeta>()
                .GetActivityData(mActivityId), out long endTime);

            // Once endTime has been reached there is nothing to count down, so the text is cleared
            // instead of starting a timer.
            if (GameTime.Time < endTime)
            {
                //活动开始前，阶段中，结束
                string str = string.Empty;
                switch (state)
                {
                    case Activity.ActvInvasionState.Prepare:
                        str = "Text_Stage_Time_Start";
                        break;
                    case Activity.ActvInvasionState.Invading:
                    case Activity.ActvInvasionState.Opening:
                        str = "Text_Stage_Time_progress";
                        break;
                    default:
                        str = "Text_Stage_Time_end";
                        break;
                }

                mGARBEZOTextTextTime.StartTiming(endTime, str, null, true, ShowInvadeState);
            }
            else
            {
                mGARBEZOTextTextTime.text = "";
            }
        }

        private void OnAutoLoad()
        {
            mGARBEZOTextTextTime = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Time/text_time");
            mGARBEZOTextLeftName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/ServerInfo/Left/Name");
            mGARBEZOTextInvadeTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/ServerInfo/Left/InvadeTxt");
            mGARBEZOTextRightName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/ServerInfo/Right/Name");
            mGARBEZOTextDefendTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/ServerInfo/Right/DefendTxt");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/BtnGo", OnBtnBtnGoTrigger, out mBtnBtnGo);
        }
        #endregion
    }

    /// <summary>
    /// Open parameters; activityId selects the activity whose servers and phase are shown and whose
    /// panel the Go button opens.
    /// </summary>
    public class UIActvInvasionWarningData : UIData
    {
        #region 
        public long activityId;
        #endregion
    }
}
