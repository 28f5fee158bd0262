/*
 * Drives the arena window: hero showcase, season countdown, daily challenge button, memory buff
 * node and a paged leaderboard. RefreshUI runs on show, on season change and after each battle; it
 * clears the cached leaderboard and requests the first page. Pages arrive through the
 * OnPullRankList event and are merged into one cached ack, and Refresh copies that list into
 * mRankItemDatas. Entry 0 fills the top-player area, entries from 1 on feed the scrolling rows,
 * and the ack's own-rank entry feeds the separate my-rank row. Dragging to the bottom asks for the
 * next page of 20, which is answered from the cache when the cache already covers it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Logic;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    public partial class UIArena : UIBase
    {
        /// <summary>
        /// Arena config chosen from the current season in RefreshUI. The hero, hero preview and
        /// shop code all read it, so they depend on RefreshUI having run.
        /// </summary>
        private int mArenaCfgID;
        private UIBtnChallenge mUIBtnChallenge;
        private UIDateMemoryNode mUIDateMemoryNode;
        private LoopScrollHelper mScrollHelper;
        /// <summary>
        /// Leaderboard type, used here only to cap the requested page end through GetMaxSize.
        /// </summary>
        private int mRankType = 201;
        
        /// <summary>
        /// Number of leading entries shown outside the scrolling list. Entry 0 is the top player,
        /// so list row i shows entry i + 1, and RANK_START_COUNT - 1 is the index of that top
        /// entry.
        /// </summary>
        private const int RANK_START_COUNT = 1;

        /// <summary>
        /// Accumulated leaderboard. The first successful ack of a season is kept as the cache
        /// object, and later pages are merged into its list. It is null until a page arrives and is
        /// reset by ClearRankInfo.
        /// </summary>
        private PullArenaRankListAck mRankListAck;
        private UIArenaRankSlotItem mMyRankSlotItem;
        private UIPlayerAvatar mFirstPlayerAvatar;
        /// <summary>
        /// Season of the last accepted ack; it starts at 0. An ack from a different season discards
        /// the accumulated list.
        /// </summary>
        private int mSeasonNum;
        /// <summary>
        /// Flat copy of the accumulated list, rebuilt on each Refresh; index 0 is the top player.
        /// </summary>
        private List<RankSlotItemData> mRankItemDatas = new List<RankSlotItemData>();

        #region AUTO-GENERATED UI NODES

        protected GameObject mGoTime;
        protected GameObject mGoUIPlayerAvatar;
        protected GameObject mGoUIBtnChallenge;
        protected GameObject mGoFirst;
        protected GameObject mGoUIRank;
        protected GameObject mGoMyRank;
        protected GameObject mGoFirstInfoRoot;
        protected GameObject mGoFirstEmpty;
        protected GameObject mGoUIDateMemoryNode;
        protected GameObject mGoMemory;
        protected GARBEZOText mGARBEZOTextTime;
        protected Utils.EffectDisplay mEffectDisplaySpine;
        protected GARBEZOImage mGARBEZOImageRoleImg;
        protected GARBEZOImage mGARBEZOImageHeroImg;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected GARBEZOText mGARBEZOTextCount;
        protected GARBEZOText mGARBEZOTextFirstName;
        protected GARBEZOText mGARBEZOTextRankText;
        protected GARBEZOText mGARBEZOTextScoreText;
        protected GARBEZOText mGARBEZOTextMemoryLockTxt;
        protected GARBEZOText mGARBEZOTextTxtServer;
        protected GARBEZOText mGARBEZOTextTxtFirstServer;

        protected GameObject mBtnHeroPreviewBtn;
        protected GameObject mBtnIllustrateBtn;
        protected GameObject mBtnShopBtn;
        protected GameObject mBtnReturnBtn;
        protected GameObject mBtnRecordBtn;
        protected GameObject mBtnTroop;
        protected GameObject mBtnUIBtnChallenge;
        protected GameObject mBtnRewardBtn;
        protected GameObject mBtnFirstInfoBtn;

        private void OnAutoLoad()
        {
            mGoTime = GameObject.FindByFullPath("Root/Up/Time");
            mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/First/UIPlayerAvatar");
            mGoUIBtnChallenge = GameObject.FindByFullPath("Root/Down/UIBtnChallenge");
            mGoFirst = GameObject.FindByFullPath("Root/First");
            mGoUIRank = GameObject.FindByFullPath("Root/List/Viewport/UIRank");
            mGoMyRank = GameObject.FindByFullPath("Root/MyRank");
            mGoFirstInfoRoot = GameObject.FindByFullPath("Root/First/InfoRoot");
            mGoFirstEmpty = GameObject.FindByFullPath("Root/First/FirstEmpty");
            mGoUIDateMemoryNode = GameObject.FindByFullPath("Root/Up/Memory/UIDateMemoryNode");
            mGoMemory = GameObject.FindByFullPath("Root/Up/Memory");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Up/Time/txt");
            mEffectDisplaySpine = GameObject.GetComponent<Utils.EffectDisplay>("Root/Role/Spine");
            mGARBEZOImageRoleImg = GameObject.GetComponent<GARBEZOImage>("Root/Role/RoleImg");
            mGARBEZOImageHeroImg = GameObject.GetComponent<GARBEZOImage>("Root/HeroPreviewBtn/Img");
            mLoopVerticalScrollRectList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/List");
            mGARBEZOTextCount = GameObject.GetComponent<GARBEZOText>("Root/Down/Count");
            mGARBEZOTextFirstName = GameObject.GetComponent<GARBEZOText>("Root/First/InfoRoot/Name");
            mGARBEZOTextRankText = GameObject.GetComponent<GARBEZOText>("Root/First/InfoRoot/RankText");
            mGARBEZOTextScoreText = GameObject.GetComponent<GARBEZOText>("Root/First/InfoRoot/Score");
            mGARBEZOTextMemoryLockTxt = GameObject.GetComponent<GARBEZOText>("Root/Up/Memory/MemoryLockTxt");
            mGARBEZOTextTxtServer = GameObject.GetComponent<GARBEZOText>("Root/MyRank/txt_server");
            mGARBEZOTextTxtFirstServer = GameObject.GetComponent<GARBEZOText>("Root/First/InfoRoot/txt_server");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/HeroPreviewBtn", OnBtnHeroPreviewBtnTrigger, out mBtnHeroPreviewBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Up/IllustrateBtn", OnBtnIllustrateBtnTrigger, out mBtnIllustrateBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Up/ShopBtn", OnBtnShopBtnTrigger, out mBtnShopBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Bottom/ReturnBtn", OnBtnReturnBtnTrigger, out mBtnReturnBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Bottom/RecordBtn", OnBtnRecordBtnTrigger, out mBtnRecordBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Bottom/Troop", OnBtnTroopTrigger, out mBtnTroop);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Down/UIBtnChallenge", OnBtnUIBtnChallengeTrigger, out mBtnUIBtnChallenge);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Up/RewardBtn", OnBtnRewardBtnTrigger, out mBtnRewardBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/First/InfoRoot/Score/InfoBtn", OnBtnFirstInfoBtnTrigger, out mBtnFirstInfoBtn);
        }

        #endregion
        #region LIFECYCLE

        /// <summary>
        /// Nodes are resolved first because every widget built below sits on a node found by
        /// OnAutoLoad.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnChallenge = new UIBtnChallenge(mGoUIBtnChallenge);
            // Rows are bound through ProviderData, and the drag-to-bottom callback loads further
            // pages.
            mScrollHelper = LoopScrollFactory.Create<UIArenaRankSlotItem>(mLoopVerticalScrollRectList, mGoUIRank, ProviderData, null);
            mScrollHelper.AddDragUpdateEvent(null, OnDragBottom);
            // The own-rank row reuses the list row widget on a separate node, so it shows the same
            // fields as a list row.
            mMyRankSlotItem = new UIArenaRankSlotItem(mGoMyRank);
            mFirstPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            mUIDateMemoryNode = new UIDateMemoryNode(mGoUIDateMemoryNode);
            mUIDateMemoryNode.OnMemorySelected += OnMemorySelected;
            // Remove-then-add keeps a single handler on the top-player avatar's click.
            mFirstPlayerAvatar.OnClick -= OnFirstPlayerHeadClicked;
            mFirstPlayerAvatar.OnClick += OnFirstPlayerHeadClicked;
        }

        private void OnMemorySelected(int obj)
        {
            var buffCfgID = G.Player.GetMeta<ArenaMeta>().ArenaBuffCfgID;
            // A negative id means no buff is active, and no tips are shown.
            if (buffCfgID < 0)
            {
                return;
            }

            UIHelper.ShowArenaBuffTips(mGoUIDateMemoryNode.transform as RectTransform, buffCfgID, ArrowDir.Right);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RedPointComponentHelper.AddRedPoint(mGoUIBtnChallenge, Red.RedPointType.ArenaChallenge, redPointMode: Red.RedPointMode.Point);
            RefreshUI();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Both countdown texts are stopped here; ShowTimeInfo and ShowRemainderInfo start them
            // again on the next show.
            mUIBtnChallenge.Hide();
            mMyRankSlotItem.Hide();
            UIHelper.StopTiming(mGARBEZOTextTime);
            UIHelper.StopTiming(mGARBEZOTextCount);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Each handler is registered with this window as owner, which lets UnregisterEvent
            // drop all of them with one call.
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnRefreshArenaChallengeCount, OnRefreshArenaChallengeCount, this);
            GameEvent.EventMgr.I.RegisterEvent<PullArenaRankListAck>(GameEvent.TEventType.OnPullArenaRankList, OnPullRankList, this);
            GameEvent.EventMgr.I.RegisterEvent<bool, long>(GameEvent.TEventType.OnArenaBattleFinished, OnArenaBattleFinished, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnArenaSeasonNumChanged, OnArenaSeasonNumChanged, this);
            
            //选手战力计算可能会修改 但没发送排行榜同步 需要监听
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnRefreshArenaCombatPower, OnRefreshArenaCombatPower, this);
            
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.NewDateMemoryClaimed, OnNewDateMemoryClaimed, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnArenaSeasonNumChanged()
        {
            RefreshUI();
        }

   
        /// <summary>
        /// Order matters here. The cache is cleared before the page request, so PullRankList cannot
        /// answer from an older list and always sends a request starting at entry 0. ShowRankInfo
        /// then sets the list to zero rows until that page arrives. The top-player and own-rank
        /// areas keep their previous content until Refresh runs.
        /// </summary>
        private void RefreshUI()
        {
            ClearRankInfo();

            var seasonNum = G.Player.GetMeta<ArenaMeta>().SeasonNum;
            // The config id is derived from the season number, so a season change switches the
            // hero and shop the window shows.
            mArenaCfgID = ArenaUtils.GetArenaCfgIDBySeason(seasonNum);
            ShowHeroInfo();
            ShowTimeInfo();
            ShowRemainderInfo();
            PullRankList(RANK_START_COUNT - 1);
            ShowRankInfo();
           
            RefreshMemory();
        }

        private void RefreshMemory()
        {
            var buffCfgID = G.Player.GetMeta<ArenaMeta>().ArenaBuffCfgID;
            if (buffCfgID < 0)
            {
                // With no active buff the whole memory area is hidden.
                mGoMemory.SetActive(false);
                return;
            }
            mGoMemory.SetActive(true);
            CArenaBuffCfg cfg = CArenaBuff.I(buffCfgID);
            mUIDateMemoryNode.RefreshArenaMemoryUI(cfg.MemoryID);
        
            var state = G.Player.GetMeta<DateMemoryMeta>().GetMemoryState(cfg.MemoryID);
            // The lock text gets one of two fixed strings, depending on whether the memory's state
            // is Claimed.
            mGARBEZOTextMemoryLockTxt.text = state != DataModel.DateMemoryState.Claimed ? "Text_Vip_buff_list_title_1" : "Text_Memory_Group_ActivationEnd";
        }

        private void ShowHeroInfo()
        {
            var cfg = GameCommon.Cfg.CArena.I(mArenaCfgID);
            UIHelper.ShowHeroSpine(cfg.HeroID, mEffectDisplaySpine, mGARBEZOImageRoleImg);
            UIHelper.SetHeroBasicInfo(cfg.HeroID, null, false, mGARBEZOImageHeroImg, null, null, false, null, null);
        }

        private void ShowTimeInfo()
        {
            // The previous countdown is stopped before a new one starts toward the season end,
            // since RefreshUI can run several times while the window stays open.
            UIHelper.StopTiming(mGARBEZOTextTime);
            var endTime = G.Player.GetMeta<ArenaMeta>().SeasonEndTime;
            UIHelper.StartTiming(mGARBEZOTextTime, endTime, "Text_Arena_Countdown");
        }

        private void OnRefreshArenaChallengeCount()
        {
            ShowRemainderInfo();
        }

        /// <summary>
        /// The battle result and score are ignored; the whole window is rebuilt, which also resets
        /// the cached leaderboard.
        /// </summary>
        private void OnArenaBattleFinished(bool isWin, long score)
        {
            RefreshUI();
        }

        /// <summary>
        /// DailyChallengeCount acts as the number of challenges already used today. Below the free
        /// daily number the button is free, and the text shows remaining and total: with 5 free and
        /// 2 used it shows 3 of 5. From there up to MaxChallengeCount each extra challenge costs
        /// gems, taken from the additional spend table at index used minus free. With 5 free and 6
        /// used, the price is entry 1, and the text counts down to the next daily reset. At or
        /// above the maximum, the button is grayed with no cost.
        /// </summary>
        private void ShowRemainderInfo()
        {
            // Stopped first so that, in the free branch, the plain count text is not replaced by a
            // countdown started in an earlier call.
            UIHelper.StopTiming(mGARBEZOTextCount);
            var challengeMaxCount = G.Player.GetMeta<ArenaMeta>().DailyChallengeCount;
            var maxCount = GameCommon.ArenaUtils.MaxChallengeCount;
            if (challengeMaxCount < CConstCfg.Instance.ArenaDailyChallengeNum)
            {
                UIHelper.SetGray(mGoUIBtnChallenge, false);
                mUIBtnChallenge.BindData(0, 0);
                mGARBEZOTextCount.text = LocalizationMgr.Format("Text_Arena_Time", CConstCfg.Instance.ArenaDailyChallengeNum - challengeMaxCount, CConstCfg.Instance.ArenaDailyChallengeNum);
                return;
            }
            
            var endTime = G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs;
            UIHelper.StartTiming(mGARBEZOTextCount, endTime, "Text_Arena_Refresh");
            if (challengeMaxCount < maxCount)
            {
                var additionalIndex = challengeMaxCount - CConstCfg.Instance.ArenaDailyChallengeNum;
                var cost = GameCommon.Cfg.CConstCfg.Instance.ArenaDailyAdditionalChallengeNumSpend[additionalIndex];
                UIHelper.SetGray(mGoUIBtnChallenge, false);
                mUIBtnChallenge.BindData(GameCommon.Const.ResID.GEM, cost);
                return;
            }
            
            mUIBtnChallenge.BindData(0, 0);
            UIHelper.SetGray(mGoUIBtnChallenge, true);
        }


        #endregion
        #region UI EVENT

        private void OnBtnHeroPreviewBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.ShowHeroPreview(GameCommon.Cfg.CArena.I(mArenaCfgID).HeroID);
        }

        private void OnBtnIllustrateBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.ShowRuleTips(17001);
        }

        private void OnBtnShopBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var cfg = GameCommon.Cfg.CArena.I(mArenaCfgID);
            WndMgr.Show<UIShop>(new UIShopData { SelectedShopID = cfg.Shop });
        }

        private void OnBtnReturnBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnRecordBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            WndMgr.Show<UIArenaRecord>();
        }


        private void OnBtnTroopTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.ShowUIMapCreateTroopByArena();
        }

        private void OnBtnRewardBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            WndMgr.Show<UIRankReward>(new UIRankRewardData
            {
                RankTypes = new List<int>
                {
                    202,
                    201
                }
            });
        }

        private void OnBtnUIBtnChallengeTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var meta = G.Player.GetMeta<ArenaMeta>();
            // Players who must first create a troop are sent to troop creation before any
            // challenge check.
            if (meta.NeedShowCreateTroop())
            {
                UIHelper.ShowUIMapCreateTroopByArena();
                return;
            }
            
            // Any failure code is shown as a tip, and the enemy window opens only on success.
            var errorCode = meta.CheckCanArenaChallenge(null, true);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
                return;
            }

            WndMgr.Show<UIArenaEnemy>();
        }

        private void OnBtnFirstInfoBtnTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            // With no entries there is no top player to open.
            if (mRankItemDatas.Count == 0)
            {
                return;
            }

            UIHelper.ShowArenaTeamInfo(mRankItemDatas[RANK_START_COUNT - 1].id);
        }

        #endregion
        #region UI Logic

        private void ClearRankInfo()
        {
            mRankListAck = null;
            mRankItemDatas.Clear();
        }

        private void OnPullRankList(PullArenaRankListAck ack)
        {
            // Failed responses are dropped, leaving the cache and list as they were.
            if ((GameCommon.ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            // 竞技场需要每个赛季刷新
            if (ack.seasonNum != mSeasonNum)
            {
                // Clearing here makes the new season's ack become the cache in the else branch
                // below.
                ClearRankInfo();
                mSeasonNum = ack.seasonNum;
            }
            
            if (mRankListAck != null)
            {
                // Overlap removal uses count = (new page length - ack.begin), capped by (cached
                // length - ack.begin). For a next-page reply with 20 cached and begin 20, both
                // terms are 0, nothing is removed, and the page is appended to give 40 entries.
                // The page is appended at the end whatever its begin, and only the list is merged;
                // the own-rank entry stays the one from the kept ack.
                var serverDataCount = ack.totalRanklist.Count;
                var curCount = mRankListAck.totalRanklist.Count;
                var count = Math.Min(serverDataCount - ack.begin, curCount - ack.begin);
                if (count > 0)
                {
                    mRankListAck.totalRanklist.RemoveRange(ack.begin, count);
                }

                mRankListAck.totalRanklist.AddRange(ack.totalRanklist);
            }
            else
            {
                mRankListAck = ack;
            }

            mScrollHelper.ReleaseDragState();
            Refresh(mRankListAck);
        }

        protected void OnDragBottom()
        {
            // Continues from the cached length: with 20 cached, the next request starts at 20.
            if (mRankListAck != null)
            {
                PullRankList(mRankListAck.totalRanklist.Count);
            }
            else
            {
                PullRankList(RANK_START_COUNT - 1);
            }
        }

        private void OnFirstPlayerHeadClicked()
        {
            if (mRankItemDatas.Count == 0)
            {
                return;
            }

            UIHelper.ShowPlayerInfo(mRankItemDatas[RANK_START_COUNT - 1].id);
        }

        private void ProviderData(UIArenaRankSlotItem item, int index)
        {
            // Row indices are shifted by one because entry 0 sits in the top-player area, so row 0
            // binds entry 1. Rows past the data are left unbound.
            var dataIndex = index + RANK_START_COUNT;
            if (dataIndex >= mRankItemDatas.Count || index < 0)
            {
                return;
            }

            item.BindData(mRankItemDatas[dataIndex]);
        }

        /// <summary>
        /// A page is 20 entries from begin. A cached list that already reaches the page end, or
        /// already holds totalNum entries, is just redrawn: with 40 cached, begin 20 gives end 40
        /// and no request. Otherwise the end is capped by the rank type's max size and a request is
        /// sent. The reply comes back through OnPullRankList.
        /// </summary>
        protected virtual void PullRankList(int begin)
        {
            var maxCountPerPage = 20;
            var end = begin + maxCountPerPage;
            if (mRankListAck != null)
            {
                var totalCount = mRankListAck.totalRanklist.Count;
                if (totalCount >= end || totalCount >= mRankListAck.totalNum)
                {
                    Refresh(mRankListAck);
                    return;
                }
            }

            var meta = G.Player.GetMeta<ArenaMeta>();
            end = Math.Min(end, GameCommon.Const.RankType.GetMaxSize(mRankType));
            meta.ReqPullArenaRankList(begin, end);
        }

        protected void Refresh(PullArenaRankListAck ack)
        {
            mRankItemDatas.Clear();
            // Ids go into a set so each player is requested once. The cache request is not
            // awaited; rows fill names through their own cache lookups.
            var ids = new HashSet<long>(ack.totalRanklist.Select((slotItemData) => slotItemData.id));
            mRankItemDatas.AddRange(ack.totalRanklist);
            G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCachesAsync(ids).Forget();
            // Called with needRefill false here, while RefreshUI uses the default true.
            ShowRankInfo(false);
            
            ShowTop1RankInfo();
            ShowSelfRank(ack.selfRankSlotItemData);
        }


        private void ShowRankInfo(bool needRefill = true)
        {
            // Rows exclude the top entry: 21 entries give 20 rows, and an empty list gives 0
            // rather than -1.
            mLoopVerticalScrollRectList.totalCount = Math.Max(mRankItemDatas.Count - 1, 0);
            mLoopVerticalScrollRectList.RefreshCells(needRefill);
        }

        private void ShowTop1RankInfo()
        {
            if (mRankItemDatas.Count == 0)
            {
                // With no entries the avatar gets the empty data, and the placeholder replaces the
                // info root.
                mFirstPlayerAvatar.Show(UIPlayerAvatar.EmptyCustomData);
                mGoFirstInfoRoot.SetActive(false);
                mGoFirstEmpty.SetActive(true);
                return;
            }

            mGoFirstInfoRoot.SetActive(true);
            mGoFirstEmpty.SetActive(false);

            var topRankInfo = mRankItemDatas[0];
            long userId = topRankInfo.id;
            // Name and avatar come from the player cache, and combat power and server are written
            // when it answers. The arena score below is set directly from the entry.
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextFirstName, mFirstPlayerAvatar, null, null, "", true, cache =>
            {
                mGARBEZOTextScoreText.text = UIHelper.ThreeDigitsCommaSeparated(cache.ArenaCombatPower);
                mGARBEZOTextTxtFirstServer.text = cache.serverName;
            });
            mGARBEZOTextRankText.text = UIHelper.ThreeDigitsCommaSeparated(topRankInfo.score);
        }

        private void OnRefreshArenaCombatPower()
        {
            // Uses the own-rank entry of the cached ack; with no cache this passes null, which
            // hides the row.
            ShowSelfRank(mRankListAck?.selfRankSlotItemData);
        }

        private void OnNewDateMemoryClaimed(int arg1, int arg2)
        {
            RefreshMemory();
        }

        private void ShowSelfRank(RankSlotItemData slotItemData)
        {
            // An id of 0 is treated as no own entry.
            if (slotItemData == null || slotItemData.id == 0)
            {
                mGoMyRank.SetActive(false);
                return;
            }
            
            // A zero score is replaced with the player's current arena score. This writes into the
            // entry object itself, which belongs to the cached ack, so the value stays for later
            // redraws.
            if (slotItemData.score == 0)
            {
                slotItemData.score = G.Player.GetMeta<ArenaMeta>().Score;
            }
            
            mGoMyRank.SetActive(true);
            mMyRankSlotItem.Show();
            mMyRankSlotItem.BindData(slotItemData);
        }
        
        #endregion
    }
}
