/*
 * Shows the invasion activity's leaderboard and its reward table in one window with two tabs. On
 * show it reads the rank type from the activity config and works out three things: the defending
 * server, whether the local server is that server, and whether the player is crossing. Tab 0 then
 * pulls the rank list. When rank data arrives, OnPullRankData marks the first few players from
 * other servers as bounty targets. Each row's BindData uses that set and the activity state to
 * choose between the bounty badge, an attack button and a placeholder text, while the reward tab
 * lists reward ids read from config once per showing.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using Activity = GameCommon.Activity;
using GARBEZO;
using System;
using System.Collections.Generic;
using GARBEZO.Localization;
using UnityEngine;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/ActvInvasion/UIActvInvasionRank.prefab", "Window", UILabel.Window)]
    [Identifier(-1072650316)]
    public class UIActvInvasionRank : UIRankBase<UIActvInvasionRankData>
    {
        #region
        /// <summary>
        /// Row widget for one leaderboard entry; it wraps the shared rank template row and adds the
        /// bounty badge, attack button and placeholder text on top of it.
        /// </summary>
        [UINodeDescribe(typeof(UIActvInvasionRank), "Root/Animation/PageRank/ScrollList/Viewport/RankTemplate")]
        class UIActvInvasionRankSlotItem : UIWidget
        {
            #region 00
            public UIActvInvasionRankSlotItem()
            {

            }

            public UIActvInvasionRankSlotItem(GameObject go)
            {
                GameObject = go;
            }
            #endregion

            #region 01
            protected override void OnLoad()
            {
                OnAutoLoad();

                // The inner row is built from the child node found in OnAutoLoad, so OnAutoLoad
                // must run first.
                mUIRankTemplateSlotItem = new(mGoUIRankTemplate);
            }
            #endregion

            #region 02
            protected override void OnHide()
            {
                base.OnHide();

                // Hides the wrapped template row together with this row.
                mUIRankTemplateSlotItem.Hide();
            }
            #endregion

            #region 03
            /// <summary>
            /// Defending server id copied in BindData; OnGetPlayerCacheEvent compares it with the
            /// player's cross-scene server.
            /// </summary>
            private int mDefendServerID;
            private UIRankTemplateSlotItem mUIRankTemplateSlotItem;
            private long mPlayerID;
            /// <summary>
            /// True only when the row was bound in the defender-server branch; the cache callback
            /// reads it to decide whether an attack button may appear at all.
            /// </summary>
            private bool mShowAttack;

            private Activity.ActvInvasionState mState;
            /// <summary>
            /// Sets the row's action widgets, then binds the template row. A row gets no badge,
            /// button or text if its player is from the local player's own server, or if the state
            /// is neither Invading nor Opening. Otherwise the badge follows showHunter. A crossing
            /// player sees the attack button at once. On the defending server the placeholder shows
            /// until the player cache callback decides. Anywhere else only the placeholder shows.
            /// </summary>
            public void BindData(int rankType, alteria
                .RankSlotItemData data, Activity.ActvInvasionState state, bool showHunter
              , int defenderServerId, bool isDefenderServer, bool isCrossing)
            {
                mPlayerID = data.id;
                mState = state;
                int serverId = data.serverId;

                // Reset on every bind so a value from an earlier binding of this row does not
                // carry over.
                mShowAttack = false;
                mDefendServerID = defenderServerId;

                bool needAction = mState == Activity.ActvInvasionState.Invading || mState == Activity.ActvInvasionState.Opening;

                // Cleared before the branch below, so only the defender-server branch leaves a
                // cache callback attached.
                mUIRankTemplateSlotItem.OnGetPlayerCacheEvent = null;

                if (Utils.M.IsSameServer(serverId, Logic.G.Player.ServerID) || !needAction)
                {
                    mGoBounty.SetActive(false);
                    mGoBtnAttack.SetActive(false);
                    mGoTxtNone.SetActive(false);
                }
                else
                {
                    mGoBounty.SetActive(showHunter);

                    if (isCrossing)
                    {
                        mGoTxtNone.SetActive(false);
                        mGoBtnAttack.SetActive(true);
                    }
                    else if (isDefenderServer)
                    {
                        mShowAttack = true;
                        mGoTxtNone.SetActive(true);

                        mGoBtnAttack.SetActive(false);
                        mUIRankTemplateSlotItem.OnGetPlayerCacheEvent = OnGetPlayerCacheEvent;
                    }
                    else
                    {
                        mGoTxtNone.SetActive(true);
                        mGoBtnAttack.SetActive(false);
                    }
                }

                // Runs after the callback is set or cleared, so the template row sees this
                // binding's choice.
                mUIRankTemplateSlotItem.BindData(rankType, data);
            }

            /// <summary>
            /// Cache callback for defender-server rows. It shows the attack button only while the
            /// player's cross-scene info points at the defending server and its crossEndTime has
            /// not passed; otherwise it shows the placeholder text.
            /// </summary>
            private void OnGetPlayerCacheEvent(alteria.PlayerCacheInfoNew cacheInfoNew)
            {
                // Ignores missing caches and caches for any player other than the one last bound
                // to this row.
                if (cacheInfoNew == null || cacheInfoNew.playerID != mPlayerID)
                {
                    return;
                }

                // A callback reaching a row not bound in the defender branch hides both the button
                // and the text.
                if (!mShowAttack)
                {
                    mGoBtnAttack.SetActive(false);
                    mGoTxtNone.SetActive(false);
                    return;
                }

                var crossSceneInfo = cacheInfoNew.BasicInfo.crossSceneInfo;
                // Example: a crossServerID equal to mDefendServerID, with crossEndTime still ahead
                // of GameTime.Time, shows the button; a null crossSceneInfo, a passed end time or
                // a different server shows the text.
                if (crossSceneInfo == null || GameCommon.GameTime.Time > crossSceneInfo.crossEndTime || crossSceneInfo.crossServerID != mDefendServerID)
                {
                    mGoBtnAttack.SetActive(false);
                    mGoTxtNone.SetActive(true);
                }
                else
                {
                    mGoBtnAttack.SetActive(true);
                    mGoTxtNone.SetActive(false);
                }
            }

            private void OnBtnBtnAttackTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                GoToAsync().Forget();
            }

            /// <summary>
            /// Loads the player's cache for the bound id, then closes this window and the main
            /// activity panel and moves the world view to the player's city. It stops without
            /// action for id 0, for a missing or mismatched cache, or for a city id of 0.
            /// </summary>
            private async UniTaskVoid GoToAsync()
            {
                if (mPlayerID == 0) return;

                var ret = await Logic.G.Player.GetMeta<Logic.PlayerCacheMeta>()
                    .GetPlayerCacheAsync(mPlayerID);
                // The row may have been rebound during the await, so the returned cache must still
                // match the current id.
                if (ret == null || ret.playerID != mPlayerID)
                {
                    return;
                }

                var cityID = ret.BasicInfo.cityID;
                if (cityID == 0)
                {
                    return;
                }
                //跳转世界地图

                WndMgr.Hide<UIActvInvasionRank>();
                // Both windows are hidden before the world map is shown.
                WndMgr.Hide<UIActvMainPanel>();

                UIHelper.GoToWorldByUnitIDAndSelectUnit(cityID);
            }

            #region 绑定节点
            private GameObject mGoUIRankTemplate;
            private GameObject mGoBounty;
            private GameObject mGoBtnAttack;
            private GameObject mGoTxtNone;
            private GameObject mBtnBtnAttack;

            public GameObject GoUIRankTemplate
            {
                get
                {
                    return mGoUIRankTemplate;
                }
            }

            public GameObject GoBounty
            {
                get
                {
                    return mGoBounty;
                }
            }

            public GameObject GoBtnAttack
            {
                get
                {
                    return mGoBtnAttack;
                }
            }

            public GameObject GoTxtNone
            {
                get
                {
                    return mGoTxtNone;
                }
            }

            public GameObject BtnBtnAttack
            {
                get
                {
                    return mBtnBtnAttack;
                }
            }

            private void OnAutoLoad()
            {
                mGoUIRankTemplate = mGo.FindByFullPath("UIRankTemplate");
                mGoBounty = mGo.FindByFullPath("Bounty");
                mGoBtnAttack = mGo.FindByFullPath("BtnAttack");
                mGoTxtNone = mGo.FindByFullPath("Txt_None");
                // Same node as mGoBtnAttack; this reference carries the click listener.
                mBtnBtnAttack = mGo.FindByFullPath("BtnAttack");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnBtnAttack, OnBtnBtnAttackTrigger);
            }
            #endregion
            #endregion

        }

        /// <summary>
        /// Tab header widget that writes one caption to both the normal and the selected text of a
        /// tab.
        /// </summary>
        [UINodeDescribe(typeof(UIActvInvasionRank), "Root/Animation/Tabs/tabs/server1")]
        class UIActvInvasionRankTabItem : UIWidget
        {
            #region
            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            #endregion
            #region
            public void BindData(string text)
            {
                mGARBEZOTextNormalText.text = mGARBEZOTextSelectText.text =
                    text;
            }
            #endregion
            #region
            public UIActvInvasionRankTabItem()
            {

            }

            public UIActvInvasionRankTabItem(GameObject go)
            {
                GameObject = go;
            }
            #endregion
            #region 绑定节点
            private GARBEZO.UI.GARBEZOText mGARBEZOTextNormalText;
            private GARBEZO.UI.GARBEZOText mGARBEZOTextSelectText;

            public GARBEZO.UI.GARBEZOText GARBEZOTextNormalText
            {
                get
                {
                    return mGARBEZOTextNormalText;
                }
            }

            public GARBEZO.UI.GARBEZOText GARBEZOTextSelectText
            {
                get
                {
                    return mGARBEZOTextSelectText;
                }
            }

            private void OnAutoLoad()
            {
                mGARBEZOTextNormalText = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Normal/Text");
                mGARBEZOTextSelectText = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Select/Text");
            }
            #endregion
        }
        #endregion

        #region
        /// <summary>
        /// Selected tab index, where 0 is the rank page and 1 the reward page; ShowRankInfo and
        /// ShowSelfRank read it to decide what is visible.
        /// </summary>
        private int mClickTab;
        /// <summary>
        /// Computed in OnShown and passed to every row's BindData.
        /// </summary>
        private int mDefendServerId;
        private bool mIsDefendServer;
        private bool mIsCrossing;
        #endregion
        #region
        public UIActvInvasionRank()
        {

        }
        #endregion
        #region  UI
        protected GameObject mGoRankTemplate;
        protected GameObject mGoTxtBounty;
        protected GameObject mGoTxtEmpty;
        protected GameObject mGoMyRank;
        protected GameObject mGoServer1;
        protected GameObject mGoPageReward;
        protected GameObject mGoUIRankAwardTemplate;
        protected GameObject mGoPageRank;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectScrollList;
        protected TabGroupController mTabGroupControllerTabs;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectPageReward;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtCondition;
        protected GameObject mBtnReturnBtn;
        #endregion

        #region
        protected override void OnLoad()
        {
            OnAutoLoad();
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);

            // Hands the rank scroll list, the row template, the own-rank node and ProviderRankData
            // to the base class.
            InitRankInfo<UIActvInvasionRankSlotItem>(mLoopVerticalScrollRectScrollList, mGoRankTemplate, mGoMyRank
                , ProviderRankData, 0);


            // The reward list is filled through ProviderRewardData from mRankRewardItemDatas.
            LoopScrollFactory.Create<UIRankAwardTemplate>(mLoopVerticalScrollRectPageReward, mGoUIRankAwardTemplate,
                ProviderRewardData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Emptying the reward ids here makes ShowRankRewards reload them from config on the
            // first reward-tab visit of each showing.
            mRankRewardItemDatas.Clear();

            var cfg = GameCommon.Cfg.CActvOnline.I(Data.ActivityCfgID);

            mRankType = cfg.RankID;

            UIHelper.ShowRankCondition(mRankType, mGARBEZOTextTxtCondition);

            mRankId = Data.ActivityID;

            // DefendServerId comes from the activity's attack and defend pair, and mIsDefendServer
            // compares it with the current server id.
            mDefendServerId = Logic.G.Player.GetMeta<Logic.ActivityMeta>()
                .GetInvadeAttackAndDefendServer(Data.ActivityID).DefendServerId;

            mIsDefendServer = Utils.M.IsSameServer(mDefendServerId, Logic.G.ServerID);
            mIsCrossing = Logic.G.Player.GetMeta<Logic.SceneMeta>().IsCrossing;


            mGoPageRank.SetActive(false);
            mGoPageReward.SetActive(false);
            mGoMyRank.SetActive(false);

            //先设置为不显示，
            //排行榜不存在数据，请求时显示
            mTabGroupControllerTabs.SwitchTab(0, true);
        }

        /// <summary>
        /// Tab 0 clears the own-rank row, shows the rank page and requests the list; tab 1 shows
        /// the rewards. Any other index only updates mClickTab.
        /// </summary>
        private void OnClickTab(int tabIndex)
        {
            //重叠时会，清理之，会是的让其看起来有闪动
            mScrollHelper.ReleaseDragState();
            //切换前存储
            mClickTab = tabIndex;

            // mClickTab is already set at this point because ShowSelfRank and ShowRankInfo read
            // it.
            switch (tabIndex)
            {
                case 0:
                    {
                        ShowSelfRank(null);

                        ShowRankInfo();
                        PullRankList(0);
                    }
                    break;
                case 1:
                    {
                        ShowRankRewards();
                    }
                    break;
            }
        }

        /// <summary>
        /// Indices outside mRankItemDatas leave the row unbound. A row gets the bounty badge when
        /// its player id is in mHunterPlayerIds.
        /// </summary>
        private void ProviderRankData(UIActvInvasionRankSlotItem item, int index)
        {
            if (index >= mRankItemDatas.Count || index < 0)
            {
                return;
            }

            var itemData = mRankItemDatas[index];
            bool showHunter = mHunterPlayerIds.Contains(itemData.id);

            item.BindData(mRankType, mRankItemDatas[index], Data.State
                , showHunter, mDefendServerId, mIsDefendServer, mIsCrossing);
        }

        /// <summary>
        /// Reward ids for the current rank type, filled lazily by ShowRankRewards.
        /// </summary>
        List<int> mRankRewardItemDatas = new();

        private void ProviderRewardData(UIRankAwardTemplate item, int index)
        {
            if (index >= mRankRewardItemDatas.Count || index < 0)
            {
                return;
            }

            item.BindData(mRankType, mRankRewardItemDatas[index]);
        }

        HashSet<long> mHunterPlayerIds = new();
        /// <summary>
        /// After the base class handles the pulled data, rebuilds the bounty set for the current
        /// rank type. It walks totalRanklist in order, collects the ids of players whose server
        /// differs from the local one, and stops once the count reaches ServerInvasionBountyCounts.
        /// Example: with a limit of 2 and servers ordered own, other A, own, other B, other C, only
        /// A and B are kept. Data for another rank type is ignored.
        /// </summary>
        protected override void OnPullRankData(int rankType)
        {
            base.OnPullRankData(rankType);
            if (rankType != mRankType)
            {
                return;
            }

            mHunterPlayerIds.Clear();

            var serverId = Logic.G.ServerID;
            var serverInvasionBountyCounts = GameCommon
                .Cfg.CConstCfg.Instance.ServerInvasionBountyCounts;

            var orignerdata = mOrignRankTypesDatas.GetValueOrDefault(mRankType);
            foreach (var data in orignerdata.totalRanklist)
            {
                bool isSameServer = Utils.M.IsSameServer(data.serverId, serverId);
                if (!isSameServer)
                {
                    mHunterPlayerIds.Add(data.id);

                    if (mHunterPlayerIds.Count >= serverInvasionBountyCounts)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Both pages are hidden first, and only the rank page is turned back on while tab 0 is
        /// selected, so a rank refresh arriving on the reward tab does not show the rank page.
        /// </summary>
        protected override void ShowRankInfo(bool needRefill = true)
        {
            base.ShowRankInfo(needRefill);

            mGoPageReward.SetActive(false);
            mGoPageRank.SetActive(false);

            if (mClickTab == 0)
            {
                mGoPageRank.SetActive(true);
            }
        }

        /// <summary>
        /// Hides the own-rank row on the reward tab and shows it otherwise, before the base class
        /// fills it.
        /// </summary>
        protected override void ShowSelfRank(alteria.RankSlotItemData slotItemData)
        {
            if (mClickTab == 1)
            {
                mGoMyRank.SetActive(false);
            }
            else
            {
                mGoMyRank.SetActive(true);
            }

            base.ShowSelfRank(slotItemData);
        }

        /// <summary>
        /// Shows the reward page alone. Reward ids come from the config entry for mRankType only
        /// when the cached list is empty; a missing entry gives an empty list and zero cells.
        /// </summary>
        private void ShowRankRewards()
        {
            mGoPageReward.SetActive(true);
            mGoPageRank.SetActive(false);
            mGoMyRank.SetActive(false);

            if (mRankRewardItemDatas.Count == 0)
            {
                var items =
                    GameCommon.Cfg.CRankRewardSlotCfg.Instance.RankTypeRewardIds.GetValueOrDefault(mRankType)?.Vals;

                mRankRewardItemDatas.Clear();

                mRankRewardItemDatas.AddRange(items ?? new List<int>());
            }

            // Resets the cell count and redraws so the rows match the current list.
            mLoopVerticalScrollRectPageReward.totalCount = mRankRewardItemDatas.Count;
            mLoopVerticalScrollRectPageReward.RefreshCells(true);
        }

        private void OnBtnReturnBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoRankTemplate = mGo.FindByFullPath("Root/Animation/PageRank/ScrollList/Viewport/RankTemplate");
            mGoTxtBounty = mGo.FindByFullPath("Root/Animation/TxtBounty");
            mGoTxtEmpty = mGo.FindByFullPath("Root/Animation/PageRank/txt_empty");
            mGoMyRank = mGo.FindByFullPath("Root/Animation/PageRank/Down/MyRank");
            mGoServer1 = mGo.FindByFullPath("Root/Animation/Tabs/tabs/server1");
            mGoPageReward = mGo.FindByFullPath("Root/Animation/PageReward");
            mGoUIRankAwardTemplate = mGo.FindByFullPath("Root/Animation/PageReward/Viewport/UIRankAwardTemplate");
            mGoPageRank = mGo.FindByFullPath("Root/Animation/PageRank");
            mLoopVerticalScrollRectScrollList = mGo.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Animation/PageRank/ScrollList");
            mTabGroupControllerTabs = mGo.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            mLoopVerticalScrollRectPageReward = mGo.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Animation/PageReward");
            mGARBEZOTextTxtCondition = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/TxtCondition");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, "Root/Animation/ReturnBtn", OnBtnReturnBtnTrigger, out mBtnReturnBtn);
        }
        #endregion
    }
}
