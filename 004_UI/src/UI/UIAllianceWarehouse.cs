/*
 * Shows the alliance warehouse: the gold count, the MP count while an expedition season is active,
 * a list of donation records, today's donatable materials, a countdown to the daily refresh and a
 * bubble previewing tomorrow's materials. OnShown blanks the view and asks UnionMeta to pull
 * warehouse info. The reply, and every other union event registered here, goes through
 * RefreshView, which rebuilds the cached lists from UnionMeta. It then sets the counts on the
 * scroll and child groups. The bind callbacks set up in OnLoad read those lists by index, so each
 * list must be filled before its matching count is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameCommon;
using Const = GameCommon.Const;
using GameCommon.Cfg;
using Logic;
using Utils;
using Red;
using GARBEZO.Localization;

namespace UI
{
    // auto generate begin
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceWarehouse.prefab", "Window", UILabel.Fullscreen)]
    [Identifier(1637353056)]
    public class UIAllianceWarehouse : UIBase<UIAllianceWarehouseData>
    {
        protected GameObject mGoRecordTemplate;
        protected GameObject mGoMaterialItem;
        protected GameObject mGoRewardInfo;
        protected GameObject mGoGuildMp;
        protected GameObject mGoMpGiftEffect;
        protected GameObject mGoMpEffect;
        protected GARBEZOText mTextGoldNum;
        protected LoopVerticalScrollRect mLoopScrollRecord;
        protected ChildGroupController mChildGroupMaterial;
        protected GARBEZOText mTextRefreshTime;
        protected GARBEZOText mTextCountLimit;
        protected ChildGroupController mChildGroupNextDay;
        protected GARBEZOImage mImageMpIcon;
        protected GARBEZOText mTextMpTitle;
        protected GARBEZOText mTextMpCount;
        protected GameObject mBtnInfo;
        protected GameObject mBtnDonate;
        protected GameObject mBtnReturn;
        protected GameObject mBtnNextDay;
        protected GameObject mBtnTouch;
        protected GameObject mBtnMpGift;

        /// <summary>
        /// Item IDs for today's material slots: ItemID1 and ItemID2 from the day's CUnionDonate
        /// config, then the season MP donate item when one exists. BindMaterialItemData reads this
        /// list by slot index.
        /// </summary>
        private List<int> mCurDayItemIDs = new List<int>();
        /// <summary>
        /// Tomorrow's two config item IDs, read by BindItemData for the preview bubble.
        /// </summary>
        private List<int> mNextDayItemIDs = new List<int>();
        /// <summary>
        /// Local copy of the warehouse donate records, reversed so the last entry of the server
        /// list becomes row 0.
        /// </summary>
        private List<alteria.UnionDonateInfo> mDonateRecords = new List<alteria.UnionDonateInfo>();

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Record rows are bound lazily by ProvideRecordItemData, so a row only appears after
            // RefreshView sets totalCount.
            LoopScrollFactory.Create<RecordItem>(mLoopScrollRecord, mGoRecordTemplate, ProvideRecordItemData, WidgetContainer);
            mChildGroupMaterial.AddRefreshBarEvent<MaterialItem>(BindMaterialItemData);
            mChildGroupNextDay.AddRefreshBarEvent<UIItemTemplate>(BindItemData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Counts are blanked before the pull so values left from an earlier showing are not
            // displayed while the new data is awaited; the fields are filled by the
            // OnUpdateUnionWarehouseInfo handler, not here.
            ResetView();
            
            G.Player.GetMeta<UnionMeta>().PullUnionWarehouseInfo();
            // The donate and MP gift buttons get red points, and the donate one is marked read
            // when clicked.
            mBtnDonate.AddRedPoint(RedPointType.UnionWarehouseDonate);
            mBtnMpGift.AddRedPoint(RedPointType.UnionMpBoxReward); 
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // The countdown is stopped while hidden; RefreshView starts it again on the next
            // update.
            mTextRefreshTime.StopTiming();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<alteria.UnionWarehouseInfo>(GameEvent.TEventType.OnUpdateUnionWarehouseInfo, OnUpdateUnionWarehouseInfo, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.UpdateUnionDonateItems, OnUpdateUnionDonateItems, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.UpdateUnionDonateRecord, OnUpdateUnionDonateRecord, this);
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.UpdateUnionRes, OnUpdateUnionRes, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.UnionDonate, OnUnionDonate, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.ReceiveUnionMpBoxReward, OnReceiveUnionMpBoxReward, this); 
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // One call drops every handler registered above with this window as owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void ResetView()
        {
            mTextGoldNum.text = string.Empty;
            mTextMpCount.text = string.Empty;
            mTextRefreshTime.text = string.Empty;
            // Zero children means no material slot binds against a list that has not been rebuilt
            // yet.
            mChildGroupMaterial.RefreshChildCount(0);
        }

        /// <summary>
        /// Besides refreshing, this handles a one-shot request to open the donate window once
        /// warehouse data is present.
        /// </summary>
        private void OnUpdateUnionWarehouseInfo(alteria.UnionWarehouseInfo info)
        {
            RefreshView();

            if (Data.openDonate)
            {
                // The flag is cleared before showing, so later warehouse updates do not open the
                // donate window again.
                Data.openDonate = false;
                UIData data = new UIAllianceWarehouseDonateData
                {
                    selectItemID = Data.selectItemID
                };
                WndMgr.Show<UIAllianceWarehouseDonate>(data);
            }
        }

        private void OnUpdateUnionDonateItems()
        {
            RefreshView();
        }

        private void OnUpdateUnionDonateRecord()
        {
            RefreshView();
        }

        private void OnUpdateUnionRes(int unionResID)
        {
            RefreshUnionRes();
        }

        private void OnUnionDonate()
        {
            RefreshView();
        }

        private void OnReceiveUnionMpBoxReward()
        {
            RefreshView();
        }

        private void RefreshView()
        {
            // Each refresh calls StartTiming again, so any running countdown is stopped first.
            mTextRefreshTime.StopTiming();

            RefreshUnionRes();

            var unionMeta = G.Player.GetMeta<UnionMeta>();

            mDonateRecords.Clear();
            // With no warehouse info, the list stays empty and the scroll shows zero rows.
            if (unionMeta.UnionWarehouseInfo != null)
            {
                mDonateRecords.AddRange(unionMeta.UnionWarehouseInfo.donateRecord);
            }
            // Reversing after AddRange puts the final server record first, for example records A,
            // B, C display as C, B, A.
            mDonateRecords.Reverse();
            // totalCount is set before RefreshCells so the rebuilt cells only request indices
            // inside mDonateRecords.
            mLoopScrollRecord.totalCount = mDonateRecords.Count;
            mLoopScrollRecord.RefreshCells();

            // The donate config is looked up by the Day value of today's date.
            var today = GameTime.Today.Day;
            mCurDayItemIDs.Clear();
            var donateCfg = CUnionDonate.I(today);
            // Without a config for the day, the cap text keeps its previous value and only the MP
            // item, if any, fills a slot. With a config and an MP item there are three slots; with
            // neither there are none.
            if (donateCfg != null)
            {
                mTextCountLimit.text = LocalizationMgr.Format("Text_Donate_Material_Cap",
                    UIHelper.ThreeDigitsCommaSeparated(unionMeta.UnionResDonateNum), UIHelper.ThreeDigitsCommaSeparated(donateCfg.MaxDonateCount));
                mCurDayItemIDs.Add(donateCfg.ItemID1);
                mCurDayItemIDs.Add(donateCfg.ItemID2);
            }
            // A result of 0 or less means the season has no MP donate item, so no third slot is
            // added.
            var mpDonateItemId = UnionUtils.GetSeasonMpDonateItemID(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID);
            if (mpDonateItemId > 0)
            {
                mCurDayItemIDs.Add(mpDonateItemId);
            }
            mChildGroupMaterial.RefreshChildCount(mCurDayItemIDs.Count);

            // The callback gets the remaining time on each tick and formats it into the title
            // text.
            long nextDate = G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs;
            mTextRefreshTime.StartTiming(nextDate, onUpdateFormat: delegate(long deltaTime)
            {
                return LocalizationMgr.Format("Text_Guild_Donate_Material_title", UIHelper.GetFormatTime(deltaTime, true, true, true));
            });
        }

        private void ShowNextDayBubble(bool show)
        {
            // Hiding only toggles visibility; mNextDayItemIDs and the child count are left as they
            // were.
            mGoRewardInfo.SetActive(show);

            if (show)
            {
                var today = GameTime.Today;
                // Tomorrow is found with AddDays rather than Day + 1, so on the last day of a
                // month tomorrow.Day is 1, not 31 or 32.
                var tomorrow = today.AddDays(1);
                var donateCfg = CUnionDonate.I(tomorrow.Day);
                // If tomorrow has no config, the bubble shows whatever items it last held.
                if (donateCfg != null)
                {
                    mNextDayItemIDs.Clear();
                    mNextDayItemIDs.Add(donateCfg.ItemID1);
                    mNextDayItemIDs.Add(donateCfg.ItemID2);

                    mChildGroupNextDay.RefreshChildCount(mNextDayItemIDs.Count);
                }
            }
        }

        private void BindItemData(int index, UIItemTemplate model)
        {
            // Index stays in range because the child count was set from mNextDayItemIDs.Count.
            model.ItemUnitView.Refresh(mNextDayItemIDs[index]);
        }

        private void RefreshUnionRes()
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();

            // Gold is read by resource ID 1024; the null check keeps the text from being set to
            // null.
            long golds = unionMeta.GetUnionRes(1024);
            mTextGoldNum.text = UIHelper.ThreeDigitsCommaSeparated(golds) ?? "";

            // The MP block shows only while an expedition season is set. ID 1502 serves both as
            // the union resource for the count and as the CItem config for the title and icon.
            if (G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID > 0)
            {
                mGoGuildMp.SetActive(true);
                long mp = unionMeta.GetUnionRes(1502);
                mTextMpCount.text = UIHelper.ThreeDigitsCommaSeparated(mp) ?? "";
                var mpItemCfg = CItem.I(1502);
                // Without an item config for 1502, the title and icon keep whatever they held
                // before.
                if (mpItemCfg != null)
                {
                    mTextMpTitle.text = mpItemCfg.Name;
                    UIHelper.SetImageWithDisplayKey(mImageMpIcon, mpItemCfg.DKIcon);
                }
            }
            else
            {
                mGoGuildMp.SetActive(false);
            }
            
        }

        private void ProvideRecordItemData(RecordItem model, int index)
        {
            // Indices follow the reversed order built in RefreshView.
            model.BindData(mDonateRecords[index]);
        }

        private void BindMaterialItemData(int index, MaterialItem model)
        {
            // The slot index is stored so a click on an empty slot opens the material picker for
            // that slot.
            model.SlotIndex = index;
            model.BindData(mCurDayItemIDs[index]);
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(5006);
        }

        private void OnBtnDonateTrigger(GameObject go, PointerEventData data)
        {
            // The donate red point is marked read before the donate window opens.
            RedPointManager.Instance.Read(RedPointType.UnionWarehouseDonate);
            WndMgr.Show<UIAllianceWarehouseDonate>();
        }

        private void OnBtnMpGiftTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIAllianceMpGiftPop>(); 
        }

        private void OnBtnNextDayTrigger(GameObject go, PointerEventData data)
        {
            ShowNextDayBubble(true);
        }

        private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
        {
            ShowNextDayBubble(false);
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            // These lookups follow the prefab hierarchy by full path, so renaming or moving a node
            // in the prefab breaks the matching field.
            mGoRecordTemplate = GameObject.FindByFullPath("Root/Animation/DonateList/ListScroll/Viewport/Content/RecordTemplate");
            mGoMaterialItem = GameObject.FindByFullPath("Root/Animation/MaterialList/Content/MaterialItem");
            mGoRewardInfo = GameObject.FindByFullPath("Root/Animation/MaterialList/Text_desc/RewardInfo");
            mGoGuildMp = GameObject.FindByFullPath("Root/Animation/Top/GuildMp");
            mGoMpGiftEffect = GameObject.FindByFullPath("Root/Animation/Top/GuildMp/Gift/Effect");
            mGoMpEffect = GameObject.FindByFullPath("Root/Animation/Top/GuildMp/Effect");
            mTextGoldNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/GuildGold/txtCount");
            mLoopScrollRecord = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/DonateList/ListScroll");
            mChildGroupMaterial = GameObject.GetComponent<ChildGroupController>("Root/Animation/MaterialList/Content");
            mTextRefreshTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/MaterialList/bg/txt_title");
            mTextCountLimit = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_count");
            mChildGroupNextDay = GameObject.GetComponent<ChildGroupController>("Root/Animation/MaterialList/Text_desc/RewardInfo/Content");
            mImageMpIcon = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Top/GuildMp/ItemIcon");
            mTextMpTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/GuildMp/Txttitle");
            mTextMpCount = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/GuildMp/txtCount");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnInfo", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnDonate", OnBtnDonateTrigger, out mBtnDonate);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/MaterialList/Text_desc/Btn", OnBtnNextDayTrigger, out mBtnNextDay);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/MaterialList/Text_desc/RewardInfo/Touch", OnBtnTouchTrigger, out mBtnTouch);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/GuildMp/Gift", OnBtnMpGiftTrigger, out mBtnMpGift);
        }

        /// <summary>
        /// One donation record row. The avatar widget is created once in OnLoad, and BindData fills
        /// the row each time a recycled cell gets a new record.
        /// </summary>
        [UINodeDescribe(typeof (UIAllianceWarehouse), "Root/Animation/DonateList/ListScroll/Viewport/Content/RecordTemplate")]
        private class RecordItem : UIWidget
        {
            private alteria.UnionDonateInfo mRecord;
            private UIPlayerAvatar mAvatar;
            private GameObject mGoPlayerHead;
            private GARBEZOText mTextName;
            private GARBEZOText mTextDate;
            private GARBEZOText mTextDesc;

            public RecordItem()
            {
            }

            public RecordItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoPlayerHead
            {
                get { return mGoPlayerHead; }
            }

            public GARBEZOText TextName
            {
                get { return mTextName; }
            }

            public GARBEZOText TextDate
            {
                get { return mTextDate; }
            }

            public GARBEZOText TextDesc
            {
                get { return mTextDesc; }
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                // The avatar widget is attached to the PlayerHead node found by OnAutoLoad, so
                // OnAutoLoad must run first.
                mAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayerHead);
            }

            public void BindData(alteria.UnionDonateInfo record)
            {
                mRecord = record;
                RefreshView();
            }
            private void RefreshView()
            {
                UIHelper.ShowPlayerBasicCacheInfo(mRecord.playerID, mTextName, mAvatar);
                long mpOne = 0;
                CDonateItemInfo data;
                // The amount shown is donateCount times the item's GuildDonateCoin, for example 5
                // items at 20 each show 100. An item missing from DonateItemInfos shows 0.
                if (CItem.Instance.DonateItemInfos.TryGetValue(mRecord.donateItemID, out data))
                {
                    mpOne = mRecord.donateCount * data.GuildDonateCoin;
                }
                // When the record carries MP (mpNum > 0), the MP format adds the MP amount as a
                // second value; otherwise only the coin amount is shown.
                mTextDesc.text = mRecord.mpNum > 0
                    ? LocalizationMgr.Format(
                        "Text_Guild_Donate_Record_MP_desc",
                        UIHelper.ThreeDigitsCommaSeparated(mpOne),
                        UIHelper.ThreeDigitsCommaSeparated(mRecord.mpNum)
                    )
                    : LocalizationMgr.Format(
                        "Text_Guild_Donate_Record_desc",
                        UIHelper.ThreeDigitsCommaSeparated(mpOne)
                    );
                ShowTime(true);
            }

            private void ShowTime(bool showUtc)
            {
                // RefreshView always passes true here; the date is shown as year-month-day.
                mTextDate.text = UIHelper.GetFormatDateTime(mRecord.donateTime, showUtc, "yyyy-MM-dd");
            }
            private void OnAutoLoad()
            {
                mGoPlayerHead = mGo.FindByFullPath("PlayerHead");
                mTextName = mGo.GetComponent<GARBEZOText>("txt_name");
                mTextDate = mGo.GetComponent<GARBEZOText>("txt_date");
                mTextDesc = mGo.GetComponent<GARBEZOText>("txt_desc");
            }
        }

        /// <summary>
        /// One slot of today's material row. Item ID 0 marks an empty slot, which shows the
        /// StateEmpty button instead of an item.
        /// </summary>
        [UINodeDescribe(typeof (UIAllianceWarehouse), "Root/Animation/MaterialList/Content/MaterialItem")]
        private class MaterialItem : UIWidget
        {
            private int mItemCfgID;
            public int SlotIndex;
            private GameObject mGoItemEffect;
            private ItemUnitView mItemUnitView;
            private GameObject mBtnStateEmpty;

            public MaterialItem()
            {
            }

            public MaterialItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoItemEffect
            {
                get { return mGoItemEffect; }
            }

            public ItemUnitView ItemUnitView
            {
                get { return mItemUnitView; }
            }

            public GameObject BtnStateEmpty
            {
                get { return mBtnStateEmpty; }
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void BindData(int itemCfgID)
            {
                mItemCfgID = itemCfgID;
                RefreshView();
            }

            private void RefreshView()
            {
                // Widgets are reused between binds, so the effect is switched off first and only
                // switched back on for the season MP item.
                mGoItemEffect.SetActive(false);

                bool isEmpty = mItemCfgID == 0;
                mBtnStateEmpty.SetActive(isEmpty);
                if (!isEmpty)
                {
                    mItemUnitView.Refresh(mItemCfgID);

                    // The slot holding the current season's MP donate item gets the effect
                    // highlight.
                    if (UnionUtils.GetSeasonMpDonateItemID(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID) == mItemCfgID)
                    {
                        mGoItemEffect.SetActive(true);
                    }
                }
            }

            private void OnBtnStateEmptyTrigger(GameObject go, PointerEventData data)
            {
                // Members without the select-material permission get a tip, and the picker is not
                // opened.
                if (G.Player.GetMeta<UnionMeta>().CheckHavePermission(Const.AlliancePermissionEnum.UnionAuthoritySelectDonateMaterial) == false)
                {
                    UIHelper.PopTips("Text_Guild_Donate_Material_tips");
                    return;
                }

                // The picker is opened for the slot that was clicked.
                var selectData = new UIAllianceWarehouseSelectMaterialData {slotIndex = SlotIndex};
                WndMgr.Show<UIAllianceWarehouseSelectMaterial>(selectData);
            }
            private void OnAutoLoad()
            {
                mGoItemEffect = mGo.FindByFullPath("Effect");
                mItemUnitView = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
                mBtnStateEmpty = mGo.FindByFullPath("StateEmpty");
                // The listener sits on the StateEmpty node, which is only visible for empty slots,
                // so only empty slots open the picker.
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnStateEmpty, OnBtnStateEmptyTrigger, false);
            }
        }

    }
    // auto generate end

    public class UIAllianceWarehouseDonateData : UIData
    {
        /// <summary>
        /// Item to preselect when the donate window opens from the warehouse.
        /// </summary>
        public int selectItemID;
    }
}
