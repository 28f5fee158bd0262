/*
 * A bubble tip that shows one calendar activity: its icon, name, time span, description and
 * preview rewards, plus either a goto button or an unlock hint. Refresh fills it from the activity
 * config and live activity state each time it is shown. It then makes the bubble follow the
 * caller's RectTransform. Tapping goto opens the activity panel and closes the bubble, and a tap
 * on the touch layer just closes it.
 */
using GameEvent;
using GameCommon.Cfg;
using UnityEngine;

namespace UI
{
    
    /// <summary>
    /// Input for the bubble; Refresh reads calendarData for ids and times, and rectTransform as the
    /// anchor to follow.
    /// </summary>
    public class UIActvBubbleData : UIData
    {
        public ActivityCalendarData calendarData;
        public Vector3 pos;
        public ArrowDir arrowDir;
        public RectTransform rectTransform;
    }

    [GameCommon.Identifier(-1611317393)]
    [UIDescribe("Assets/Res/UI/Prefab/Common/UIActvBubble.prefab", nameof(UILayer.Window), UILabel.Window)]
    public class UIActvBubble: UIBase<UIActvBubbleData>
    {
        protected GameObject mGoRewardList;
        protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageIcon;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTitle;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTime;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtDesc;
        protected ChildGroupController mChildGroupControllerItemList;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtUnlockCondition;
        protected GameObject mBtnBtnGoto;
        protected GameObject mBtnTouch;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        private void OnAutoLoad()
        {
            mGoRewardList = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Touch/Root/RewardList");
            mAutoFollowBubbleTipRoot = GARBEZO.GameObjectExtensions.GetComponent<AutoFollowBubbleTip>(this.GameObject, "Touch/Root");
            mGARBEZOImageIcon = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(this.GameObject, "Touch/Root/Title/icon");
            mGARBEZOTextTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Touch/Root/Title/txt");
            mGARBEZOTextTxtTime = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Touch/Root/txt_time");
            mGARBEZOTextTxtDesc = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Touch/Root/txt_desc");
            mChildGroupControllerItemList = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(this.GameObject, "Touch/Root/RewardList/viewport/ItemList");
            mGARBEZOTextTxtUnlockCondition = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Touch/Root/txt_UnlockCondition");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch/Root/BtnGoto/BtnGoto", OnBtnBtnGotoTrigger, out mBtnBtnGoto);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Touch", OnBtnTouchTrigger, out mBtnTouch);
        }

        protected override void OnShown()
        {
            base.OnShown();
            Refresh();
        }

        private void Refresh()
        {
            // Config lookups use the calendar's cfgID, while the preview-open check and the goto
            // panel use its activityID.
            CActvOnlineCfg cfg = CActvOnline.I(Data.calendarData.cfgID);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, cfg.ActvIcon);
            this.mGARBEZOTextTitle.text = cfg.ActvName;
            string startTime = UIHelper.FormatTimestamp(Data.calendarData.startTime, detail: 2);
            string endTime = UIHelper.FormatTimestamp(Data.calendarData.endTime, detail: 2);
            // When the span is longer than this threshold, only the start time goes into a
            // localized template; shorter spans show start and end separated by a dash.
            if (Data.calendarData.endTime - Data.calendarData.startTime > 86400000000L)
            {
                mGARBEZOTextTxtTime.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Actv_Calendar_time_1", startTime);
            }
            else
            {
                mGARBEZOTextTxtTime.text = $"{startTime}-{endTime}";
            }
            mGARBEZOTextTxtDesc.text = cfg.ActvDesc;
            var previewEndowItems = Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetPreviewActivityEndowItems(cfg.ID);
            // The reward row is hidden when the preview list is null or empty, since a null Count
            // makes the comparison false.
            this.mGoRewardList.SetActive(previewEndowItems?.Count > 0);
            ItemUnitHelper.RefreshReward(mChildGroupControllerItemList, previewEndowItems);
            long time = GameCommon.GameTime.Time;
            bool bPreOpen = Logic.G.Player.GetMeta<Logic.ActivityMeta>().IsPreviewActivityOpen(Data.calendarData.activityID);
            
            // Both ends are inclusive, so the activity counts as running at exactly its start or
            // end time.
            bool bTime = time >= Data.calendarData.startTime && time <= Data.calendarData.endTime;
            GameCommon.ErrorCode code = Logic.G.Player.GetMeta<Logic.ActivityMeta>().CheckActivityIsUnlock(Data.calendarData.cfgID, out var level);
           
            mGARBEZOTextTxtUnlockCondition.gameObject.SetActive(!code);//未解锁的情况下
            // Goto appears only when the activity is unlocked and is either preview-open or
            // running now.
            mBtnBtnGoto.SetActive( (bPreOpen || bTime) && code);
            // The text is filled even while the label is hidden, using the level returned by the
            // unlock check.
            mGARBEZOTextTxtUnlockCondition.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Actv_Unlock_Lv_tip",level);
            // Follow is started without awaiting it, so Refresh returns at once.
            mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.rectTransform, ArrowDir.YAxis).Forget();
        }

        #region Event
        
        private void OnBtnBtnGotoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Opens the panel first and then closes the bubble.
            UIHelper.OpenActivityPanel(Data.calendarData.activityID);
            this.CloseSelf();
        }
        
        /// <summary>
        /// Tapping the full-screen touch layer closes the bubble without taking any action.
        /// </summary>
        private void OnBtnTouchTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            this.CloseSelf();
        }
        
        #endregion
    }
}
