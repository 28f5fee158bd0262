/*
 * Recharge-tab page for a single pack, whose ID comes from the UIRechargeTabData passed in as
 * Data. Each show rebuilds the whole view in RefreshView: the purchase button, a main reward plus
 * a horizontal loop list of the remaining rewards, title, description and background art, an
 * optional countdown to the gift's end time, privileges and the role art. When this pack changes
 * or its countdown ends, the page does not redraw itself but fires RefreshRechargeTab.
 */
using System.Collections.Generic;
using alteria;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [GameCommon.Identifier(-1008360868)]
    [UIDescribe("Assets/Res/UI/Prefab/Recharge/UIRechargePack.prefab", nameof(UILayer.Window), UILabel.Recharge)]
    public class UIRechargePack : UIBase<UIRechargeTabData>
    {
        protected UnityEngine.GameObject mGoUIItemTemplate;
        protected UnityEngine.GameObject mGoDiscount;
        protected UnityEngine.GameObject mGoUIBtnPurchase;
        protected UnityEngine.GameObject mGoTime;
        protected UnityEngine.GameObject mGoUIPrivilege;

        protected GARBEZOImage mImageRole;
        protected GARBEZOText mTextTitle;
        protected GARBEZOText mTextDesc;
        protected GARBEZOText mTextTime;
        protected LoopHorizontalScrollRect mLoopScrollReward;
        protected GARBEZOText mTextLimit;
        protected GARBEZOImage mImageMainBg;
        protected GARBEZOImage mImageMallContentBg;
        protected GARBEZOImage mImageBottomBg;
        protected EffectDisplay mEffectDisplay;
        protected ItemUnitView mItemUnitViewMainItem;

        private UIBtnPurchase mUIBtnPurchase;

        private UIPrivilege mUIPrivilege;

        /// <summary>
        /// Rewards after the first one, in the order GetPackFirstAndEndowItems returns them. Loop
        /// cells read this list by index.
        /// </summary>
        private List<EndowItemData> mEndowItemDatas = new List<EndowItemData>();

        private void OnAutoLoad()
        {
            mGoUIItemTemplate = GameObject.FindByFullPath("Root/Animation/Middle/Content/Loop Horizontal Scroll Rect/Viewport/Content/UIItemTemplate");
            mGoDiscount = GameObject.FindByFullPath("Root/Animation/Middle/Discount");
            mGoUIBtnPurchase = GameObject.FindByFullPath("Root/Animation/Btn/UIBtnPurchase");
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIPrivilege = GameObject.FindByFullPath("Root/Animation/UIPrivilege");
            mImageRole = GameObject.GetComponent<GARBEZOImage>("Root/Animation/BG/Mask/RoleImg");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Title");
            mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Desc");
            mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/text_time");
            mLoopScrollReward = GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Animation/Middle/Content/Loop Horizontal Scroll Rect");
            mTextLimit = GameObject.GetComponent<GARBEZOText>("Root/Animation/Middle/Limit/Txt");
            mImageMainBg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/BG/Img");
            mImageMallContentBg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Middle/Bg");
            mImageBottomBg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/BG");
            mEffectDisplay = GameObject.GetComponent<EffectDisplay>("Root/Animation/BG/Mask/HeroSpine");
            mItemUnitViewMainItem = GameObject.GetComponent<ItemUnitView>("Root/Animation/Middle/Content/MainItem/UIItemTemplate");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            mUIPrivilege = WidgetContainer.AddSingle<UIPrivilege>(mGoUIPrivilege);
            // Loop cells are cloned from mGoUIItemTemplate and filled by ProvideData.
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollReward, mGoUIItemTemplate, ProvideData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            // Stops the countdown that RefreshView may have started.
            mUIBtnPurchase.Hide();
            UIHelper.StopTiming(mTextTime);
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefreshPackGiftUI(long packID)
        {
            // A change to this pack fires RefreshRechargeTab instead of calling RefreshView here.
            if (packID == Data.PackID)
            {
                EventMgr.I.FireEvent(TEventType.RefreshRechargeTab);
            }
        }

        private void RefreshView()
        {
            GiftMeta giftMeta = G.Player.GetMeta<GiftMeta>();
            // The page is keyed by pack ID, but rewards and config are looked up with the gift
            // config ID that GiftMeta gives for that pack.
            int giftCfgID = giftMeta.GetGiftCfgID(Data.PackID);

            mUIBtnPurchase.Show(Data.PackID);

            mEndowItemDatas.Clear();
            // Hidden on every refresh, and only a config with privileges refreshes it below.
            mUIPrivilege.Hide();

            // Splits the pack rewards into the first item, shown in the fixed main slot, and the
            // rest, which feed the loop list.
            UIHelper.GetPackFirstAndEndowItems(giftCfgID, out var firstEndowItem, out var endowItems, false);
            mEndowItemDatas.AddRange(endowItems);
            mItemUnitViewMainItem.Refresh(firstEndowItem);

            UIHelper.SetPackBasicInfo(giftCfgID, 0, mTextTitle, mTextDesc, null, null, mGoDiscount, null, mImageMainBg, mTextLimit, mImageRole, null, mImageBottomBg, mImageMallContentBg, null, null);

            GiftInfo giftInfo = giftMeta.GetGiftInfoByID(Data.PackID);
            // Any earlier countdown is stopped and the time row hidden before deciding whether a
            // new one is needed, so a repeated refresh starts at most one timer here.
            UIHelper.StopTiming(mTextTime);
            mGoTime.SetActive(false);
            long now = GameCommon.GameTime.Time;
            long endTime = giftInfo?.EndTime ?? 0L;
            // The countdown shows only when the end time is still in the future and is not the
            // literal 253402300799999. A missing GiftInfo gives an end time of 0, so no countdown.
            if (endTime - now > 0L && endTime != 253402300799999)
            {
                mGoTime.SetActive(true);
                UIHelper.StartTiming(mTextTime, endTime, null, null, true, OnTimeEnd);
            }

            CPackCfg config = CPack.I(giftCfgID);
            if (config != null)
            {
                if (config.Privilege.Count > 0)
                    mUIPrivilege.Refresh(config.Privilege);

                bool useRole = !string.IsNullOrEmpty(config.UseSpine);
                // The static role image is shown only when UseSpine is empty, and the spine effect
                // gets the key either way. With no config, the role art keeps its previous state.
                mImageRole.gameObject.SetActive(!useRole);
                mEffectDisplay.DisplayKey = config.UseSpine;
            }

            // The count is set after mEndowItemDatas is rebuilt, so ProvideData indexes within the
            // new list.
            mLoopScrollReward.totalCount = mEndowItemDatas.Count;
            mLoopScrollReward.RefreshCells();
        }

        private void ProvideData(UIItemTemplate model, int index)
        {
            model.ItemUnitView.Refresh(mEndowItemDatas[index]);
        }

        /// <summary>
        /// When the countdown finishes the tab is asked to refresh, the same as on a pack change.
        /// </summary>
        private void OnTimeEnd()
        {
            EventMgr.I.FireEvent(TEventType.RefreshRechargeTab);
        }
    }
}
