/*
 * Shows the black market timed leaderboard for either the current or the previous period, chosen
 * by the data flag. OnShown picks the leaderboard config through BlackMarketMeta, starts a
 * countdown for the current period and asks RankMeta for the ranking. The list is drawn only when
 * the matching OnPullRankList reply arrives. That reply fills mRankItemDatas, which is padded with
 * empty slots up to the configured size and fed row by row to the loop scroll through ProvideData.
 * The player's own entry and reward are shown at the bottom.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameEvent;
using Logic;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine.EventSystems;

namespace UI
{
    public class UIBlackMarketTimedRankData : UIData
    {
        /// <summary>
        /// When true, the previous period's config and title are used and no countdown runs.
        /// </summary>
        public bool isShowLastRank; //显示上一期排行
    }

    [GameCommon.Identifier(1715508592)]
    [UIDescribe("Assets/Res/UI/Prefab/BlackMarket/UIBlackMarketTimedRank.prefab", "Window", UILabel.None)]
    public class UIBlackMarketTimedRank : UIBase<UIBlackMarketTimedRankData>
    {
        /// <summary>
        /// Rank type of the last request; a reply with any other rank type is ignored.
        /// </summary>
        private int mRankID;
        private UIRankTemplateSlotItem mUIRankTemplateSlotItem;
        private alteria.RankSlotItemData mSelfRankItemData;
        /// <summary>
        /// Rows for the scroll list. After a reply it holds the server's entries followed by empty
        /// placeholder slots.
        /// </summary>
        private List<alteria.RankSlotItemData> mRankItemDatas = new List<alteria.RankSlotItemData>();

        protected GameObject mGoItem;
        protected GameObject mGoMyRank;
        protected GARBEZOText mTextTimeCurrent;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected ItemUnitView mItemUnitView;
        protected GARBEZOText mTextTitleLast;
        protected GARBEZOText mTextTitleCurrent;
        protected GARBEZOText mTextTimeLast;
        protected EmojiText mEmojiTextCondition;
        protected GameObject mBtnReturn;

        /// <summary>
        /// One leaderboard row bound by the loop scroll. A filled row uses the rank template, and
        /// an empty slot shows the Empty node with rank badges instead.
        /// </summary>
        private class RankItem : UIWidget
        {
            private alteria.RankSlotItemData mData;
            private int mRankID;
            private UIRankTemplateSlotItem mUIRankTemplateSlotItem;
            private GameObject mGoEmpty;
            private GameObject mGoUIRankTemplate;
            private GameObject mGoRanks;
            private GameObject mGoRank1;
            private GameObject mGoRank2;
            private GameObject mGoRank3;
            private ItemUnitView mItemUnitView;
            private GARBEZOText mTextOrder;

            public GameObject GoEmpty => this.mGoEmpty;
            public GameObject GoUIRankTemplate => this.mGoUIRankTemplate;
            public GameObject GoRanks => this.mGoRanks;
            public GameObject GoRank1 => this.mGoRank1;
            public GameObject GoRank2 => this.mGoRank2;
            public GameObject GoRank3 => this.mGoRank3;
            public ItemUnitView ItemUnitView => this.mItemUnitView;
            public GARBEZOText TextOrder => this.mTextOrder;

            public RankItem()
            {
            }

            public RankItem(GameObject go)
            {
                this.GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                this.mUIRankTemplateSlotItem = new UIRankTemplateSlotItem(this.mGoUIRankTemplate);
            }

            protected override void OnHide()
            {
                base.OnHide();
                this.mUIRankTemplateSlotItem.Hide();
            }

            public void BindData(alteria.RankSlotItemData rankItemData, int rankID)
            {
                this.mData = rankItemData;
                this.mRankID = rankID;

                RefreshView();
            }

            private void RefreshView()
            {
                // The reward depends only on the rank, so empty placeholder slots still show what
                // that place would earn.
                var rewardItemID = Utils.RankUtils.GetRankRewardIDByRank(this.mRankID, this.mData.rank);
                this.mItemUnitView.Refresh(rewardItemID);
                // An id of 0 marks a slot with no player, such as the padding rows added in
                // RefreshRankView.
                if (this.mData.id == 0)
                {
                    this.mGoEmpty.SetActive(true);
                    this.mUIRankTemplateSlotItem.Hide();
                    UIHelper.ShowRank(this.mData.rank, this.mGoRank1, this.mGoRank2, this.mGoRank3, this.mTextOrder);
                }
                else
                {
                    this.mGoEmpty.SetActive(false);
                    this.mUIRankTemplateSlotItem.BindData(this.mRankID, this.mData);
                }
            }

            private void OnAutoLoad()
            {
                this.mGoEmpty = mGo.FindByFullPath("Empty");
                this.mGoUIRankTemplate = mGo.FindByFullPath("UIRankTemplate ");
                this.mGoRanks = mGo.FindByFullPath("Empty/Ranks");
                this.mGoRank1 = mGo.FindByFullPath("Empty/Ranks/Rank1");
                this.mGoRank2 = mGo.FindByFullPath("Empty/Ranks/Rank2");
                this.mGoRank3 = mGo.FindByFullPath("Empty/Ranks/Rank3");
                this.mItemUnitView = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
                this.mTextOrder = mGo.GetComponent<GARBEZOText>("Empty/txt_order");
            }
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The factory reuses RankItem rows and calls ProvideData with each visible index.
            // Nothing is listed until totalCount is set.
            LoopScrollFactory.Create<RankItem>(mLoopScrollContent, mGoItem, ProvideData, this.WidgetContainer);
            this.mUIRankTemplateSlotItem = new UIRankTemplateSlotItem(this.mGoMyRank);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            this.mUIRankTemplateSlotItem.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<alteria.PullRankListAck>(TEventType.OnPullRankList, OnPullRankList, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
            // Stops the countdown when events are dropped so it does not keep ticking after the
            // window closes.
            this.mTextTimeCurrent.StopTiming();
        }

        /// <summary>
        /// A failed reply, or one for another rank type, is dropped without touching the list.
        /// </summary>
        protected void OnPullRankList(alteria.PullRankListAck ack)
        {
            if ((GameCommon.ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            if(this.mRankID != ack.key.rankType)
            {
                return;
            }

            this.mRankItemDatas.Clear();
            this.mRankItemDatas.AddRange(ack.totalRanklist);
            this.mSelfRankItemData = ack.selfRankSlotItemData;
            // With no ranked entries, the player's own score is shown as 0 even if the reply
            // carries a positive one.
            if (this.mRankItemDatas.Count == 0 && this.mSelfRankItemData.score > 0)
            {
                this.mSelfRankItemData.score = 0;
            }
            RefreshRankView();
        }

        /// <summary>
        /// The bottom reward icon stays hidden until a reply arrives and RefreshRankView decides
        /// whether to show it.
        /// </summary>
        private void RefreshView()
        {
            this.mItemUnitView.gameObject.SetActive(false);

            var blackMarketMeta = G.Player.GetMeta<BlackMarketMeta>();

            this.mTextTitleCurrent.gameObject.SetActive(!Data.isShowLastRank);
            this.mTextTitleLast.gameObject.SetActive(Data.isShowLastRank);

            // 显示倒计时
            this.mTextTimeCurrent.gameObject.SetActive(!Data.isShowLastRank);
            this.mTextTimeLast.gameObject.SetActive(Data.isShowLastRank);
            // Stopping before starting keeps a second timer off the same text when the window is
            // shown again.
            this.mTextTimeCurrent.StopTiming();
            if (!Data.isShowLastRank)
            {
                this.mTextTimeCurrent.StartTiming(blackMarketMeta.RankEndTime, "Text_BlackMarket_CountDownTimer");
            }
            
            var rankCfg = GameCommon.Cfg.CBlackMarketLeaderboardAct.I(Data.isShowLastRank ? blackMarketMeta.LastRankCfgId : blackMarketMeta.RankCfgId);
            // Without a leaderboard config the list is emptied and no ranking is requested, so no
            // reply will redraw it.
            if (rankCfg == null)
            {
                this.mLoopScrollContent.totalCount = 0;
                this.mLoopScrollContent.RefreshCells();
                return;
            }

            var suitType = GameCommon.Const.BlackMarketConst.GetSuitNameWithIcon(rankCfg.RankSuitType);
            this.mEmojiTextCondition.text = LocalizationMgr.Format("Text_BlackMarket_RankCondition", suitType, rankCfg.RankSuitMinCount);

            // The request asks for MaxRankSize entries and is sent only when the rank size config
            // exists. mRankID is set just before the request so the reply passes the rank type
            // check.
            var rankSizeCfg = GameCommon.Cfg.CRankCfg.I(rankCfg.Rank);
            if (rankSizeCfg != null)
            {
                this.mRankID = rankCfg.Rank;
                G.Player.GetMeta<RankMeta>().ReqPullRankList(this.mRankID, 0, 0, rankSizeCfg.MaxRankSize, 0, 0);
            }
        }

        private void RefreshRankView()
        {
            var blackMarketMeta = G.Player.GetMeta<BlackMarketMeta>();
            // The own-rank area is drawn before the config lookup, so it updates even if that
            // lookup fails.
            UIHelper.ShowSelfRank(this.mSelfRankItemData, this.mGoMyRank, this.mUIRankTemplateSlotItem, this.mRankID);

            var rankCfg = GameCommon.Cfg.CBlackMarketLeaderboardAct.I(Data.isShowLastRank ? blackMarketMeta.LastRankCfgId : blackMarketMeta.RankCfgId);
            if (rankCfg == null)
            {
                return;
            }

            // Looks up the reward for the player's own rank; an id of 0 or less hides the icon.
            var rewardItemID = Utils.RankUtils.GetRankRewardIDByRank(rankCfg.Rank, this.mSelfRankItemData.rank);
            this.mItemUnitView.gameObject.SetActive(rewardItemID > 0);
            if (rewardItemID > 0)
            {
                this.mItemUnitView.Refresh(rewardItemID);
            }

            var rankSizeCfg = GameCommon.Cfg.CRankCfg.I(rankCfg.Rank);
            if (rankSizeCfg == null)
            {
                return;
            }

            // Pads the list with empty rows up to MaxRankSize. With 3 entries and a size of 10,
            // ranks 4 through 10 are added with id 0, giving 10 rows; if the server sent as many
            // entries or more, nothing is added.
            for (int i = this.mRankItemDatas.Count; i < rankSizeCfg.MaxRankSize; i++)
            {
                this.mRankItemDatas.Add(new alteria.RankSlotItemData { rank = i + 1, id = 0, score = 0 });
            }
                
            this.mLoopScrollContent.totalCount = this.mRankItemDatas.Count;
            this.mLoopScrollContent.RefreshCells();
        }

        /// <summary>
        /// The index stays below totalCount, which was set from this list's count.
        /// </summary>
        private void ProvideData(RankItem model, int index)
        {
            model.BindData(this.mRankItemDatas[index], this.mRankID);
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            this.mGoItem = this.GameObject.FindByFullPath("Root/Animation/Page/Content/List/Viewport/Content/Item");
            this.mGoMyRank = this.GameObject.FindByFullPath("Root/Animation/Down/MyRank");
            this.mTextTimeCurrent = this.GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Content/Top/Timer/Current");
            this.mLoopScrollContent = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/Content/List");
            this.mItemUnitView = this.GameObject.GetComponent<ItemUnitView>("Root/Animation/Down/UIItemTemplate");
            this.mTextTitleLast = this.GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Content/Top/Title/Last");
            this.mTextTitleCurrent = this.GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Content/Top/Title/Current");
            this.mTextTimeLast = this.GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Content/Top/Timer/Last");
            this.mEmojiTextCondition = this.GameObject.GetComponent<EmojiText>("Root/Animation/Page/Content/Top/Condition");
            UIHelper.AddListener((GARBEZO.EventTriggerType)2, this.GameObject, "Root/Animation/Return", OnBtnReturnTrigger, out this.mBtnReturn);
        }
    }
}
