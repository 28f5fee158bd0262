/*
 * Renders one reward box on the guild score activity's reward strip. BindData records the activity
 * and reward config IDs, attaches a red point, and shows the reward item, the received marker and
 * the formatted score threshold. The OnRefreshSubActivityUI handler re-reads the received flag
 * only when both IDs match the bound pair. Tapping the icon claims the reward through ActivityMeta
 * when it can be claimed; otherwise it may pop an insufficient-score tip and then opens a bubble
 * tip for the reward. OnLoad must run before BindData, because it resolves the child nodes that
 * BindData writes to.
 */
using GameEvent;
using GameCommon.Cfg;
using alteria;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// UIActvScoreGuildInternal - RewardItem
    /// </summary>
    public partial class UIActvScoreGuildInternal : UIBase<UIActivityData>
    {
        [UINodeDescribe(typeof(UIActvScoreGuildInternal), "Root/Animation/Content/Reward/Detailed/BoxGroup/Item")]
        private class RewardItem : UIWidget 
        {
            /// <summary>
            /// Set by BindData and read by both handlers, so the refresh filter and the click logic
            /// only act correctly after a bind.
            /// </summary>
            private long mActivityID;
            private int mSubActivityID;
            
            private GameObject mGoReceive = null;
            private ItemUnitView mItemUnitViewUIItemTemplate = null;
            private GARBEZOText mGARBEZOTextNum = null;

            public RewardItem()
            {
            }

            public RewardItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoReceive
            {
                get { return mGoReceive; }
            }

            public ItemUnitView ItemUnitViewUIItemTemplate
            {
                get { return mItemUnitViewUIItemTemplate; }
            }

            public GARBEZOText GARBEZOTextNum
            {
                get { return mGARBEZOTextNum; }
            }

            /// <summary>
            /// Child nodes are resolved first because the click hook below is assigned onto the
            /// ItemUnitView found there.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad(); 
                mItemUnitViewUIItemTemplate.onClick = OnBtnIconTrigger;
            }
            
            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // Every box receives every sub-activity refresh, and OnRefreshSubActivityUI
                // filters by the bound pair, so only the matching box updates; the parent window
                // listens to the same event.
                EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                // One call removes every registration owned by this widget, matching the owner
                // passed when registering.
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }
            
            
            /// <summary>
            /// A reused widget can be bound again, and each call overwrites both IDs and every
            /// displayed value. The sub-activity ID doubles as the reward config ID, and the
            /// received marker comes from ActivityMeta state rather than from the config.
            /// </summary>
            public void BindData(long activityID, int subActivityID)
            {
                // The red point is keyed by its type plus both IDs, so it tracks this specific
                // reward.
                mGo.AddRedPoint(RedPointType.ActivityScoreGuildInternalReward, activityID, subActivityID);
                mActivityID = activityID;
                mSubActivityID = subActivityID;
                var cfg = CActvScoreGuidInternalReward.I(mSubActivityID);
                mItemUnitViewUIItemTemplate.Refresh(cfg.Reward);
                mGoReceive.SetActive(G.Player.GetMeta<ActivityMeta>()
                    .GetSubActivityReceived(mActivityID, mSubActivityID));
                mGARBEZOTextNum.text = UIHelper.ThreeDigitsCommaSeparated(cfg.ScoreCondition);
            }
            
            private void OnRefreshSubActivityUI(long activityID, int subActivityID)
            {
                // Both IDs must match; a refresh for another reward of the same activity is
                // ignored.
                if (activityID != mActivityID ||  mSubActivityID != subActivityID)
                    return;
                
                mGoReceive.SetActive(G.Player.GetMeta<ActivityMeta>().GetSubActivityReceived(mActivityID, mSubActivityID));
            }
            
            /// <summary>
            /// When the reward is claimable the request result goes through CheckErrorCode.
            /// Otherwise the reward's contents are shown in a bubble tip instead.
            /// </summary>
            private void OnBtnIconTrigger(ItemUnitView itemUnitView)
            {
                var meta = G.Player.GetMeta<ActivityMeta>();
                if (meta.CheckCanReceiveActivityReward(mActivityID, mSubActivityID))
                {
                    UIHelper.CheckErrorCode(meta.ReceiveActivityReward(mActivityID, mSubActivityID));
                }
                else
                {
                    var cfg = CActvScoreGuidInternalReward.I(mSubActivityID);
                    // The insufficient-score tip appears only when this meta check passes, and it
                    // is formatted with the config's PersonalConditon value.
                    if(meta.CheckCanShowScoreGuildInternalRedPoint(mActivityID, mSubActivityID))
                        UIHelper.PopTips(LocalizationMgr.Format("Text_Actv_Claim_Score_Insufficient", cfg.PersonalConditon));
                    // The bubble tip anchors to the icon image with a downward arrow; the as-cast
                    // yields null if that transform is not a RectTransform.
                    var rootTrans = itemUnitView.iconImage.transform as RectTransform;
                    WndMgr.Show<UIBubbleTip>(new BubbleTipData
                    {
                        title = "", arrowDir = ArrowDir.Down, rectTransform = rootTrans, rewardID = cfg.Reward,
                    });
                }
            }

            /// <summary>
            /// Paths are relative to the box's own root object.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoReceive = mGo.FindByFullPath("Receive");
                mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
                mGARBEZOTextNum = mGo.GetComponent<GARBEZOText>("Num");
            }
        }
    }
}
