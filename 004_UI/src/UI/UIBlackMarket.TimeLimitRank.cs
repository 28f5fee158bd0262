/*
 * Shows the timed leaderboard that is currently running, inside the identify view. It displays the
 * entry condition, the first-place reward with its ship attributes, a countdown to the
 * leaderboard's end, and either the current champion or an empty placeholder. The owning window
 * calls ShowRank, which shows the widget if needed and runs RefreshView. RefreshView reads the
 * leaderboard config through the black-market meta, fills the fixed parts, stores the leaderboard
 * id in mRankID and sends a rank-list request. The reply arrives as an OnPullRankList event, which
 * is checked against the error code and mRankID before RefreshRankView fills the champion block
 * and caches the top entry for avatar clicks.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameEvent;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    public partial class UIBlackMarket
    {
        /// <summary>
        /// The owning window builds this widget around its TimeLimitRank node through the
        /// GameObject constructor.
        /// </summary>
        [UINodeDescribe(typeof(UIBlackMarket), "Root/Content/IdentifyView/TimeLimitRank")]
        private class TimeLimitRank : UIWidget
        {
            /// <summary>
            /// Holds the config's Rank value, set in RefreshView just before the pull request, and
            /// compared with each reply's rankType. It stays 0 until RefreshView finds a config.
            /// </summary>
            private int mRankID = 0;
            private UIPlayerAvatar mUIPlayerAvatar;
            private UIShipAttribute mUIShipAttribute;

            /// <summary>
            /// Holds the first entry of the last accepted reply, or null when that list was empty.
            /// OnPlayerHeadClicked reads it.
            /// </summary>
            private alteria.RankSlotItemData mTop1SlotItemData;
            /// <summary>
            /// Reset to null on each rank refresh and passed unchanged to the rank-info popup.
            /// </summary>
            private alteria.RankSlotItemExtraData mTop1ExtraData;

            #region 节点

            private GameObject mGoUIPlayerAvatarChampion;
            private GameObject mGoEmpty;
            private GameObject mGoChampion;
            private GameObject mGoUIShipAttribute;
            private ItemUnitView mItemUnitViewReward;
            private GARBEZOText mTextChampionPrice;
            private GARBEZOText mTextNameChampion;
            private GARBEZOText mTextLimitRankTime;
            private EmojiText mEmojiTextCondition;
            private GameObject mBtnTimeLimitRank;

            public TimeLimitRank()
            {
            }

            /// <summary>
            /// Wraps an existing node; the owning window passes the node it resolved at
            /// Root/Content/IdentifyView/TimeLimitRank.
            /// </summary>
            public TimeLimitRank(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoUIPlayerAvatarChampion
            {
                get { return mGoUIPlayerAvatarChampion; }
            }

            public GameObject GoEmpty
            {
                get { return mGoEmpty; }
            }

            public GameObject GoChampion
            {
                get { return mGoChampion; }
            }

            public GameObject GoUIShipAttribute
            {
                get { return mGoUIShipAttribute; }
            }

            public ItemUnitView ItemUnitViewReward
            {
                get { return mItemUnitViewReward; }
            }

            public GARBEZOText TextChampionPrice
            {
                get { return mTextChampionPrice; }
            }

            public GARBEZOText TextNameChampion
            {
                get { return mTextNameChampion; }
            }

            public GARBEZOText TextLimitRankTime
            {
                get { return mTextLimitRankTime; }
            }

            public EmojiText EmojiTextCondition
            {
                get { return mEmojiTextCondition; }
            }

            public GameObject BtnTimeLimitRank
            {
                get { return mBtnTimeLimitRank; }
            }

            /// <summary>
            /// Resolves child nodes by paths relative to the widget root and hooks the rank button.
            /// OnLoad calls it first because every later step reads these fields.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoUIPlayerAvatarChampion = GameObjectExtensions.FindByFullPath(mGo, "Champion/UIPlayerAvatar");
                mGoEmpty = GameObjectExtensions.FindByFullPath(mGo, "Empty");
                mGoChampion = GameObjectExtensions.FindByFullPath(mGo, "Champion");
                mGoUIShipAttribute = GameObjectExtensions.FindByFullPath(mGo, "RewardArea/UIShipAttribute");
                mItemUnitViewReward = GameObjectExtensions.GetComponent<ItemUnitView>(mGo, "RewardArea/UIItemTemplate");
                mTextChampionPrice = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Champion/txt_Price");
                mTextNameChampion = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Champion/txt_Name");
                mTextLimitRankTime = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "RewardArea/Time");
                mEmojiTextCondition = GameObjectExtensions.GetComponent<EmojiText>(mGo, "RankCondition/Text");
                mBtnTimeLimitRank = GameObjectExtensions.FindByFullPath(mGo, "RankBtn");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnTimeLimitRank, OnBtnTimeLimitRankTrigger, false);
            }

            #endregion

            #region events

            /// <summary>
            /// The avatar widget and the ship-attribute view are both built on nodes that
            /// OnAutoLoad resolves, so that call has to come first.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();

                mUIPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatarChampion);
                // A click on the champion avatar opens rank info for the cached top entry.
                mUIPlayerAvatar.OnClick += OnPlayerHeadClicked;
                mUIShipAttribute = new UIShipAttribute(mGoUIShipAttribute);
            }

            /// <summary>
            /// Rank-list replies for every leaderboard come through this one event type, so
            /// OnPullRankList has to filter them.
            /// </summary>
            protected override void RegisterEvent()
            {
                EventMgr.I.RegisterEvent<alteria.PullRankListAck>(TEventType.OnPullRankList, OnPullRankList, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
                // The end-time countdown started in RefreshView is stopped together with the event
                // subscription.
                UIHelper.StopTiming(mTextLimitRankTime);
            }

            #endregion

            #region service process

            protected void OnPullRankList(alteria.PullRankListAck ack)
            {
                // A failed reply leaves the champion block as it was last shown.
                if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                {
                    return;
                }

                // TopView's request for the previous leaderboard raises the same event, so only
                // replies for the leaderboard that RefreshView requested get through.
                if (mRankID != ack.key.rankType)
                {
                    return;
                }

                RefreshRankView(ack.totalRanklist);
            }

            #endregion

            #region show

            /// <summary>
            /// The owning window calls this only when a leaderboard config exists. The view is
            /// refreshed on every call, even when the widget is already visible.
            /// </summary>
            public void ShowRank()
            {
                if (!IsActive)
                {
                    Show();
                }
                RefreshView();
            }

            #endregion

            #region refresh

            // 从鉴定到刷新数据
            private void RefreshView()
            {
                // Any countdown from an earlier refresh is stopped first. If no config is found
                // below, no new countdown starts.
                UIHelper.StopTiming(mTextLimitRankTime);
                
                BlackMarketMeta blackMarketMeta = G.Player.GetMeta<BlackMarketMeta>();
                // The config is looked up by the id the black-market meta holds. A null result
                // leaves the texts, reward and champion block untouched and sends no request.
                CBlackMarketLeaderboardActCfg blackMarketLeaderboardActCfg = CBlackMarketLeaderboardAct.I(blackMarketMeta.RankCfgId);
                if (blackMarketLeaderboardActCfg != null)
                {
                    string suitName = GameCommon.Const.BlackMarketConst.GetSuitNameWithIcon(blackMarketLeaderboardActCfg.RankSuitType);
                    // The condition text combines the suit name with its icon and the minimum suit
                    // count from the config.
                    mEmojiTextCondition.text = LocalizationMgr.Format("Text_BlackMarket_RankCondition", suitName, blackMarketLeaderboardActCfg.RankSuitMinCount);
                    int rewardID = RankUtils.GetRankRewardIDByRank(blackMarketLeaderboardActCfg.Rank, 1); // 按第一名发奖励，因为reward没配玩家名次，取不到名次给的奖励，先按第一名奖励
                    mItemUnitViewReward.Refresh(rewardID);

                    // The same first-place reward id drives the ship-attribute panel.
                    mUIShipAttribute.RefreshEquipByRewardId(rewardID);
                    // 结束时间倒计时
                    UIHelper.StartTiming(mTextLimitRankTime, blackMarketMeta.RankEndTime, "Text_BlackMarket_CountDownTimer");

                    // 请求拉取排行信息
                    mRankID = blackMarketLeaderboardActCfg.Rank;
                    // mRankID is set before the request so that the reply passes the check in
                    // OnPullRankList. The last argument is 1 here, where TopView passes the
                    // config's MaxRankSize; either way, only the first entry of the reply is read.
                    G.Player.GetMeta<RankMeta>().ReqPullRankList(mRankID, 0, 0, 1);
                }
            }

            /// <summary>
            /// Only the first element is used. An empty list gives null, which shows Empty, hides
            /// Champion and clears the cache, so avatar clicks then do nothing.
            /// </summary>
            private void RefreshRankView(List<alteria.RankSlotItemData> rankList)
            {
                alteria.RankSlotItemData top1 = rankList.FirstOrDefault();
                mTop1SlotItemData = top1;
                mTop1ExtraData = null;

                mGoEmpty.SetActive(top1 == null);
                mGoChampion.SetActive(top1 != null);
                if (top1 != null)
                {
                    // The champion's score is shown in the price text.
                    UIHelper.SetLongText(mTextChampionPrice, top1.score);
                    // The champion's name and avatar are filled from the cached basic info for
                    // that player id.
                    UIHelper.ShowPlayerBasicCacheInfo(top1.id, mTextNameChampion, mUIPlayerAvatar);
                }
            }
            #endregion

            #region triggers

            /// <summary>
            /// Does nothing until a reply with a non-empty list has been accepted.
            /// </summary>
            private void OnPlayerHeadClicked()
            {
                if (mTop1SlotItemData != null)
                {
                    UIHelper.ShowBlackMarketRankInfo(mRankID, mTop1SlotItemData.id, mTop1ExtraData);
                }
            }

            private void OnBtnTimeLimitRankTrigger(GameObject go, PointerEventData data)
            {
                // Opens the timed-rank window with default data. TopView opens the same window
                // with isShowLastRank set.
                WndMgr.Show<UIBlackMarketTimedRank>(new UIBlackMarketTimedRankData());
            }
            #endregion
        }
    }
}
