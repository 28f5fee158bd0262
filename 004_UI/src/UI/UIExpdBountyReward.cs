/*
 * Shows the bounty activity's reward track. RefreshView loads every sub-activity entry from
 * ActivityMeta, shows the player's score and the reward refresh countdown, and sizes a looping
 * vertical list. BindItemData then hands each visible row the list and its index. On show, the
 * list scrolls near the first reward that is finished but not yet claimed.
 */
using System;
using System.Collections.Generic;
using Logic;
using GARBEZO;

namespace UI
{
    [GameCommon.IdentifierAttribute(-1229006347)]
    [UIDescribeAttribute("Assets/Res/UI/Prefab/ActvExpdBounty/UIExpdBountyReward.prefab", "Window",UILabel.DownLoad)]
    public class UIExpdBountyReward : UIBase<UIActivityData>
    {
        /// <summary>
        /// RefreshView fills this list from ActivityMeta. It sets the scroll's totalCount and feeds
        /// every bound row.
        /// </summary>
        private List<UISubActivityData> mSubActivityDatas = new();
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;

        protected UnityEngine.GameObject mGoUIBountyRewardItem;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageIcon;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextNum;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTime;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectLoopVerticalScrollRect;
        protected UnityEngine.GameObject mBtnBtnClose;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // 创建滚轮
            LoopScrollFactory.Create<UIBountyRewardItem>(mLoopVerticalScrollRectLoopVerticalScrollRect, mGoUIBountyRewardItem, BindItemData, WidgetContainer);
        }
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            mContentID = GameCommon.Cfg.CActvOnline.I(mActivityCfgId).ContentID;
            // This must come before the scan below, which reads the list RefreshView fills.
            RefreshView();

            // 刷新滚轮
            var maxIndex = 0;
            // Finds the first finished but unclaimed reward. The index stays 0 when there is none.
            for (var i = 0; i < mSubActivityDatas.Count; i++)
            {
                if (mSubActivityDatas[i].Finished && !mSubActivityDatas[i].Received)
                {
                    maxIndex = i;
                    break;
                }
            }
            // Starts the list two rows above that entry, kept between 0 and Count - 5. Example:
            // with 12 rewards and the first claimable at 9, the start is 7. At 11 the start is 9,
            // capped to 7. At 1 the start is -1, raised to 0.
            mLoopVerticalScrollRectLoopVerticalScrollRect.RefreshCells(
                Math.Clamp(maxIndex - 2, 0, Math.Max(0, mSubActivityDatas.Count - 5)));
        }
        protected override void OnHidden()
        {
            base.OnHidden();
            UIHelper.StopTiming(mGARBEZOTextTime);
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
        /// <summary>
        /// Passes the whole list and the index rather than one entry. Indexes outside the list are
        /// skipped.
        /// </summary>
        private void BindItemData(UIBountyRewardItem model, int index)
        {
            if (index < 0 || index >= mSubActivityDatas.Count)
            {
                return;
            }
            // 绑定奖励
            model.BindData(mActivityId, mSubActivityDatas, index);
        }
        private void RefreshView()
        {
            var meta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
            // The list is emptied before ActivityMeta refills it by reference.
            mSubActivityDatas.Clear();
            var activityItem = meta.GetActivityData(mActivityId);
            meta.GetSubActivityData(mActivityId, ref mSubActivityDatas);
            // 积分
            UIHelper.SetLongText(mGARBEZOTextNum, activityItem.progressScore);
            // 奖励刷新倒计时
            UIHelper.StopTiming(mGARBEZOTextTime);
            mGARBEZOTextTime.gameObject.SetActive(false);
            if (activityItem.bountyData != null)
            {
                mGARBEZOTextTime.gameObject.SetActive(true);
                UIHelper.StartTiming(mGARBEZOTextTime, activityItem.bountyData.playerRewardRefreshTime, "Text_Bounty_Task_Expiration_Time");
            }
            
            // The count is set before RefreshCells, so the scroll rebinds exactly the rows that
            // exist now.
            mLoopVerticalScrollRectLoopVerticalScrollRect.totalCount = mSubActivityDatas.Count;
            mLoopVerticalScrollRectLoopVerticalScrollRect.RefreshCells();
        }
        private void OnBtnBtnCloseTrigger (UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data){
            CloseSelf();
        }
        /// <summary>
        /// Looks up children by fixed prefab paths and wires the close button's click.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIBountyRewardItem = GameObject.FindByFullPath("Animation/Content/Reward/Loop Vertical Scroll Rect/Viewport/UIBountyRewardItem");
            mGARBEZOImageIcon = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Animation/Content/Top/Score/Integral/Icon");
            mGARBEZOTextNum = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Animation/Content/Top/Score/Integral/Icon/Num");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Animation/Content/Top/Time");
            mLoopVerticalScrollRectLoopVerticalScrollRect = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Animation/Content/Reward/Loop Vertical Scroll Rect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Animation/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
    }
}
