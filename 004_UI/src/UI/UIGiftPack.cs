/*
 * Drives one entrance button in the main UI's left list, which can stand for a gift pack, an
 * activity, the black market, a weekly card, a chain pack, a group activity or a page gift.
 * BindData stores the entry data and, switching on its ItemType, sets the node name, icon, label,
 * an optional countdown and a red point. When a countdown ends, OnTimeEnd fires a refresh event
 * with an id chosen per kind. A click opens the window that matches the kind. The registered event
 * handlers all read the stored data, so BindData has to run before those events arrive.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using DG.Tweening;

using GARBEZO;
using GARBEZO.UI;
using GameEvent;
using GameCommon;
using Const = GameCommon.Const;
using Cfg = GameCommon.Cfg;
using GameCommon.Cfg;
using Logic;
using alteria;
using Red;

namespace UI
{
    /// <summary>
    /// Binds this widget to the pack template node inside UIMain at the given path.
    /// </summary>
    [UINodeDescribe(typeof(UIMain), "content/Left_list/Entrance/pack_template")]
    public class UIGiftPack : UIWidget
    {
        /// <summary>
        /// mGoRoot and mBtnPackItem both resolve to "Root": the first is toggled for visibility,
        /// the second receives clicks.
        /// </summary>
        private GameObject mGoRoot = null;
        private GARBEZOImage mGARBEZOImageIcon = null;
        private GARBEZOText mGARBEZOTextTime = null;
        private GARBEZOText mTextName = null;
        private GameObject mBtnPackItem = null;

        /// <summary>
        /// Set by BindData and read by every handler and the click callback.
        /// </summary>
        private UILeftPartPackData mUIData = null;

        public UIGiftPack() { }

        /// <summary>
        /// Wraps an existing GameObject, such as a copy of the template node.
        /// </summary>
        public UIGiftPack(GameObject go) { base.GameObject = go; }

        private void OnAutoLoad()
        {
            mGoRoot = mGo.FindByFullPath("Root");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Root/Icon");
            mGARBEZOTextTime = mGo.GetComponent<GARBEZOText>("Root/Txt/Time");
            mTextName = mGo.GetComponent<GARBEZOText>("Root/Txt/Name");
            mBtnPackItem = mGo.FindByFullPath("Root");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnPackItem, OnBtnPackItemTrigger, false);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnHide()
        {
            // Stops the countdown so it does not keep updating the text while hidden.
            UIHelper.StopTiming(mGARBEZOTextTime);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // All three handlers are registered with this widget as owner, which lets
            // UnregisterEvent remove them with one call.
            EventMgr.I.RegisterEvent<LeftPartItemType, bool>(TEventType.RefreshUIGiftPack, OnRefreshGoVisible, this);
            EventMgr.I.RegisterEvent<long>(TEventType.PlayPackTipAnim, OnPlayPackTipAnim, this);
            EventMgr.I.RegisterEvent<int>(TEventType.RefreshRedPointGroupActivity, OnRefreshRedPointGroupActivity, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefreshGoVisible(LeftPartItemType leftPartItemType, bool visible)
        {
            // Only entries of the matching kind react, and they toggle the whole node rather than
            // just Root.
            if (mUIData.ItemType == leftPartItemType)
            {
                mGo.SetActive(visible);
            }
        }

        private void OnPlayPackTipAnim(long packID)
        {
            // Only a page-gift entry answers, by reporting its world position as the animation
            // target; the pack id is not used.
            if (mUIData.ItemType == LeftPartItemType.PageGiftItem)
            {
                EventMgr.I.FireEvent<Vector3>(TEventType.PlayPackTipAnimSetTargetPos, mGo.transform.position);
            }
        }

        private void OnRefreshRedPointGroupActivity(int cfgID)
        {
            // Both conditions must hold; with no ActivityData the null-conditional comparison is
            // false and nothing is added.
            if (mUIData.ActivityData?.CfgId == cfgID && mUIData.ItemType == LeftPartItemType.GroupActivityItem)
            {
                mGo.AddRedPoint(RedPointType.GroupActivity, cfgID, redPointMode: RedPointMode.Point);
            }
        }

        public void BindData(UILeftPartPackData data)
        {
            mUIData = data;
            // Stopping the old timer and clearing the text matters because an entry can be rebound
            // to other data; kinds that start no countdown leave the text empty.
            UIHelper.StopTiming(mGARBEZOTextTime);
            mGARBEZOTextTime.text = string.Empty;

            switch (mUIData.ItemType)
            {
                case LeftPartItemType.GiftItem:
                    {
                        mGoRoot.SetActive(true);
                        int packID = mUIData.GiftData.CurCfgID;
                        var giftInfo = mUIData.GiftData.GiftInfoData;
                        // A zero config id together with an ark flag takes the ark path, named by
                        // the gift's own ID. Any other case, including missing gift info, goes
                        // through the pack config. The "== true" check also handles a null
                        // giftInfo.
                        if (packID == 0 && giftInfo?.isArk == true)
                        {
                            long giftId = giftInfo.ID;
                            mGo.name = $"GiftPack_{giftId}";
                            GiftInfo arkInfo = giftInfo;
                            var temp = arkInfo.extraInfo.arkGiftTemplateInfo;
                            UIHelper.SetArkPackGiftInfo(arkInfo.ID, temp, mTextName, mGARBEZOImageIcon);
                        }
                        else
                        {
                            mGo.name = $"GiftPack_{packID}";
                            var packCfg = Cfg.CPack.I(packID);
                            if (packCfg != null)
                            {
                                // A Simplify pack overrides the node name with a fixed name
                                // instead of the per-pack one.
                                if (packCfg.UIType == (int)Const.GiftConst.PackUIType.Simplify)
                                {
                                    mGo.name = "GiftPack_10001";
                                }
                                UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, packCfg.Head, false);
                                mTextName.text = packCfg.Name;
                            }
                        }
                        // Read through the null-checked giftInfo above; with no gift info the
                        // value is -1, so no countdown is shown.
                        long previewEndTime = giftInfo?.previewEndTime ?? -1;
                        // 支持配置-1不显示倒计时
                        if (previewEndTime > GameTime.Time && previewEndTime != GameTime.MaxTimestamp && previewEndTime != -1)
                        {
                            // Besides the -1 case noted above, a MaxTimestamp or an already-past
                            // time also starts no countdown.
                            UIHelper.StartTiming(mGARBEZOTextTime, previewEndTime, onEnd: OnTimeEnd);
                        }
                        // The pack red point is keyed by the gift's ID and is only added when gift
                        // info exists.
                        if (giftInfo != null)
                        {
                            mGo.AddRedPoint(RedPointType.Pack, giftInfo.ID, redPointMode: RedPointMode.Point);
                        }
                    }
                    break;
                case LeftPartItemType.ActivityItem:
                    {
                        mGoRoot.SetActive(true);
                        int activityId = mUIData.ActivityData.CfgId;
                        mGo.name = $"Activity_{activityId}";
                        var actvOnlineCfg = CActvOnline.I(activityId);
                        if (actvOnlineCfg != null)
                        {
                            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, actvOnlineCfg.ActvIcon, false);
                            mTextName.text = actvOnlineCfg.ActvName;
                        }
                        // The name and icon use CfgId, while the red point below is keyed by
                        // ActivityId.
                        if (mUIData.ActivityData.MainShowEndTime > GameTime.Time)
                        {
                            UIHelper.StartTiming(mGARBEZOTextTime, mUIData.ActivityData.MainShowEndTime, onEnd: OnTimeEnd);
                        }

                        mGo.AddRedPoint(RedPointType.Activity, mUIData.ActivityData.ActivityId, redPointMode: RedPointMode.Point);
                    }
                    break;
                case LeftPartItemType.BlackMarketItem:
                    {
                        mGoRoot.SetActive(true);
                        mGo.name = $"BlackMarket";
                        // The label receives this string exactly as written.
                        mTextName.text = "Text_BlackMarket_Unlock_Btn";
                        var functionUnlockData = G.Player.GetMeta<FunctionUnlockMeta>().GetFunctionUnlockTime(Const.FunctionType.BlackMarket);
                        // Unlike the other kinds, this timer is started without OnTimeEnd, so
                        // reaching the unlock time fires no refresh event.
                        if (functionUnlockData > 0 && functionUnlockData > GameTime.Time)
                        {
                            UIHelper.StartTiming(mGARBEZOTextTime, functionUnlockData, null, string.Empty);
                        }
                        // The icon comes from the first preview item of the configured reward; an
                        // empty list leaves the icon untouched.
                        var previewArr = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(CConstCfg.Instance.BMOpenHeroRewardID);
                        if (previewArr.Count > 0)
                        {
                            UIHelper.SetEndowItemBasicInfo(previewArr[0], mGARBEZOImageIcon);
                        }
                    }
                    break;
                case LeftPartItemType.WeekCardItem:
                    {
                        mGoRoot.SetActive(true);
                        mGo.name = $"WeekCard";
                        var packTypeInfoCfg = CPackTypeInfo.I(GameCommon.Const.GiftConst.PACK_TYPE_WEEKLY);
                        if (packTypeInfoCfg != null)
                        {
                            mTextName.text = packTypeInfoCfg.Name;
                            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, packTypeInfoCfg.Icon, false);
                        }
                    }
                    break;
                case LeftPartItemType.ActivityChainPackItem:
                case LeftPartItemType.ChainPackItem:
                    {
                        mGoRoot.SetActive(true);
                        var giftMeta = G.Player.GetMeta<GiftMeta>();
                        // The activity chain kind uses ActivityData's ActivityId. The plain chain
                        // kind has no ActivityData, so it falls back to GiftData.CurGiftID.
                        long activityID = mUIData.ActivityData?.ActivityId ?? mUIData.GiftData.CurGiftID;
                        var activityGiftData = giftMeta.GetGiftInfoByID(activityID);
                        // Missing gift info or a zero ChainCfgID hides Root and returns early, so
                        // no timer, icon or red point is set.
                        if (activityGiftData == null || activityGiftData.ChainCfgID == 0)
                        {
                            mGoRoot.SetActive(false);
                            return;
                        }
                        long endTime = activityGiftData.endTime;
                        // Only a future end time that is not MaxTimestamp starts a countdown here;
                        // there is no -1 check in this branch.
                        if (endTime > GameTime.Time && endTime != GameTime.MaxTimestamp)
                        {
                            UIHelper.StartTiming(mGARBEZOTextTime, endTime, onEnd: OnTimeEnd);
                        }
                        var configData = CChainPack.I(activityGiftData.ChainCfgID);
                        if (configData != null)
                        {
                            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, configData.Icon, false);
                            mTextName.text = configData.Name;
                        }

                        mGo.AddRedPoint(RedPointType.ChainPack, activityID, redPointMode: RedPointMode.Point);
                    }
                    break;
                case LeftPartItemType.GroupActivityItem:
                    {
                        mGoRoot.SetActive(true);
                        int activityId = mUIData.ActivityData.CfgId;
                        mGo.name = $"GroupActivity_{activityId}";
                        var groupActvCfg = CActvGroup.I(activityId);
                        if (groupActvCfg != null)
                        {
                            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, groupActvCfg.MainEntranceIcon, false);
                            mTextName.text = groupActvCfg.MainEntranceName;
                        }
                        var activityMeta = G.Player.GetMeta<ActivityMeta>();
                        var groupActivityEndTime = activityMeta.GetGroupActivityEndTime(activityId);
                        // The group end time is skipped when it is in the past, MaxTimestamp or
                        // -1.
                        if (groupActivityEndTime > GameTime.Time && groupActivityEndTime != GameTime.MaxTimestamp && groupActivityEndTime != -1)
                        {
                            UIHelper.StartTiming(mGARBEZOTextTime, groupActivityEndTime, onEnd: OnTimeEnd);
                        }

                        mGo.AddRedPoint(RedPointType.GroupActivity, mUIData.ActivityData.CfgId, redPointMode: RedPointMode.Point);
                    }
                    break;
                case LeftPartItemType.PageGiftItem:
                    {
                        mGoRoot.SetActive(true);
                        mGo.name = $"PageGift";
                        mTextName.text = "";
                        // -1 marks "none found yet". Each gift whose preview end is in the future
                        // and not MaxTimestamp competes for the earliest time. For example, ends
                        // of now+300, now+120 and MaxTimestamp give now+120.
                        long earliestPreExpireTime = -1;
                        foreach (var giftInfo in data.GiftData.GiftInfos)
                        {
                            if (giftInfo.previewEndTime > GameTime.Time && giftInfo.previewEndTime != GameTime.MaxTimestamp)
                            {
                                if (earliestPreExpireTime == -1)
                                {
                                    earliestPreExpireTime = giftInfo.previewEndTime;
                                }
                                else if (earliestPreExpireTime > giftInfo.previewEndTime)
                                {
                                    earliestPreExpireTime = giftInfo.previewEndTime;
                                }
                            }
                        }
                        if (earliestPreExpireTime != -1)
                        {
                            UIHelper.StartTiming(mGARBEZOTextTime, earliestPreExpireTime, onEnd: OnTimeEnd);
                        }
                        UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, CConstCfg.Instance.MainPackUIBtn, false);
                    }
                    break;
                default:
                    // Unknown kinds hide Root and set a red point of type None.
                    mGoRoot.SetActive(false);
                    mGo.AddRedPoint(RedPointType.None, redPointMode: RedPointMode.Point);
                    break;
            }
        }

        private string OnUpdateFormat(long deltaTime)
        {
            return UIHelper.FormatTimeDDHHMMSS(deltaTime);
        }

        private void OnTimeEnd()
        {
            // The refresh id depends on the kind. Chain, black market, weekly card and page gift
            // entries all fire with 0.
            long id = mUIData.ItemType switch
            {
                LeftPartItemType.GiftItem => mUIData.GiftData.CurCfgID,
                LeftPartItemType.ActivityItem => mUIData.ActivityData.ActivityId,
                LeftPartItemType.GroupActivityItem => mUIData.ActivityData.CfgId,
                _ => 0
            };
            EventMgr.I.FireEvent(TEventType.RefreshPackGiftUI, id);
        }

        private void OnBtnPackItemTrigger(GameObject go, PointerEventData data)
        {
            switch (mUIData.ItemType)
            {
                case LeftPartItemType.GiftItem:
                    {
                        // If the pack config is missing, the UI type is 0. The type is mapped to a
                        // window type through PackTableUIType, and UIPackCommonPop is used when
                        // the type has no entry.
                        var uiType = Cfg.CPack.I(mUIData.GiftData.CurCfgID)?.UIType ?? 0;
                        WndMgr.Show(GameCommon.Const.GiftConst.PackTableUIType.GetValueOrDefault(uiType, typeof(UIPackCommonPop)), mUIData.GiftData);
                        break;
                    }
                case LeftPartItemType.ActivityItem:
                    UIHelper.OpenActivityPanel(mUIData.ActivityData.ActivityId);
                    break;
                case LeftPartItemType.BlackMarketItem:
                    WndMgr.Show<UIBlackMarket>();
                    break;
                case LeftPartItemType.WeekCardItem:
                    WndMgr.Show<UIRecharge>(new UIRechargeData() { mallType = GameCommon.Const.GiftConst.MALL_TYPE_WEEKLY });
                    break;
                case LeftPartItemType.ActivityChainPackItem:
                    WndMgr.Show<UIChainPack>(new UIChainPackData() { activityID = mUIData.ActivityData.ActivityId });
                    break;
                case LeftPartItemType.ChainPackItem:
                    WndMgr.Show<UIChainPack>(new UIChainPackData() { activityID = mUIData.GiftData.CurGiftID });
                    break;
                case LeftPartItemType.GroupActivityItem:
                    // The group activity opens the same activity panel as an activity entry, with
                    // the extra flag set to true.
                    UIHelper.OpenActivityPanel(mUIData.ActivityData.ActivityId, true);
                    break;
                case LeftPartItemType.PageGiftItem:
                    WndMgr.Show<UIPackCommonPop>(mUIData.GiftData);
                    break;
            };
        }
    }
}
