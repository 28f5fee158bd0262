/*
 * Server list window for the login flow. On each show it sends ServerListReq. The ServerListAck
 * handler filters the servers, wraps them in UICreateRoleServerData, sorts them and sets the
 * length of a looping vertical scroll list. Each visible cell then pulls its entry through
 * ProvideData.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using GameCommon;
using Cfg = GameCommon.Cfg;
using GameEvent;
using Network;
using alteria;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using System;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-1801419188)]
    [UIDescribe("Assets/Res/UI/Prefab/UILogin/UICreateRole.prefab", "Window", UILabel.Login)]
    public class UICreateRole : UIBase
    {
        #region refers

        ///服务器模板对象
        protected GameObject mGoSeverTemplate = null;
        ///服务器循环滚动列表
        protected LoopVerticalScrollRect mLoopVerticalScrollRectSeverList = null;
        ///关闭按钮
        protected GameObject mBtnBtnClose = null;
        #endregion

        #region Event

        private void OnAutoLoad()
        {
            mGoSeverTemplate = GameObject.FindByFullPath("Animation/SeverList/ViewRect/Content/SeverTemplate");
            mLoopVerticalScrollRectSeverList = GameObject.GetComponent<LoopVerticalScrollRect>("Animation/SeverList");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Animation/Top/btn_close", this.OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The factory builds UICreateRoleServerItem cells from the template and calls
            // ProvideData with each cell and its index as the list scrolls.
            LoopScrollFactory.Create<UICreateRoleServerItem>(mLoopVerticalScrollRectSeverList, mGoSeverTemplate, ProvideData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // A new request goes out on every show, so the list reflects the server's latest
            // answer.
            global::Singleton<NetManager>.Instance.Send(new ServerListReq());
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Acks reach OnServerListAck until UnregisterEvent removes this window's message
            // handlers.
            global::Singleton<NetManager>.Instance.RegisterMsg<ServerListAck>(this, OnServerListAck);
        }

        private void OnServerListAck(ServerListAck ack)
        {
            ShowServerData(ack);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
            global::Singleton<NetManager>.Instance.UnregisterMsg(this);
        }

        protected override void OnDestroyed()
        {
        }
        #endregion

        /// <summary>
        /// Filtered, sorted entries; the scroll list's indices point into this list.
        /// </summary>
        List<UICreateRoleServerData> mServerData = new List<UICreateRoleServerData>();
        /// <summary>
        /// Skips servers that are keys of MergeServer2NewServer, are in HideServerIDs, or are in
        /// the character server set from TgsHelper. A running server with maintainEndTs 5,000 at
        /// time 4,000 is changed to Maintain on the ack's own Server object, so its cell draws a
        /// grey dot.
        /// </summary>
        private void ShowServerData(ServerListAck ack)
        {
            mServerData.Clear();
            var tgsServerSet = global::Singleton<GARBEZO.TgsHelper>.Instance.CharacterServerIDSet;
            var time = GameTime.Time;
            var oldServerCfgMap = Cfg.CServer.Instance.MergeServer2NewServer;
            foreach (Server server in ack.serverList)
            {
                var serverId = server.serverID;
                if (oldServerCfgMap.ContainsKey(serverId)) continue;
                if (CommonConst.HideServerIDs.Contains(serverId)) continue;
                if (tgsServerSet.Contains(serverId)) continue;
                if (server.status == ServerStatus.ServerStatusRunning && server.maintainEndTs > 0 && time < server.maintainEndTs)
                {
                    server.status = ServerStatus.ServerStatusMaintain;
                }
                mServerData.Add(new UICreateRoleServerData
                {
                    ServerName = UIHelper.GetServerName(server.serverID, server.serverName),
                    ServerId = server.serverID,
                    ServerState = server.status,
                    PlayerNumsState = server.playerNums,
                    IsRecommend = server.isRecommend
                });
            }
            // List.Sort with no comparer uses the comparison that UICreateRoleServerData itself
            // defines.
            mServerData.Sort();
            // totalCount must be set before RefreshCells so the list lays out the right number of
            // cells.
            mLoopVerticalScrollRectSeverList.totalCount = mServerData.Count;
            mLoopVerticalScrollRectSeverList.RefreshCells(true);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void ProvideData(UICreateRoleServerItem item, int index)
        {
            // Indices outside mServerData leave the cell unbound.
            if (index < 0 || index >= mServerData.Count)
            {
                return;
            }
            item.BindData(mServerData[index]);

        }
    }
}
