/*
 * Runs a pack-gift popup that can page through several gifts. Data.GiftInfos holds the candidate
 * gifts and Data.CurIndex picks the current one. Each show, purchase or gift event calls
 * RefreshView. RefreshView drops gifts with no purchases left, closes the window when none remain,
 * and syncs the tab strip. RefreshContentView then fills the title, art, countdown, main item and
 * the reward list held in mEndowItemDatas. Ark gifts with no pack config take their items from the
 * gift's own extra info. Tab clicks, the selection callback and the left/right buttons all move
 * Data's index.
 */
using Cysharp.Threading.Tasks;
using alteria;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameCommon.Pool;
using Logic;
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(1325167825)]
    [UIDescribe(PrefabFullPath = "Assets/Res/UI/Prefab/Package/UIPackCommonPop.prefab", BundlePath = "UI", Label = UILabel.Window)]
    public class UIPackCommonPop : UIBase<UIPackCommonData>
    {
        #region 组件声明

        protected GameObject mGoUIItemTemplate; //UIItemTemplate
        protected GameObject mGoDiscount; // Discount
        protected GameObject mGoUIBtnPurchase; // UIBtnPurchase
        protected GameObject mGoHeroSpine; // HeroSpine
        protected GameObject mGoTime; // Time
        protected GameObject mGoPools; //Pools
        protected GameObject mGoTab; // Tab

        protected GameObject mGoPrivilege; // Privilege

        protected GARBEZOImage mImageMainBg; // Root/BG/Img
        protected GARBEZOImage mImageRole; // Root/BG/Mask/RoleImg
        protected GARBEZOText mTextTitle; // Root/Top/Title
        protected GARBEZOText mTextDesc; // Root/Top/Desc
        protected GARBEZOText mTextTime; // Root/Top/Time/text_time
        protected LoopHorizontalScrollRect mLoopScrollReward; // Root/Middle/Content/Loop Horizontal Scroll Rect
        protected GARBEZOText mTextLimit; // Root/Middle/Limit/Txt
        protected GARBEZOImage mImageContentBg; // Root/Middle/Bg
        protected GARBEZOImage mImageBottomBg; // Root/BG
        protected GARBEZOImage mImageOtherBg; // Root/Middle/BgDown
        protected ItemUnitView mItemUnitViewMainItem; // MainItem
        protected FancySelectScrollView mFancyScrollTab; // Pools/List

        protected GameObject mBtnReturn; // Root/Return
        protected GameObject mBtnLeft; //Pools/BtnLeft
        protected GameObject mBtnRight; // Pools/BtnRight

        #endregion

        /// <summary>
        /// Purchase widget for the current gift; it is attached once in OnLoad and shown again with
        /// the gift ID on every content refresh.
        /// </summary>
        private UIBtnPurchase mUIBtnPurchase;
        /// <summary>
        /// Spine/effect player on HeroSpine, reused by every refresh; an empty DisplayKey clears
        /// it.
        /// </summary>
        private Utils.EffectDisplay mEffectDisplay;
        /// <summary>
        /// One year in milliseconds (365 * 86,400,000 = 31,536,000,000), the cutoff for showing a
        /// countdown.
        /// </summary>
        private const long YEAR_TIME_STAMP = 365 * 24 * 60 * 60 * 1000L;

        /// <summary>
        /// Caches prefab nodes by their fixed hierarchy paths and wires the three button clicks, so
        /// renaming or moving a node in the prefab breaks the lookup here.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIItemTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Middle/Content/Loop Horizontal Scroll Rect/Viewport/UIItemTemplate");
            mGoDiscount = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Middle/Discount");
            mGoUIBtnPurchase = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Btn/UIBtnPurchase");
            mGoHeroSpine = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/BG/Mask/HeroSpine");
            mGoTime = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Top/Time");
            mGoPools = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Pools");
            mGoTab = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Pools/List/Viewport/Tab");
            mGoPrivilege = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Privilege");

            mImageMainBg = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(this.GameObject, "Root/BG/Img");
            mImageRole = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(this.GameObject, "Root/BG/Mask/RoleImg");
            mTextTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Top/Title");
            mTextDesc = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Top/Desc");
            mTextTime = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Top/Time/text_time");
            mLoopScrollReward = GARBEZO.GameObjectExtensions.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>(this.GameObject, "Root/Middle/Content/Loop Horizontal Scroll Rect");
            mTextLimit = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Middle/Limit/Txt");
            mImageContentBg = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(this.GameObject, "Root/Middle/Bg");
            mImageBottomBg = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(this.GameObject, "Root/BG");
            mImageOtherBg = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(this.GameObject, "Root/Middle/BgDown");
            mItemUnitViewMainItem = GARBEZO.GameObjectExtensions.GetComponent<ItemUnitView>(this.GameObject, "Root/Middle/Content/MainItem/UIItemTemplate");
            mFancyScrollTab = GARBEZO.GameObjectExtensions.GetComponent<FancySelectScrollView>(this.GameObject, "Pools/List");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Return", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Pools/BtnLeft", OnBtnLeftTrigger, out mBtnLeft);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Pools/BtnRight", OnBtnRightTrigger, out mBtnRight);
        }

        /// <summary>
        /// The cached nodes must exist before the tab list, purchase widget and reward list are
        /// built on top of them.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            // Builds the tab strip: OnProvideTab fills each tab from Data.GiftInfos, and
            // OnTabIdxSelected receives selection changes from the scroll view.
            FancySelectScrollHelper.Create<PackTab>(
               mFancyScrollTab, mGoTab,
               OnProvideTab, OnTabIdxSelected);
            mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            // Reward cells are filled by ProvideData from mEndowItemDatas, so totalCount must
            // match that list's size.
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollReward, mGoUIItemTemplate, ProvideData);

            // Reuses an EffectDisplay already on the HeroSpine node and adds one only when it is
            // missing.
            mEffectDisplay = mGoHeroSpine.TryGetComponent(out Utils.EffectDisplay comp) ? comp : mGoHeroSpine.AddComponent<Utils.EffectDisplay>();
        }

        /// <summary>
        /// Returns false when the player's GiftMeta no longer has the gift named by CurGiftID, and
        /// true otherwise.
        /// </summary>
        protected override bool ShowCheck(UIPackCommonData data)
        {
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            var info = giftMeta.GetGiftInfoByID(data.CurGiftID);
            if (info == null)
            {
                return false;
            }

            return true;
        }
        protected override void OnShown()
        {
            base.OnShown();
            // The buy callback is set before the first refresh, so a purchase on the button
            // re-runs RefreshView and prunes sold-out gifts.
            mUIBtnPurchase.OnBuySuccessEvent = OnBuySuccess;
            RefreshView();
        }

        protected override void OnHidden()
        {
            // Stops the countdown before hiding, so OnTimeEnd cannot close an already hidden
            // window.
            UIHelper.StopTiming(mTextTime);
            mUIBtnPurchase.Hide();
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Both events carry a pack ID. RefreshPackGiftUI refreshes for any ID, while
            // UpdatePackGift is filtered in OnUpdatePackGift.
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
            EventMgr.I.RegisterEvent<long>(TEventType.UpdatePackGift, OnUpdatePackGift, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        private void OnRefreshPackGiftUI(long packID)
        {
            RefreshView();
        }

        /// <summary>
        /// A pack ID of 0 refreshes whatever gift is shown; any other ID refreshes only when it is
        /// the current gift.
        /// </summary>
        private void OnUpdatePackGift(long packID)
        {
            if (packID == 0 || Data.CurGiftID == packID)
            {
                RefreshView();
            }
        }

        private void OnBuySuccess()
        {
            RefreshView();
        }

        /// <summary>
        /// Prunes first, so the count and the tab strip only cover gifts that can still be bought.
        /// </summary>
        private void RefreshView()
        {
            PrefixData();
            var count = Data.GiftInfos.Count;
            if (count <= 0)
            {
                CloseSelf();
                return;
            }

            // The tab strip is shown only for two or more gifts. A single gift shows just its
            // content.
            mGoPools.SetActive(count > 1);
            if (count > 1)
            {
                mFancyScrollTab.RefreshChildCount(count);
                mFancyScrollTab.Select(Data.CurIndex);
            }

            RefreshContentView();
        }

        /// <summary>
        /// Removes from Data every gift whose remaining purchase count is exactly 0.
        /// </summary>
        private void PrefixData()
        {
            // The using declaration disposes the pooled list handle when the method returns.
            using var _2 = ListPool<alteria.GiftInfo>.Get(out var toRemovePacks);
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            foreach (var info in Data.GiftInfos)
            {
                if (giftMeta.GetGiftLeftPurchaseNum(info.ID) == 0)
                {
                    toRemovePacks.Add(info);
                }
            }

            // Removals are applied after the scan, so Data.GiftInfos is not changed while it is
            // being enumerated.
            foreach (var info in toRemovePacks)
            {
                Data.RemoveGiftInfo(info);
            }
        }

        /// <summary>
        /// Closes the window when the selected gift has vanished from GiftMeta or has already
        /// expired. Otherwise it fills the header, countdown, main item and reward list, taking
        /// items either from the ark extra info or from the pack config.
        /// </summary>
        private void RefreshContentView()
        {
            var giftInfo = G.Player.GetMeta<GiftMeta>().GetGiftInfoByID(Data.GiftInfoData.ID);
            if (giftInfo == null)
            {
                CloseSelf();
                return;
            }

            // Any running countdown is stopped and hidden first, so a gift with no end time does
            // not keep the previous gift's timer.
            UIHelper.StopTiming(mTextTime);
            mGoTime.SetActive(false);
            var endTime = giftInfo.endTime;
            // A countdown runs only for end times within one year of now. For example, an end 10
            // days ahead shows the timer, while an end 2 years ahead shows none. An end already
            // passed gives a negative difference, passes this check and reaches the close below.
            if (endTime > 0 && endTime - GameTime.Time < YEAR_TIME_STAMP)
            {
                if (endTime > GameTime.Time)
                {
                    mGoTime.SetActive(true);
                    UIHelper.StartTiming(mTextTime, endTime, null, null, true, OnTimeEnd);
                }
                else
                {
                    CloseSelf();
                    return;
                }
            }

            // The purchase button is shown for the current gift on every path that reaches this
            // point.
            mUIBtnPurchase.Show(Data.CurGiftID);
            // Ark gifts with no pack config (CurCfgID 0) are laid out from the gift's own template
            // and extra info instead of a CPack entry.
            if (Data.CurCfgID == 0 && giftInfo.isArk)
            {
                mUIBtnPurchase.SetArkPackExtraInfo(Data.CurGiftID);
                mEndowItemDatas.Clear();
                mImageRole.gameObject.SetActive(false);
                UIHelper.SetArkPackGiftInfo(giftInfo.ID, giftInfo.extraInfo.arkGiftTemplateInfo, mTextTitle, null,
                        mTextDesc, null, mGoDiscount, mImageMainBg, mTextLimit, null, mImageContentBg, mImageBottomBg, null, mImageOtherBg, mEffectDisplay);

                // When the ark extra info is null, the reward list stays empty and the main item
                // view is left as it was.
                var extraInfo = giftInfo.GetBuyArkGiftExtraInfo();
                if (extraInfo != null)
                {
                    int normalItemCount = extraInfo.arkGiftExtraInfo.itemTypeIds.Count;
                    var normalItems = extraInfo.arkGiftExtraInfo.itemTypeIds;
                    // Element 0 of itemTypeIds is the main item; an empty list gives 0, which
                    // leaves no main item. For example, [A, B, C] shows A as the main item and B
                    // and C in the reward list.
                    int mainItemTypeId = normalItemCount > 0 ? normalItems[0] : 0;

                    // Starts at 1 so the main item is not repeated in the reward list; counts come
                    // from the items map keyed by type ID.
                    for (int i = 1; i < normalItemCount; i++)
                    {
                        int itemTypeId = normalItems[i];
                        long cnt = extraInfo.arkGiftExtraInfo.items[itemTypeId];

                        var model = new EndowItemData()
                        {
                            itemID = itemTypeId,
                            num = cnt,
                            itemType = 1
                        };

                        this.mEndowItemDatas.Add(model);
                    }

                    // A positive guild gift ID appends that guild gift's reward preview after the
                    // ark items, when its CUnionGiftCfg entry exists.
                    int guildGiftId = extraInfo.arkGiftExtraInfo.guildGift;
                    if (guildGiftId > 0)
                    {
                        CUnionGiftCfgCfg cUnionGiftCfgCfg = CUnionGiftCfg.I(guildGiftId);
                        if (cUnionGiftCfgCfg != null)
                        {
                            var guildGiftPreviewItems = EndowHelper.GetPreviewEndowItems(cUnionGiftCfgCfg.Reward);
                            this.mEndowItemDatas.AddRange(guildGiftPreviewItems);
                        }
                    }

                    EndowItemData mainItemData = null;
                    if (mainItemTypeId > 0)
                    {
                        mainItemData = new EndowItemData()
                        {
                            itemID = mainItemTypeId,
                            num = extraInfo.arkGiftExtraInfo.items[mainItemTypeId],
                            itemType = 1
                        };
                    }

                    this.mItemUnitViewMainItem.gameObject.SetActive(mainItemData != null);
                    if (mainItemData != null)
                    {
                        this.mItemUnitViewMainItem.Refresh(mainItemData);
                    }
                }
            }
            else
            {
                mEndowItemDatas.Clear();
                // For configured packs, the helper splits the pack's contents into a main item and
                // the remaining reward entries.
                UIHelper.GetPackFirstAndEndowItems(Data.CurCfgID, out EndowItemData mainItemData, out List<EndowItemData> endowItemDatas);
                mEndowItemDatas.AddRange(endowItemDatas);
                mItemUnitViewMainItem.gameObject.SetActive(mainItemData != null);
                if (mainItemData != null)
                {
                    mItemUnitViewMainItem.Refresh(mainItemData);
                }

                // A known gift ID drives the header from the gift itself; without one, the header
                // comes from the pack config ID alone.
                if (Data.CurGiftID > 0)
                {
                    UIHelper.SetPackBasicInfoByGiftID(Data.CurGiftID, 0, mTextTitle, mTextDesc, null, null,
                            mGoDiscount, null, mImageMainBg, mTextLimit, mImageRole, mImageContentBg, mImageBottomBg, null, mImageOtherBg, mEffectDisplay);
                }
                else
                {
                    UIHelper.SetPackBasicInfo(Data.CurCfgID, 0, mTextTitle, mTextDesc, null, null,
                            mGoDiscount, null, mImageMainBg, mTextLimit, mImageRole, mImageContentBg, mImageBottomBg, null, mImageOtherBg, mEffectDisplay);
                }
            }

            // When a CPack config exists, it decides between the role image and the spine.
            // UseSpine wins over RoleImg, and the role image is shown only when there is no spine
            // and RoleImg is set. When no config is found, the role image and effect keep whatever
            // the branches above set.
            var cfg = CPack.I(Data.CurCfgID);
            if (cfg != null)
            {
                var useSpine = !string.IsNullOrEmpty(cfg.UseSpine);
                mImageRole.gameObject.SetActive(false);
                if (!useSpine && !string.IsNullOrEmpty(cfg.RoleImg))
                {
                    mImageRole.gameObject.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mImageRole, cfg.RoleImg);
                }

                mEffectDisplay.DisplayKey = useSpine ? cfg.UseSpine : string.Empty;
            }
            // The reward list is resized after every branch has finished filling mEndowItemDatas.
            mLoopScrollReward.totalCount = mEndowItemDatas.Count;
            mLoopScrollReward.RefreshCells();
        }

        private List<EndowItemData> mEndowItemDatas = new List<EndowItemData>();

        /// <summary>
        /// Cell callback: index runs from 0 to totalCount - 1, which matches mEndowItemDatas as
        /// last set.
        /// </summary>
        private void ProvideData(UIItemTemplate model, int index)
        {
            model.ItemUnitView.Refresh(mEndowItemDatas[index]);
        }

        private void OnTimeEnd()
        {
            CloseSelf();
        }

        #region 左侧Tab

        /// <summary>
        /// Tab index maps directly to Data.GiftInfos, which RefreshView keeps in step through
        /// RefreshChildCount.
        /// </summary>
        private void OnProvideTab(PackTab model, int index)
        {
            model.Refresh(
                Data.GiftInfos[index],
                OnTabClick, index);
        }

        /// <summary>
        /// Single tab in the strip. It shows a pack's background, icon and name in both normal and
        /// selected states, and reports its index when clicked.
        /// </summary>
        [UINodeDescribe(typeof(UIPackCommonPop), "Pools/List/Viewport/Tab")]
        private class PackTab : UIWidget
        {
            private GARBEZOText mTextNameNor; //Root/Normal/Txt
            private GARBEZOImage mImageBgSel; //Root/Select/Bg
            private GARBEZOImage mImageIconSel; //Root/Select/Icon
            private GARBEZOText mTextNameSel; //Root/Select/Txt
            private GARBEZOImage mImageBgNor; //Root/Normal/Bg
            private GARBEZOImage mImageIconNor; //Root/Normal/Icon

            public PackTab()
            {
            }

            public PackTab(GameObject go)
            {
                this.GameObject = go;
            }

            public GARBEZOText TextNameNor => mTextNameNor;
            public GARBEZOImage ImageBgSel => mImageBgSel;
            public GARBEZOImage ImageIconSel => mImageIconSel;
            public GARBEZOText TextNameSel => mTextNameSel;
            public GARBEZOImage ImageBgNor => mImageBgNor;
            public GARBEZOImage ImageIconNor => mImageIconNor;

            private void OnAutoLoad()
            {
                mTextNameNor = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(this.mGo, "Root/Normal/Txt");
                mImageBgSel = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOImage>(this.mGo, "Root/Select/Bg");
                mImageIconSel = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOImage>(this.mGo, "Root/Select/Icon");
                mTextNameSel = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(this.mGo, "Root/Select/Txt");
                mImageBgNor = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOImage>(this.mGo, "Root/Normal/Bg");
                mImageIconNor = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOImage>(this.mGo, "Root/Normal/Icon");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnTabTrigger);
            }
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Stores the index and callback on each call, so a tab refreshed for another slot
            /// reports the new index. Images and name come from the pack config, and a null name
            /// shows as empty text.
            /// </summary>
            public void Refresh(GiftInfo giftInfo, Action<int> onTabIdxSelected, int index)
            {
                mIndex = index;
                mOnSelected = onTabIdxSelected;
                var cfg = CPack.I(giftInfo.cfgID);
                if (cfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageBgNor, cfg.MainPackBtnBg);
                    UIHelper.SetImageWithDisplayKey(mImageBgSel, cfg.MainPackBtnBg);
                    UIHelper.SetImageWithDisplayKey(mImageIconNor, cfg.Icon);
                    UIHelper.SetImageWithDisplayKey(mImageIconSel, cfg.Icon);
                    mTextNameNor.text = cfg.Name ?? "";
                    mTextNameSel.text = cfg.Name ?? "";
                }
            }

            /// <summary>
            /// Does nothing until Refresh has supplied a callback.
            /// </summary>
            private void OnBtnTabTrigger(GameObject go, PointerEventData data)
            {
                mOnSelected?.Invoke(mIndex);
            }

            private int mIndex;
            private Action<int> mOnSelected;
        }

        /// <summary>
        /// Tab click: updates Data, moves the strip selection to Data's resulting index, then
        /// redraws the content.
        /// </summary>
        private void OnTabClick(int index)
        {
            Data.SetIndex(index);
            mFancyScrollTab.Select(Data.CurIndex);
            RefreshContentView();
        }

        /// <summary>
        /// Selection callback from the scroll view. It updates Data and redraws, without calling
        /// Select again.
        /// </summary>
        private void OnTabIdxSelected(int index)
        {
            Data.SetIndex(index);
            RefreshContentView();
        }
        #endregion

        #region 按钮事件

        /// <summary>
        /// Steps Data to the previous gift and moves the tab strip to the new index. This handler
        /// does not call RefreshContentView itself.
        /// </summary>
        private void OnBtnLeftTrigger(GameObject go, PointerEventData data)
        {
            Data.ShowPrevGift();
            mFancyScrollTab.Select(Data.CurIndex);
        }

        /// <summary>
        /// Same as the left button, stepping to the next gift.
        /// </summary>
        private void OnBtnRightTrigger(GameObject go, PointerEventData data)
        {
            Data.ShowNextGift();
            mFancyScrollTab.Select(Data.CurIndex);
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion
    }
}
