/*
 * Builds the recharge window's tab list from the unlocked functions and the player's gift data,
 * then shows one sub-page for the selected tab inside Root/Pages. DealRechargeData fills mShopIDs
 * with (pack type, gift id, pack config id, sort) entries and sorts them. The tab group then asks
 * BindTabData for each index, so list order is tab order. Tab clicks and OnShown call ShowSubShop,
 * which picks a sub-UI either from the pack config's UI type or from the pack type's mall type.
 * Refresh events and gift-related function changes rebuild the list.
 */
namespace UI
{
    using GameCommon.Cfg;
    using alteria;
    using GameCommon;
    using GameEvent;
    using Logic;
    using Red;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GARBEZO;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using Const = GameCommon.Const;

    [Identifier(1903777187)]
    [UIDescribe("Assets/Res/UI/Prefab/Recharge/UIRecharge.prefab", "Window", UILabel.Window)]
    public class UIRecharge : UIBase<UIRechargeData>
    {
        protected GameObject mGoUIRechargeTab;
        protected GameObject mGoPages;
        protected TabGroupController mTabGroupRecharge;
        protected GARBEZOImage mImageBackGround;
        protected GameObject mBtnClose;

        private void OnAutoLoad()
        {
            mGoUIRechargeTab = GameObject.FindByFullPath("Root/TabScroll/Viewport/UIRechargeTab");
            mGoPages = GameObject.FindByFullPath("Root/Pages");
            mTabGroupRecharge = GameObject.GetComponent<TabGroupController>("Root/TabScroll");
            mImageBackGround = GameObject.GetComponent<GARBEZOImage>("Root/BackGround");
            // The out parameter receives the close button node found at that path.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/btn_close", OnBtnCloseTrigger, out mBtnClose);
        }

