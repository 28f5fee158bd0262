/*
 * Assistance button on the main UI that is visible only while the player has assistance, with a
 * red point counting it. A tip event fills a bubble and sets mShowEndTime. StartShowTips then
 * shows the bubble and hides it again after the remaining time through an awaited delay. Each new
 * start cancels the previous delay through mCts, and hiding the widget cancels it too.
 */
namespace UI
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using GARBEZO;
    using GARBEZO.UI;

    /*AutoGen*/
    [UINodeDescribe(typeof(UIMain), "content/Right_list/Content/Assistance")]
    public class UIMainAssistanceBtn : UIWidget
    {
        protected GameObject mGoUIRallyBubble0;
        protected GARBEZOText mGARBEZOTextTxt00;
        protected GameObject mBtnRoot0;

        private int mAssistancePlayerCount;
        /// <summary>
        /// End time of the bubble in GameTime.Time units; zero or a past time means the bubble is
        /// hidden.
        /// </summary>
        private long mShowEndTime;
        private const int SHOW_TIPS_DURATION = 5000;
        private System.Threading.CancellationTokenSource mCts;

        public UIMainAssistanceBtn()
        {
        }

        public UIMainAssistanceBtn(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        { 
            mGoUIRallyBubble0 = mGo.FindByFullPath("Root/UIRallyBubble");
            mGARBEZOTextTxt00 = mGo.GetComponent<GARBEZOText>("Root/UIRallyBubble/Root/Txt");
            mBtnRoot0 = mGo.FindByFullPath("Root");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnRoot0, OnBtnRoot0Trigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Red point in count mode for the assistance type.
            mBtnRoot0.AddRedPoint(Red.RedPointType.Assistance, redPointMode: Red.RedPointMode.Count);
        }
        protected override void OnShow()
        {
            RefreshRallyBtnVisible();
            // Restarts the bubble timer from the stored end time. For example, a tip set at T ends
            // at T+5000; showing again at T+3000 keeps the bubble and waits the remaining 2000.
            StartShowTips();
        }

        protected override void OnHide()
        {
            base.OnHide();
            if (mCts != null)
            {
                mCts.Cancel();
                mCts.Dispose();
                mCts = null;
            }
        }

        private void StartShowTips()
        {
            // Cancels any running wait so only one delay can reset mShowEndTime.
            if (mCts != null)
            {
                mCts.Cancel();
                mCts.Dispose();
                mCts = null;
            }
            mCts = new System.Threading.CancellationTokenSource();
            StartShowTips(mCts.Token).Forget();
        }

        private async Cysharp.Threading.Tasks.UniTaskVoid StartShowTips(System.Threading.CancellationToken cancellationToken)
        {
            RefreshTipsVisible();
            // An end time already reached leaves the bubble hidden without awaiting.
            if (mShowEndTime <= GameCommon.GameTime.Time)
            {
                return;
            }
            // The remaining time is passed to UniTask.Delay as milliseconds. A second tip cancels
            // this wait and starts a fresh full-length one.
            await Cysharp.Threading.Tasks.UniTask.Delay((int)(mShowEndTime - GameCommon.GameTime.Time), false, cancellationToken: cancellationToken);
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            // Clearing the end time makes RefreshTipsVisible hide the bubble.
            mShowEndTime = 0;
            RefreshTipsVisible();
        }

        private void RefreshTipsVisible()
        {
            mGoUIRallyBubble0.SetActive(GameCommon.GameTime.Time < mShowEndTime);
        }

        private void OnBtnRoot0Trigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            // Opens the reinforcement detail for the player's own city.
            WndMgr.Show<UIAllianceReinforceDetailed>(new UIAllianceReinforceDetailedData
            {
                cityUnitID = Logic.G.CityID,

            });
        }

        /// <summary>
        ///  收到协防回复时 显示气泡提示
        /// </summary>
        private void OnShowRallyAssistanceTip(string playerName)
        {
            mGARBEZOTextTxt00.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Rally_Assistance_Pop_To_Player", playerName);
            //气泡的显示时间是5秒
            mShowEndTime = GameCommon.GameTime.Time + SHOW_TIPS_DURATION;
            StartShowTips();
        }

        private void OnRallyAssistanceCountChanged(int obj)
        {
            mAssistancePlayerCount = obj;
            // RefreshRallyBtnVisible reads the count again, from the city component or, without a
            // city, from UnionMeta, and that value decides visibility.
            RefreshRallyBtnVisible();
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<string>(GameEvent.TEventType.OnShowRallyAssistanceTip, OnShowRallyAssistanceTip, this);
            
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.OnRallyAssistanceCountChanged, OnRallyAssistanceCountChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshRallyBtnVisible()
        {
            mAssistancePlayerCount = 0;
            if (Logic.G.City == null)
            {
                // With no city loaded, the count comes from UnionMeta.AssistanceCount.
                mAssistancePlayerCount = Logic.G.Player.GetMeta<Logic.UnionMeta>().AssistanceCount;
            }
            else
            {
                mAssistancePlayerCount = Logic.G.City?.GetComponent<Map.CityComp>()?.AssistancePlayerCount ?? 0;
            }

            // Hides the whole widget, not just the bubble, when the count is zero.
            GameObject.SetActive(mAssistancePlayerCount > 0);
        }
    }
}
