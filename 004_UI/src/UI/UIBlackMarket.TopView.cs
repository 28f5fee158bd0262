/*
 * Shows the top strip of the identify view: a countdown to the next timed leaderboard, and the
 * champion of the previous leaderboard with a button into its list. ShowTop first hides every
 * part. When a leaderboard config is current, it stops there. Otherwise it starts the next-start
 * countdown when that start is still ahead, and requests the previous leaderboard's list by
 * LastRankCfgId. The reply reaches OnPullRankList, which filters it by error code and mRankID,
 * caches the first entry and lets RefreshRankView show the button and the champion block.
 */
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
        /// The owning window builds this widget around its TopView node through the GameObject
        /// constructor.
        /// </summary>
        [UINodeDescribe(typeof(UIBlackMarket), "Root/Content/IdentifyView/TopView")]
        private class TopView : UIWidget
        {
            #region member var

            /// <summary>
            /// Holds the previous leaderboard's rank id, set in ShowTop before the pull. It filters
            /// replies and is passed to the rank-info popup.
            /// </summary>
            private int mRankID = 0;
            private UIPlayerAvatar mUIPlayerAvatar;
            /// <summary>
            /// Holds the first entry of the accepted reply, or null when the list was empty.
            /// </summary>
            private alteria.RankSlotItemData mTop1SlotItemData;
            private alteria.RankSlotItemExtraData mTop1ExtraData;
            #endregion

            #region 节点

            private GameObject mGoUIPlayerAvatarLastChampion;
            private GameObject mGoLastChampion;
            private GameObject mGoNextRankPreview;
            private GARBEZOText mTextNameLastChampion;
            private GARBEZOText mTextNextTime;
            private GARBEZOText mTextLastPrice;
            private GameObject mBtnLastRank;

            public TopView()
            {
            }

            /// <summary>
            /// Wraps the node that the owning window resolved at Root/Content/IdentifyView/TopView.
            /// </summary>
            public TopView(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoUIPlayerAvatarLastChampion
            {
                get { return mGoUIPlayerAvatarLastChampion; }
            }

            public GameObject GoLastChampion
            {
                get { return mGoLastChampion; }
            }

            public GameObject GoNextRankPreview
            {
                get { return mGoNextRankPreview; }
            }

            public GARBEZOText TextNameLastChampion
            {
                get { return mTextNameLastChampion; }
            }

            public GARBEZOText TextNextTime
            {
                get { return mTextNextTime; }
            }

            public GARBEZOText TextLastPrice
            {
                get { return mTextLastPrice; }
            }

            public GameObject BtnLastRank
            {
                get { return mBtnLastRank; }
            }

            /// <summary>
            /// Paths are relative to the widget root. The rank button sits under LastChampion, so
            /// hiding LastChampion also hides the button.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoUIPlayerAvatarLastChampion = GameObjectExtensions.FindByFullPath(mGo, "LastChampion/UIPlayerAvatar");
                mGoLastChampion = GameObjectExtensions.FindByFullPath(mGo, "LastChampion");
                mGoNextRankPreview = GameObjectExtensions.FindByFullPath(mGo, "NextRankPreview");
                mTextNameLastChampion = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "LastChampion/txt_Name");
                mTextNextTime = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "NextRankPreview/NextPreview");
                mTextLastPrice = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "LastChampion/txt_Price");
                mBtnLastRank = GameObjectExtensions.FindByFullPath(mGo, "LastChampion/RankBtn");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnLastRank, OnBtnLastRankTrigger, false);
            }

            #endregion
            
            #region events

            /// <summary>
            /// The avatar widget is created on a node that OnAutoLoad resolves, so the load has to
            /// run first.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();

                mUIPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatarLastChampion);
                mUIPlayerAvatar.OnClick += OnPlayerHeadClicked;
            }

            protected override void RegisterEvent()
            {
                // TimeLimitRank listens on the same event type, so both widgets receive each
                // other's replies and filter them by id.
                EventMgr.I.RegisterEvent<alteria.PullRankListAck>(TEventType.OnPullRankList, OnPullRankList, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
            }

            #endregion

            #region service process
            protected void OnPullRankList(alteria.PullRankListAck ack)
            {
                // A failed reply leaves the button and champion hidden, as ShowTop left them.
                if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                {
                    return;
                }

                // Replies for other leaderboards, such as the one TimeLimitRank requests, are
                // dropped here.
                if (mRankID != ack.key.rankType)
                {
                    return;
                }

                // FirstOrDefault gives null for an empty list, which RefreshRankView treats as
                // having no champion.
                mTop1SlotItemData = ack.totalRanklist.FirstOrDefault();
                RefreshRankView();
            }

            #endregion

            #region show

            /// <summary>
            /// The owning window calls this on every identify-box refresh. The strip starts fully
            /// hidden, so nothing from an earlier call stays visible until new data arrives.
            /// </summary>
            public void ShowTop()
            {
                if (!IsActive)
                {
                    Show();
                }
                mBtnLastRank.SetActive(false);
                mGoLastChampion.SetActive(false);
                mGoNextRankPreview.SetActive(false);
                BlackMarketMeta blackMarketMeta = G.Player.GetMeta<BlackMarketMeta>();
                CBlackMarketLeaderboardActCfg blackMarketLeaderboardActCfg = CBlackMarketLeaderboardAct.I(blackMarketMeta.RankCfgId);
                
                // With a current leaderboard, the strip stays hidden: no countdown starts and the
                // previous board is not requested.
                if (blackMarketLeaderboardActCfg != null)
                {
                    return; // 如果有排行榜,显示排行榜
                }
                else
                {
                    // 下个排行榜
                    long serverTime = GameTime.Time;
                    long nextRankStartTime = blackMarketMeta.GetNextRankStartTime();
                    // For example, with next start 1000 and server time 900, the preview is shown
                    // with a countdown, and onEnd hides it again when the countdown ends. A start
                    // time at or before server time leaves the preview hidden.
                    if (nextRankStartTime > serverTime)
                    {
                        UIHelper.StartTiming(mTextNextTime, nextRankStartTime, "Text_BlackMarket_NextTimedRankTime", 
                            onEnd: () => { mGoNextRankPreview.SetActive(false); });
                        mGoNextRankPreview.SetActive(true);
                    }
                }
                // This point is reached only when no current leaderboard exists, because of the
                // early return above.
                CBlackMarketLeaderboardActCfg lastBlackMarketLeaderboardActCfg = CBlackMarketLeaderboardAct.I(blackMarketMeta.LastRankCfgId);
                if (lastBlackMarketLeaderboardActCfg != null)
                {
                    CRankCfgCfg cfg = CRankCfg.I(lastBlackMarketLeaderboardActCfg.Rank);

                    // Without a rank config there is no MaxRankSize to request with, so no request
                    // is sent and the button and champion stay hidden.
                    if (cfg != null)
                    {
                        mRankID = lastBlackMarketLeaderboardActCfg.Rank;
                        // mRankID is set before the request so that the reply matches the id check
                        // in OnPullRankList.
                        G.Player.GetMeta<RankMeta>().ReqPullRankList(mRankID, 0, 0, cfg.MaxRankSize);
                    }
                }
            }

            /// <summary>
            /// The button is shown after any accepted reply, even one with an empty list. The
            /// champion block also needs a top entry.
            /// </summary>
            private void RefreshRankView()
            {
                mBtnLastRank.SetActive(true);
                if (mTop1SlotItemData != null)
                {
                    mGoLastChampion.SetActive(true);
                    UIHelper.SetLongText(mTextLastPrice, mTop1SlotItemData.score);
                    UIHelper.ShowPlayerBasicCacheInfo(mTop1SlotItemData.id, mTextNameLastChampion, mUIPlayerAvatar);
                }
                else
                {
                    mGoLastChampion.SetActive(false);
                }
            }

            #endregion

            #region triggers

            private void OnPlayerHeadClicked()
            {
                if (mTop1SlotItemData != null)
                {
                    // Always passes null extra data, unlike TimeLimitRank, which passes its cached
                    // field.
                    UIHelper.ShowBlackMarketRankInfo(mRankID, mTop1SlotItemData.id, null);
                }
            }

            //点击上一榜查看
            private void OnBtnLastRankTrigger(GameObject go, PointerEventData data)
            {
                // isShowLastRank makes the timed-rank window open on the previous leaderboard.
                // TimeLimitRank opens it with default data.
                WndMgr.Show<UIBlackMarketTimedRank>(new UIBlackMarketTimedRankData() {isShowLastRank = true});
            }
            #endregion
        }
    }
}
