/*
 * Shows a window listing the servers matched in an activity's season, one row per server, each row
 * showing the server's name and the first entry of a rank list fetched for that server. OnShown
 * gets the activity's content id and uses it to find a CKvkTemplate config; the first SeasonRank
 * of that config becomes the rank id. It then copies matchServerIds from the activity's season
 * data, sorts them ascending and sizes the loop scroll list. The list's bind callback passes the
 * rank id, activity id and server id to each ServerTemplateItem. The row sends its own rank
 * request and fills itself only when an ack for its rank type and server arrives.
 */
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using GameEvent;
using GameCommon.Hero;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GameCommon;
using System.Collections.Generic;
using ErrCodeCommon = GameCommon.ErrCodeCommon;

namespace UI
{
    /// <summary>
    /// Plain data holder pairing a time value with a name and a config id.
    /// </summary>
    public class MainScheduleInfo
    {
        public long time;
        public string name;
        public int cfgId;
    }

    [GameCommon.Identifier(-1514831886)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvExpd/UIActvExpdGroup.prefab", "Window", UILabel.MainWindow)]
    public class UIActvExpdGroup : UIBase<UIActivityData>
    {
        /// <summary>
        /// Matched server ids, sorted ascending; a cell's index is its position in this list, so
        /// the list must be refilled before totalCount is set.
        /// </summary>
        private readonly List<int> serverIds = new List<int>();

        private long mActivityId;

        private int mActivityCfgId;

        private int mContentID;

        /// <summary>
        /// First entry of the template's SeasonRank; every row uses it both as the requested rank
        /// id and as the rank type its acks are filtered by.
        /// </summary>
        private int mRankId;

        protected UnityEngine.GameObject mGoServerTemplate;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected UnityEngine.GameObject mBtnBtnClose;

        #region Unity
        /// <summary>
        /// OnAutoLoad must run first, because Create receives the list and template references that
        /// it fills in.
        /// </summary>
        protected override void OnLoad()
        {
            this.OnAutoLoad();
            LoopScrollFactory.Create<ServerTemplateItem>(mLoopVerticalScrollRectList, mGoServerTemplate, this.BindServerTemplateData, this.WidgetContainer);
        }

        /// <summary>
        /// Ids are read from Data on every show, so one window instance can be reopened for a
        /// different activity.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            this.mActivityId = this.Data.ActivityId;
            this.mActivityCfgId = this.Data.CfgId;
            this.mContentID = GameCommon.Cfg.CActvOnline.I(mActivityCfgId).ContentID;
            GameCommon.Cfg.CKvkTemplateCfg kvkTemplateCfg = GameCommon.Cfg.CKvkTemplate.I(mContentID);
            // Returning here leaves serverIds and totalCount as an earlier show left them.
            if (kvkTemplateCfg == null)
                return;

            // Requires SeasonRank to hold at least one element; only index 0 is used.
            this.mRankId = kvkTemplateCfg.SeasonRank[0];

            alteria.ActivityItem dbActivityData = Logic.G.Player.GetMeta<Logic.ActivityMeta>()
                .GetActivityData(this.mActivityId);
            // The null-conditional chain treats a missing activity, season data, basic data or id
            // list the same as an empty list, and returns before the list is touched.
            if ((dbActivityData?.kvkSeasonData?.basicData?.matchServerIds?.Count ?? 0) <= 0)
                return;

            // Clearing first keeps ids from an earlier show from piling up. Sorting orders the
            // rows by id; for example, matched ids 1203, 1187 and 1195 appear as 1187, 1195, 1203.
            this.serverIds.Clear();
            this.serverIds.AddRange(dbActivityData.kvkSeasonData.basicData.matchServerIds);
            this.serverIds.Sort();

            // totalCount has to match serverIds before RefreshCells, so the list binds exactly one
            // cell per server.
            this.mLoopVerticalScrollRectList.totalCount = this.serverIds.Count;
            this.mLoopVerticalScrollRectList.RefreshCells();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        /// <summary>
        /// Drops every EventMgr handler registered with this window as owner in a single call.
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        #region ListView
        /// <summary>
        /// The loop list calls this for each cell it binds; the range check drops indices outside
        /// the current server list.
        /// </summary>
        private void BindServerTemplateData(ServerTemplateItem item, int index)
        {
            if (index < 0 || index >= this.serverIds.Count)
                return;

            item.BindData(this.mRankId, this.mActivityId, this.serverIds[index]);
        }
        #endregion

        #region EventListener
        private void OnBtnBtnCloseTrigger(UnityEngine.GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        #endregion

        #region auto generate region，don't modify
        private void OnAutoLoad()
        {
            mGoServerTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Animation/Content/List/Viewport/Content/ServerTemplate");
            mLoopVerticalScrollRectList = GARBEZO.GameObjectExtensions.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>(this.GameObject, "Animation/Content/List");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Animation/BG/btn_close", this.OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
        #endregion

        /// <summary>
        /// One server row. Rows are reused by the loop list, so BindData resets the displayed
        /// leader every time before sending a new request.
        /// </summary>
        [UINodeDescribe(typeof(UIActvExpdGroup), "Animation/Content/List/Viewport/Content/ServerTemplate")]
        private sealed class ServerTemplateItem : UIWidget
        {
            /// <summary>
            /// mRankType and mServerId hold the latest BindData values. All rows receive the same
            /// rank-list event, and these two fields pick out the replies meant for this row.
            /// </summary>
            private int mRankType;
            private UIPlayerAvatar mPlayerAvatar;

            /// <summary>
            /// 0 means no player is shown; the avatar click ignores any value of 0 or less.
            /// </summary>
            private long mPlayerId;
            private int mServerId;

            private UnityEngine.GameObject mGoUIPlayerAvatar;
            private UnityEngine.GameObject mGoSpArrow;
            private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;
            private GARBEZO.UI.GARBEZOText mGARBEZOTextPlayerName;

            #region Unity
            /// <summary>
            /// The avatar widget is created on the object that OnAutoLoad found, so the two steps
            /// must stay in this order.
            /// </summary>
            protected override void OnLoad()
            {
                this.OnAutoLoad();

                this.mPlayerAvatar =
                    this.WidgetContainer.AddSingle<UIPlayerAvatar>(this.mGoUIPlayerAvatar);
            }

            /// <summary>
            /// Subscribes to the avatar created in OnLoad. Every row registers for OnPullRankList,
            /// so the handler must filter by rank type and server.
            /// </summary>
            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                this.mPlayerAvatar.OnClick += OnPlayerHeadClicked;

                EventMgr.I.RegisterEvent<alteria.PullRankListAck>(TEventType.OnPullRankList, this.OnPullRankList, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                this.mPlayerAvatar.OnClick -= OnPlayerHeadClicked;

                EventMgr.I.UnregisterEvent(this);
            }
            #endregion

            #region Ui Logic
            /// <summary>
            /// A reused row could still show the leader of a previous server. The arrow, name,
            /// avatar and player id are therefore cleared before the request, and they reappear
            /// only when a matching ack arrives.
            /// </summary>
            public void BindData(int rankId, long activityId, int serverId)
            {
                this.mRankType = rankId;
                this.mServerId = serverId;

                // The localized suffix under key Text_Invasion_server_me1 is added only when
                // IsSameServer matches the row's server with Logic.G.ServerID; otherwise the name
                // is shown alone.
                string txtMe = Utils.M.IsSameServer(serverId, Logic.G.ServerID)
                    ? GARBEZO.Localization.LocalizationMgr.Get("Text_Invasion_server_me1")
                    : "";
                this.mGARBEZOTextTxt.text = UIHelper.GetServerName(serverId) + txtMe;

                this.mGoSpArrow.SetActive(false);
                this.mPlayerId = 0;
                this.mGARBEZOTextPlayerName.text = "";
                this.mGoUIPlayerAvatar.SetActive(false);
                Logic.G.Player.GetMeta<Logic.RankMeta>().ReqPullRankList(rankId, activityId, 0, 1, 0, serverId);
            }

            /// <summary>
            /// Drops failed acks and acks for other rows. A late reply for a server this row no
            /// longer shows is dropped too, because BindData has already replaced mServerId.
            /// </summary>
            private void OnPullRankList(alteria.PullRankListAck ack)
            {
                if ((GameCommon.ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                    return;

                if (ack.key.rankType != this.mRankType || ack.reqServerID != this.mServerId)
                    return;

                // An empty rank list leaves the arrow and the avatar hidden and the id at 0.
                if (ack.totalRanklist.Count <= 0)
                    return;

                // Only the first entry of totalRanklist is shown.
                this.mPlayerId = ack.totalRanklist[0].id;

                this.mGoSpArrow.SetActive(true);
                this.mGoUIPlayerAvatar.SetActive(true);
                UIHelper.ShowPlayerBasicCacheInfo(this.mPlayerId, this.mGARBEZOTextPlayerName, this.mPlayerAvatar);
            }

            /// <summary>
            /// Does nothing until a matching ack has set a positive player id.
            /// </summary>
            private void OnPlayerHeadClicked()
            {
                if (this.mPlayerId <= 0)
                    return;

                UIHelper.ShowPlayerInfo(this.mPlayerId);
            }
            #endregion

            public ServerTemplateItem()
            {
            }

            public ServerTemplateItem(UnityEngine.GameObject go)
            {
                this.GameObject = go;
            }

            public UnityEngine.GameObject GoUIPlayerAvatar { get { return mGoUIPlayerAvatar; } }
            public UnityEngine.GameObject GoSpArrow { get { return mGoSpArrow; } }
            public GARBEZO.UI.GARBEZOText GARBEZOTextTxt { get { return mGARBEZOTextTxt; } }
            public GARBEZO.UI.GARBEZOText GARBEZOTextPlayerName { get { return mGARBEZOTextPlayerName; } }

            #region auto generate region，don't modify
            /// <summary>
            /// Paths are relative to the row's own object, so every cloned row finds its own
            /// children.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoUIPlayerAvatar = GARBEZO.GameObjectExtensions.FindByFullPath(this.mGo, "UIPlayerAvatar");
                mGoSpArrow = GARBEZO.GameObjectExtensions.FindByFullPath(this.mGo, "sp_arrow");
                mGARBEZOTextTxt = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.mGo, "Name/txt");
                mGARBEZOTextPlayerName = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.mGo, "playerName");
            }
            #endregion
        }
    }
}
