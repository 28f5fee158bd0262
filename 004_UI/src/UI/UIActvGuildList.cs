/*
 * A window that lists the guilds admitted to one GvG activity, ranked by total power. Each time it
 * is shown, it takes the activity ID and config ID from its data, draws whatever union IDs it
 * already holds, and sends a request for the activity's access list. The acknowledgement handler,
 * registered in RegisterEvent, replaces mUnionIDs. It then either shows the no-guild hint or
 * fetches cached union info asynchronously, sorts the IDs by power and redraws. The loop scroll
 * rect pulls each visible row through BindRankSlotItemData, which reads the shared mUnionIDs and
 * mCacheInfos and passes the ID, position and power to the nested row widget.
 */
#region Auto Generate Code

using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using GameCommon;
using GameEvent;
using alteria;
using UnityEngine;
using UnityEngine.UI;
using UI;
using UnityEngine.EventSystems;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/ActvGuildContest/UIActvGuildList.prefab", "Window", UILabel.Window)]
    [Identifier(1590807343)]
    public class UIActvGuildList : UIBase<UIActivityData>
    {
        #region Fields

        /// <summary>
        /// Copied from Data on every show; acknowledgements carrying any other activity ID are
        /// dropped.
        /// </summary>
        private long mActivityId = 0;
        private int mActivityCfgId = 0;
        private int mContentID = 0;

        protected GameObject mGoTxTnoGuild;
        protected GameObject mGoUIGuildTemplate;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectGuildList;
        protected GameObject mBtnBtnClose;

        #endregion

        #region Unity Methods

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Runs after OnAutoLoad because it needs the found scroll rect and template node;
            // BindRankSlotItemData becomes the per-row fill callback.
            LoopScrollFactory.Create<UIActvGuildListSlotItem>(this.mLoopVerticalScrollRectGuildList,
                this.mGoUIGuildTemplate, this.BindRankSlotItemData, null);
        }

        protected override void OnShown()
        {
            base.OnShown();
            
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            var cfgActivity = CActvOnline.I(mActivityCfgId);
            mContentID = cfgActivity.ContentID;
    		
            // Drawn before the request, so until the acknowledgement arrives the list shows the
            // IDs left from earlier, or the no-guild hint if there are none.
            RefreshView();
            
            // The reply comes back through OnPullGvGAccessUnionIDsAck, not as a return value.
            ReqPullGvGAccessUnionIDs();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        private void OnAutoLoad()
        {
            mGoTxTnoGuild = GameObject.FindByFullPath("Root/Animation/TxTnoGuild");
            mGoUIGuildTemplate = GameObject.FindByFullPath("Root/Animation/GuildList/Viewport/UIGuildTemplate");
            mLoopVerticalScrollRectGuildList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/GuildList");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }

        #endregion

        #region Event Methods

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            
            EventMgr.I.RegisterEvent<PullGvGAccessUnionIDsAck>(TEventType.OnPullGvGAccessUnionIDsAck, OnPullGvGAccessUnionIDsAck, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            
            // Removes every handler registered with this window as owner, including the
            // acknowledgement handler.
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        #region Button Events

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion

        #region Methods
        
        /// <summary>
        /// Row order: a row's index in this list is both its scroll position and its rank, so
        /// sorting this list reorders the ranking.
        /// </summary>
        List<long> mUnionIDs = new List<long>();
        Dictionary<long, UnionCacheInfo> mCacheInfos = new Dictionary<long, UnionCacheInfo>();
        /// <summary>
        /// A missing cache entry yields power 0. An index outside the list, for example index 3
        /// with only 3 IDs, returns and leaves the row's previous contents untouched.
        /// </summary>
        private void BindRankSlotItemData(UIActvGuildListSlotItem model, int index)
        {
            if (index < 0 || index >= mUnionIDs.Count) return;
            var unionId = mUnionIDs[index];
            var unionCacheInfo = mCacheInfos.GetValueOrDefault(unionId);
            var totalPower = unionCacheInfo?.totalPower ?? 0;
            model.SetData(unionId, index, totalPower);
        }

        private void OnPullGvGAccessUnionIDsAck(PullGvGAccessUnionIDsAck ack)
        {
            // Without this check, a reply meant for another activity would overwrite this list.
            if (ack.activityID != mActivityId) return;
            
            // 处理返回数据
            mUnionIDs.Clear();
            // Duplicate IDs in the reply are kept here as separate rows; the fetch below
            // deduplicates only the request set.
            mUnionIDs.AddRange(ack.unionIDs);

            // On the non-empty path the scroll view is not redrawn until the async fetch and sort
            // finish.
            if (mUnionIDs.Count > 0)
            {
                ShowUnionInfoAsync().Forget();
            }
            else
            {
                RefreshView();
            }
        }
        
        async UniTaskVoid ShowUnionInfoAsync()
        {
            // Cleared before awaiting, so any row bound during the fetch shows power 0.
            mCacheInfos.Clear();
            
            // 获取联盟缓存信息
            var unionCacheInfos = await G.Player.GetMeta<UnionMeta>()
                .GetUnionCachesAsync(new HashSet<long>(mUnionIDs), true);
            
            // A null result returns without redrawing, so the view keeps what it last drew.
            if (unionCacheInfos == null) return;
            
            // 保存到字典中
            foreach (var i in unionCacheInfos)
            {
                var unionId = i.unionId;
                // If the same union appears twice in the result, the later entry overwrites the
                // earlier one.
                mCacheInfos[unionId] = i;
            }

            // 按总战力排序
            mUnionIDs.Sort((a, b) =>
            {
                var totalPowerA = mCacheInfos.GetValueOrDefault(a)?.totalPower ?? 0;
                var totalPowerB = mCacheInfos.GetValueOrDefault(b)?.totalPower ?? 0;
                return totalPowerB.CompareTo(totalPowerA);
            });

            RefreshView();
        }

        private void RefreshView()
        {
            // The row count is set before RefreshCells(true) so the scroll rect rebuilds exactly
            // that many rows; the hint is shown only when the count is zero.
            mLoopVerticalScrollRectGuildList.totalCount = mUnionIDs.Count;
            mLoopVerticalScrollRectGuildList.RefreshCells(true);
            
            mGoTxTnoGuild.SetActive(mUnionIDs.Count == 0);
        }

        private void ReqPullGvGAccessUnionIDs()
        {
            G.Player.GetMeta<ActivityMeta>().ReqPullGvGAccessUnionIDs(mActivityId);
        }

        #endregion

        #region UI Widget

        /// <summary>
        /// A single ranked row bound to the template node; the parent sets its contents only
        /// through SetData.
        /// </summary>
        [UINodeDescribe(typeof(UIActvGuildList), "Root/Animation/GuildList/Viewport/UIGuildTemplate")]
        private class UIActvGuildListSlotItem : UIWidget
        {
            #region Fields

            private long mUnionID = 0;
            private UIAllianceSymbolUnit mUIAllianceSymbolUnit;
            private int mIndex;

            private GameObject mGoIconAllianceSymbol;
            private GameObject mGoTxtOrder;
            private GameObject mGoRank1;
            private GameObject mGoRank2;
            private GameObject mGoRank3;
            private GameObject mGoRanks;
            private GARBEZOText mGARBEZOTextTxtName;
            private GARBEZOText mGARBEZOTextScore;
            private GARBEZOText mGARBEZOTextTxtOrder;
            private GameObject mBtnTouch;

            public GameObject GoIconAllianceSymbol => mGoIconAllianceSymbol;
            public GameObject GoTxtOrder => mGoTxtOrder;
            public GameObject GoRank1 => mGoRank1;
            public GameObject GoRank2 => mGoRank2;
            public GameObject GoRank3 => mGoRank3;
            public GameObject GoRanks => mGoRanks;
            public GARBEZOText GARBEZOTextTxtName => mGARBEZOTextTxtName;
            public GARBEZOText GARBEZOTextScore => mGARBEZOTextScore;
            public GARBEZOText GARBEZOTextTxtOrder => mGARBEZOTextTxtOrder;
            public GameObject BtnTouch => mBtnTouch;

            #endregion

            public UIActvGuildListSlotItem()
            {
            }

            public UIActvGuildListSlotItem(GameObject go)
            {
                GameObject = go;
            }

            #region Unity Methods

            protected override void OnLoad()
            {
                this.OnAutoLoad();
                // Created after OnAutoLoad because it wraps the symbol node found there.
                this.mUIAllianceSymbolUnit = this.WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoIconAllianceSymbol);
            }

            private void OnAutoLoad()
            {
                mGoIconAllianceSymbol = mGo.FindByFullPath("IconAllianceSymbol");
                mGoTxtOrder = mGo.FindByFullPath("txt_order");
                mGoRank1 = mGo.FindByFullPath("Bg/Ranks/Rank1");
                mGoRank2 = mGo.FindByFullPath("Bg/Ranks/Rank2");
                mGoRank3 = mGo.FindByFullPath("Bg/Ranks/Rank3");
                mGoRanks = mGo.FindByFullPath("Bg/Ranks");
                mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>("Content/txt_name");
                mGARBEZOTextScore = mGo.GetComponent<GARBEZOText>("Content/RankScore/Score");
                mGARBEZOTextTxtOrder = mGo.GetComponent<GARBEZOText>("txt_order");
                mBtnTouch = mGo.FindByFullPath("Touch");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnTouch, OnBtnTouchTrigger, false);
            }

            #endregion

            #region Event Methods

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
            
                // Drops any event handlers registered with this row as owner.
                EventMgr.I.UnregisterEvent(this);
            }

            #endregion

            #region Methods

            /// <summary>
            /// The view is refreshed first, and then the score text is written from the given
            /// power.
            /// </summary>
            public void SetData(long unionID, int index, long power)
            {
                mUnionID = unionID;
                mIndex = index;
                RefreshView();
                mGARBEZOTextScore.text = UIHelper.ThreeDigitsCommaSeparated(power);
            }

            private void RefreshView()
            {
                // 联盟logo，名字 
                if (mIndex >= 3)
                {
                    mGoRanks.SetActive(false);
                    mGoTxtOrder.SetActive(true);
                    mGARBEZOTextTxtOrder.text = $"{mIndex + 1}";
                }
                else
                {
                    mGoRanks.SetActive(true);
                    mGoTxtOrder.SetActive(false);
                    mGoRank1.SetActive(mIndex == 0);
                    mGoRank2.SetActive(mIndex == 1);
                    mGoRank3.SetActive(mIndex == 2);
                }
                // The name and symbol are filled by union ID, so they depend on what the union
                // cache holds for that ID.
                UIHelper.ShowUnionBasicCacheInfo(mUnionID, mGARBEZOTextTxtName, mUIAllianceSymbolUnit);
            }

            private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
            {
                // Uses the ID stored by the last SetData, so a recycled row opens the union it
                // currently shows.
                UIHelper.ShowUnionInfo(mUnionID, 0);
            }
            
            #endregion
        }

        #endregion
    }
}

#endregion