        public override bool IsInputDataRequired => false;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Registered once on load; the tab group calls BindTabData with each tab index and its
            // UIRechargeTab widget.
            mTabGroupRecharge.AddRefreshBarEvent<UIRechargeTab>(BindTabData);
            mTabGroupRecharge.AddAnyButtonClickEvent(OnClickTab);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The list must be rebuilt before the loop below, since tab indices are positions in
            // mShopIDs.
            RefreshView();
            if (Data.mallType > 0) // 定向商城类型打开
            {
                // For each entry the pack type config is looked up. A type-2 mall entry whose gift
                // config id equals the requested packCfgID switches to its tab and ends the scan.
                // Any other entry whose mall type equals the requested one also switches to its
                // tab and opens its page, and the scan goes on.
                for (int i = 0; i < mShopIDs.Count; i++)
                {
                    var packT = CPackTypeInfo.I(mShopIDs[i].Item1);
                    if (packT == null)
                    {
                        continue;
                    }

                    if (packT.MallType == 2 && mShopIDs[i].Item2 == Data.packCfgID) // 每日礼包
                    {
                        mTabGroupRecharge.SwitchTab(i);
                        ShowSubShop(mShopIDs[i], Data.packCfgID);
                        break;
                    }
                    else if (packT.MallType == Data.mallType)
                    {
                        mTabGroupRecharge.SwitchTab(i);
                        ShowSubShop(mShopIDs[i], Data.packCfgID);
                    }
                }
            }
            else
            {
                // With no requested mall type, a pending daily red point selects the type-7 tab,
                // which DealRechargeData adds for the DailyPack function; if that tab is absent,
                // the default selection stays.
                var count = Singleton<RedPointManager>.Instance.GetRedCount(RedPointType.RechargeDaily);
                if (count > 0)
                {
                    var index = mShopIDs.FindIndex(p => p.Item1 == 7);
                    if (index >= 0)
                    {
                        mTabGroupRecharge.SwitchTab(index);
                    }
                }
            }
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.RefreshRechargeTab, OnRefreshRechargeTab, this);
            EventMgr.I.RegisterEvent<int, bool>(TEventType.FunctionStateChange, OnFunctionStateChange, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Passes this, the owner given to both registrations above.
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefreshRechargeTab()
        {
            RefreshView();
        }

        private void OnFunctionStateChange(int functionID, bool open)
        {
            // Only function ids listed as gift-relevant trigger a rebuild; the open flag itself is
            // not read.
            if(!Const.GiftConst.GiftNeedCheckFunctionTypes.Contains(functionID))
            {
                return;
            }
            RefreshView();
        }

        private void DealRechargeData()
        {
            // Cleared first so each rebuild starts empty and tab indices match the fresh list.
            mShopIDs.Clear();
            var funcMeta = G.Player.GetMeta<FunctionUnlockMeta>();
            if (funcMeta.IsUnlock(Const.FunctionType.RechargeGems))
            {
                // Fixed tabs carry gift id 0 and config id 0; a missing type config gives a sort
                // value of 0.
                var order = CPackTypeInfo.I(5)?.Sort ?? 0;
                mShopIDs.Add((5, 0, 0, order));
            }

            // 推荐礼包
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            // Recommended gifts use their own config id as the pack type and take that type's sort
            // value. Only gifts listed in type 1's Content become tabs, and none are added if type
            // 1 has no config.
            var allRmdGifts = giftMeta.EnumerateGiftInfos(1);
            CPackTypeInfoCfg cfg = CPackTypeInfo.I(1);
            if (cfg != null)
            {
                foreach (var item in allRmdGifts)
                {
                    if (cfg.Content.Contains(item.cfgID))
                    {
                        var order = CPackTypeInfo.I(item.cfgID)?.Sort ?? 0;
                        mShopIDs.Add((item.cfgID, item.ID, item.cfgID, order));
                    }
                }
            }

            // 城外礼包
            var cityOutPackGifts = giftMeta.EnumerateGiftInfos(9);
            // Every gift of type 9 becomes its own tab; all of them share type 9's sort value and
            // are told apart by gift id.
            foreach (var item in cityOutPackGifts)
            {
                var order = CPackTypeInfo.I(9)?.Sort ?? 0;
                mShopIDs.Add((9, item.ID, item.cfgID, order));
            }

            if (funcMeta.IsUnlock(Const.FunctionType.GiftCommon))
            {
                var order = CPackTypeInfo.I(3)?.Sort ?? 0;
                mShopIDs.Add((3, 0, 0, order)); // 礼包 特惠礼包
            }

            if (funcMeta.IsUnlock(Const.FunctionType.WeeklyCard))
            {
                var order = CPackTypeInfo.I(4)?.Sort ?? 0;
                mShopIDs.Add((4, 0, 0, order)); // 周卡
            }

            if (funcMeta.IsUnlock(Const.FunctionType.DailyPack))
            {
                var order = CPackTypeInfo.I(7)?.Sort ?? 0;
                mShopIDs.Add((7, 0, 0, order)); // 每日礼包
            }

            if (funcMeta.IsUnlock(Const.FunctionType.TreatPack))
            {
                var order = CPackTypeInfo.I(8)?.Sort ?? 0;
                mShopIDs.Add((8, 0, 0, order)); // 宠溺礼包
            }

            if (funcMeta.IsUnlock(Const.FunctionType.GrowthFund))
            {
                // With no extra info, allReceived stays false and the tab shows. If
                // allRewardReceived is true but only 2 of 5 reward items are counted as free
                // received, allReceived is reset to false and the tab still shows. The tab is
                // hidden only when both conditions hold.
                var extraInfo = giftMeta.GetGiftExtraInfo(40001);
                var allReceived = extraInfo?.growthFoundInfo.allRewardReceived ?? false;
                if (allReceived && giftMeta.ReceivedFreeGrowthFundRewardCount < extraInfo!.growthFoundInfo.rewardItems.Count)
                {
                    allReceived = false;
                }
                if (!allReceived)
                {
                    var order = CPackTypeInfo.I(6)?.Sort ?? 0;
                    mShopIDs.Add((6, 0, 0, order)); // 成长基金
                }
            }

            // The weekly pack tab uses the weekly gift config id as its pack type and appears only
            // while the current game time is before the end of that config's time cycle.
            if (giftMeta.WeekGiftCfgID > 0 && funcMeta.IsUnlock(Const.FunctionType.WeekPack))
            {
                var weekID = giftMeta.WeekGiftCfgID;

                //在有效期内在显示
                var nowTime = GameTime.Time;
                //- 在有效期内
                var weekPackCfg = CPackWeek.I(weekID);
                if (weekPackCfg == null)
                {
                    return;
                }
                var weekPackCfgEndTime = G.Player.GetMeta<TimeCycleMeta>().GetEndTime(weekPackCfg.Time);
                if (nowTime < weekPackCfgEndTime)
                {
                    var order = CPackTypeInfo.I(weekID)?.Sort ?? 0;
                    mShopIDs.Add((weekID, 0, 0, order)); // 周档礼包
                }
            }
            // Higher sort values come first, and equal sorts fall back to ascending gift id. For
            // example, sorts 20 and 10 put 20 first, and two type-9 entries with gift ids 8 and 3
            // put 3 first.
            mShopIDs.Sort((a, b) =>
            {
                return a.Item4 == b.Item4 ? a.Item2.CompareTo(b.Item2) : b.Item4.CompareTo(a.Item4);
            });
        }

        /// <summary>
        /// The tuple fields are pack type id, gift id, pack config id and sort value, the same
        /// layout ShowSubShop names.
        /// </summary>
        private List<(int, long, int, int)> mShopIDs = new List<(int, long, int, int)>();

        private void RefreshView()
        {
            DealRechargeData();
            // The tab count follows the rebuilt list, and each tab's contents come from
            // BindTabData.
            mTabGroupRecharge.RefreshChildCount(mShopIDs.Count);
        }

        /// <summary>
        /// Tab button with paired normal and selected states; Refresh fills both from the pack type
        /// config and attaches red points.
        /// </summary>
        private class UIRechargeTab : UIWidget
        {
            private GARBEZOText mTextNormal;
            private GARBEZOText mTextSelect;
            private GARBEZOImage mImageTabIconNormal;
            private GARBEZOImage mImageTabIconSelect;
            public UIRechargeTab() { }
            public UIRechargeTab(GameObject go) { GameObject = go; }

            public GARBEZOText TextNormal => mTextNormal;
            public GARBEZOText TextSelect => mTextSelect;
            public GARBEZOImage ImageTabIconNormal => mImageTabIconNormal;
            public GARBEZOImage ImageTabIconSelect => mImageTabIconSelect;

            private void OnAutoLoad()
            {
                mTextNormal = mGo.GetComponent<GARBEZOText>("Normal/Txt");
                mTextSelect = mGo.GetComponent<GARBEZOText>("Select/Txt");
                mImageTabIconNormal = mGo.GetComponent<GARBEZOImage>("Normal/Img");
                mImageTabIconSelect = mGo.GetComponent<GARBEZOImage>("Select/Img");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void Refresh(int packTypeID, long packID, int packCfgID)
            {
                CPackTypeInfoCfg cfg = CPackTypeInfo.I(packTypeID);
                // Unknown pack types keep whatever text and icons the tab already had.
                if (cfg != null)
                {
                    mTextNormal.text = cfg.Name;
                    mTextSelect.text = cfg.Name;
                    UIHelper.SetImageWithDisplayKey(mImageTabIconNormal, cfg.Icon);
                    UIHelper.SetImageWithDisplayKey(mImageTabIconSelect, cfg.Icon);
                }

                // Only the growth fund, weekly card and daily pack types get a type-wide red
                // point, matching the types DealRechargeData adds for those functions.
                switch (packTypeID)
                {
                    case 6:
                        mGo.AddRedPoint(RedPointType.RechargeGrowthFund, redPointMode: RedPointMode.Point);
                        break;
                    case 4:
                        mGo.AddRedPoint(RedPointType.RechargeWeeklyCard, redPointMode: RedPointMode.Point);
                        break;
                    case 7:
                        mGo.AddRedPoint(RedPointType.RechargeDaily, redPointMode: RedPointMode.Point);
                        break;
                }
                // Packs in the buy-task set get a red point keyed by this tab's gift id.
                if (CPack.Instance.NeedTriggerBuyTaskPackIds.Contains(packCfgID))
                {
                    mGo.AddRedPoint(RedPointType.Pack, packID, redPointMode: RedPointMode.Point);
                }
                var giftMeta = G.Player.GetMeta<GiftMeta>();
                // Matches the weekly pack tab, whose pack type is the weekly gift config id.
                if(packTypeID == giftMeta.WeekGiftCfgID)
                {
                    mGo.AddRedPoint(RedPointType.RechargeWeekPreference, redPointMode: RedPointMode.Point);
                }
            }
        }

        private void BindTabData(int index, UIRechargeTab model)
        {
            var shop = mShopIDs[index];
            model.Refresh(shop.Item1, shop.Item2, shop.Item3);
        }       

        private void OnClickTab(int index)
        {
            // Ignores indices outside the current list.
            if (index < 0 || index >= mShopIDs.Count)
            {
                return;
            }

            var shop = mShopIDs[index];
            ShowSubShop(shop);
        }

        /// <summary>
        /// selectID reaches only the mall-type page; tab clicks leave it at 0.
        /// </summary>
        private void ShowSubShop((int PackType, long GiftID, int CfgID, int Sort) shop, int selectID = 0)
        {
            //根据PackID找到是那种商店类型，PackID其实就是GiftCfgID
            CPackCfg cfg = CPack.I(shop.CfgID);
            // The pack config path wins when its UI type maps to a sub-UI. Configs that are
            // missing, have UI type 0 or have an unmapped type fall through to the mall-type path
            // below.
            if (cfg != null && cfg.UIType > 0)
            {
                var giftInfo = G.Player.GetMeta<GiftMeta>().GetGiftInfoByID(shop.GiftID);
                if (Const.GiftConst.PackTableUIType.TryGetValue(cfg.UIType, out var subPath))
                {
                    var subUIdata = new UIPackCommonData
                    {
                        CurCfgID = shop.CfgID,
                        CurGiftID = shop.GiftID,
                        GiftInfoData = giftInfo,
                        HideCloseUI = true
                    };
                    // The sub page is parented under mGoPages, and returning here skips the
                    // mall-type lookup.
                    ShowSub(subPath, mGoPages.transform, subUIdata, IsIndependentShown());
                    return;
                }
            }

            //特殊
            CPackTypeInfoCfg typeCfg = CPackTypeInfo.I(shop.PackType);
            // If neither lookup matches, no page is shown for the tab.
            if (typeCfg != null && Const.GiftConst.MallUIType.TryGetValue(typeCfg.MallType, out var type))
            {
                var uiPathDataSub = new UIRechargeTabData() { PackTypeID = shop.PackType, PackID = shop.GiftID, SelectID = selectID };
                ShowSub(type, mGoPages.transform, uiPathDataSub, IsIndependentShown());
            }
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
