using GameCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARBEZO;
using UI;
using Const = GameCommon.Const;

namespace Logic
{
    /// <summary>
    /// 历史聊天获取管理
    /// </summary>
    public class HistoryMessagePullManager
    {
        /// <summary>
        /// 每次拉取多少条历史记录
        /// </summary>
        public const int PULL_HISTORY_COUNT_EVERY_TIME = 20;

        /// <summary>
        /// 拉取历史记录响应超时
        /// </summary>
        private const int PULL_HISTORY_REQUEST_TIMEOUT = 50000000;

        /// <summary>
        /// 拉取历史记录间隔
        /// </summary>
        private const int PULL_HISTORY_REQUEST_INTERVAL = 5000000;

        /// <summary>
        /// 如果拉取消息超时次数超过此值，则不再拉取
        /// </summary>
        public const int PULL_HISTORY_REQUEST_TIMEOUT_COUNT = 3;
        /// <summary>
        /// Age limit in seconds, 1,296,000 s = 15 days; a page whose first message is further than
        /// this from now marks the room as having no more messages.
        /// </summary>
        private const long MAX_PULL_MESSAGE_TIME = 1296000L;

        /// <summary>
        /// 上次拉取时间
        /// </summary>
        private static long sLastPullTimestamp;

        /// <summary>
        /// TGS ChatClient
        /// </summary>
        private TGS.Chat.ChatClient mTgsChatClient;
        private GARBEZO.TgsChatClientHandler mChatClientHandler;
        private ChatRoomMgr mChatRoomMgr;

        /// <summary>
        /// 用于检查房间状态是否异常
        /// </summary>
        private readonly Dictionary<ChatRoomName, ChatPullInfo> mPullHistoryRequestInfoDict = new Dictionary<ChatRoomName, ChatPullInfo>();
        public void Init(TGS.Chat.ChatClient tgsChatClient, GARBEZO.TgsChatClientHandler tgsChatClientHandler, ChatRoomMgr roomMgr)
        {
            mTgsChatClient = tgsChatClient;
            mChatClientHandler = tgsChatClientHandler;
            mChatRoomMgr = roomMgr;

            mChatClientHandler.OnDisconnectEvent += OnDisconnect;
            mChatClientHandler.OnLeaveMucRoomEvent += OnLeaveMucRoom;
            mChatClientHandler.OnReceiveMessageEvent += OnReceiveMessage;
            mChatClientHandler.OnLoginEvent += OnLogin;

            // If the client is already online when Init runs, no login event will arrive, so the
            // state is reset and the login path is replayed by hand.
            if (tgsChatClient.IsOnline())
            {
                // 掉线情况下可能有登入状态
                OnDisconnect();
                OnLogin(tgsChatClient.IsOnline());
            }
        }

        public void DeInit()
        {
            if (mChatClientHandler == null)
            {
                return;
            }

            mChatClientHandler.OnDisconnectEvent -= OnDisconnect;
            mChatClientHandler.OnLeaveMucRoomEvent -= OnLeaveMucRoom;
            mChatClientHandler.OnReceiveMessageEvent -= OnReceiveMessage;
            mChatClientHandler.OnLoginEvent -= OnLogin;

            mTgsChatClient = null;
            mChatClientHandler = null;
        }

        public void Destroy()
        {
            DeInit();
            mPullHistoryRequestInfoDict.Clear();
        }

        public void LeaveMucRoom(ChatRoomName roomName)
        {
            if (!mTgsChatClient.IsOnline())
            {
                return;
            }

            if (!mPullHistoryRequestInfoDict.ContainsKey(roomName))
            {
                return;
            }
            if (roomName.IsValid())
            {
                if (!ChatRoomNameHelper.IsPrivateChat(roomName))
                {
                    D.I?.InfoFormat("<X3Chat>: TgsChatClient LeaveMucRoom {0}", roomName);
                    _ = mTgsChatClient.LeaveRoomAsync(roomName);
                }
            }
            RemoveRoomUpdate(roomName);
        }

        /// <summary>
        /// 每帧更新（驱动拉取逻辑）
        /// </summary>
        /// <param name="deltaTime">帧间隔</param>
        public void Update(float deltaTime)
        {
            if (!mTgsChatClient.IsOnline())
            {
                return;
            }

            long ticks = ChatHistoryTicks;
            // Pulls are throttled to one pass every PULL_HISTORY_REQUEST_INTERVAL ticks, 5,000,000
            // ticks or 0.5 s, shared by all instances because the timestamp is static.
            if (sLastPullTimestamp + PULL_HISTORY_REQUEST_INTERVAL < ticks)
            {
                sLastPullTimestamp = ticks;

                CheckWaitingResponseState();

                _ = CheckRoomState();
            }
        }

        /// <summary>
        /// 用于Debug
        /// </summary>
        public ChatPullInfo GetPullHistoryRequestInfo(ChatRoomName roomName)
        {
            mPullHistoryRequestInfoDict.TryGetValue(roomName, out var info);
            return info;
        }

        public async Task AddRoomUpdate(ChatRoomType roomType, ChatRoomName roomName, long initMark = 0)
        {
            if (!roomName.IsValid())
            {
                return;
            }
            // A room is registered once; a second add is ignored even if the first enter attempt
            // failed, and CheckRoomState retries instead.
            if (mPullHistoryRequestInfoDict.ContainsKey(roomName))
            {
                // 重复，则立即返回（保证退出后再进入，依旧为单次唯一）
                return;
            }

            var info = ChatPullInfo.Create(roomType, roomName);

            // The entry is added before the await so a concurrent add of the same room returns
            // early instead of entering twice.
            mPullHistoryRequestInfoDict.Add(roomName, info);

            info.InitLastReadMark = initMark;

            if (!roomType.IsPrivateChat())
            {
                if (mChatClientHandler.IsLogin)
                {
                    // 登入状态则可以进入房间
                    D.I?.InfoFormat("<X3Chat>: TgsChatClient EnterMucRoom {0}", roomName);
                    var result = await mTgsChatClient.EnterRoomAsync(roomName);
                    if (result.Data.success)
                    {
                        info.isConnected = result.Data.success;
                        D.I?.InfoFormat("<X3Chat>: TgsChatClient EnterMucRoom Success {0}", roomName);
                    }
                    else
                    {
                        D.I?.InfoFormat("<X3Chat>: TgsChatClient EnterMucRoom Failed {0} {1}", roomName, result.Data.errMsg);
                    }

                    // 后续会定时检查进入房间的状态。
                    StartProcessPendingPullRequests();
                }
                else
                {
                    D.I?.InfoFormat("<X3Chat>: Not EnterMucRoom mChatClientHandler.IsLogin == false  {0}", roomName);
                }
            }
            else
            {
                // 私聊不存在进入逻辑
                if (mChatClientHandler.IsLogin)
                {
                    info.isConnected = mChatClientHandler.IsLogin;

                    StartProcessPendingPullRequests();
                }
            }
        }

        /// <summary>
        /// 将房间移除
        /// </summary>
        /// <param name="roomName"></param>
        public void RemoveRoomUpdate(ChatRoomName roomName)
        {
            if (mPullHistoryRequestInfoDict.TryGetValue(roomName, out var req))
            {
                // 退出前，清空状态
                req.Reset();
                mPullHistoryRequestInfoDict.Remove(roomName);
            }
        }

        public void PullNextHistoryMessage(ChatRoomName roomName, long needMsgMark = 0, Action<ChatRoomName, bool> onFinishCallback = null)
        {
            if (!mTgsChatClient.IsOnline())
            {
                onFinishCallback?.Invoke(roomName, false);
                return;
            }

            var info = GetPullHistoryRequestInfo(roomName);
            if (info == null)
            {
                onFinishCallback?.Invoke(roomName, false);
                return;
            }

            // 如果没有加入房间，则不往下进行。
            if (info.state == PullHistoryRequestStateEnum.Standby && !info.IsNeedPullMsg(needMsgMark, false))
            {
                onFinishCallback?.Invoke(roomName, false);
                return;
            }

            // Resetting the request with the wanted mark makes the scheduler pick this room up;
            // the pull itself is started by StartProcessPendingPullRequests.
            info.GetChatRequestInfo(PullRequestEnum.History).Reset(needMsgMark);//获取上次requset的request info

            if (onFinishCallback != null)
            {
                info.onFinishCallbackList.Add(onFinishCallback);
            }

            StartProcessPendingPullRequests();
        }

        public void PullNewMessage(ChatRoomName roomName, long needMsgMark = 0, Action<ChatRoomName,bool> onFinishCallback=null)
        {
            if (!mTgsChatClient.IsOnline())
            {
                onFinishCallback?.Invoke(roomName, false);
                return;
            }

            var info = GetPullHistoryRequestInfo(roomName);
            if (info == null)
            {
                onFinishCallback?.Invoke(roomName, false);
                return;
            }
            // 如果没有加入房间，则不往下进行。
            if (info.state == PullHistoryRequestStateEnum.Standby && !info.IsNeedPullMsg(needMsgMark, true))
            {
                // Unlike the history path, having nothing new to pull counts as success.
                onFinishCallback?.Invoke(roomName, true);
                return;
            }
            info.GetChatRequestInfo(PullRequestEnum.New).Reset(needMsgMark);//获取本次requset的request info
            if (onFinishCallback != null)
            {
                info.onFinishCallbackList.Add(onFinishCallback);
            }
            StartProcessPendingPullRequests();
        }

        /// <summary>
        /// 是否需要拉取消息
        /// </summary>
        /// <param name="roomName"></param>
        /// <param name="needMsgMark"></param>
        /// <returns></returns>
        public bool HasUnreadMessageNeedPull(ChatRoomName roomName, long needMsgMark = 0)
        {
            var info = GetPullHistoryRequestInfo(roomName);
            if (info == null)
            {
                return false;
            }

            var hisRequest = info.GetChatRequestInfo(PullRequestEnum.History);
            if (hisRequest.noMoreMsg)
            {
                return false;
            }

            // 这里仅支持初始化的长度
            return needMsgMark == info.InitLastReadMark && info.initUnreadMsgCount.HasValue && info.initUnreadMsgCount > 0;
        }

        // 查看是否有长时间未响应的拉取请求
        private void CheckWaitingResponseState()
        {
            long now = ChatHistoryTicks;

            bool checkResult = false;
            foreach (var req in mPullHistoryRequestInfoDict.Values)
            {
                // A request counts as timed out after PULL_HISTORY_REQUEST_TIMEOUT ticks,
                // 50,000,000 ticks or 5 s, of waiting; it is put back to Standby so the queue can
                // move on.
                if (req.state == PullHistoryRequestStateEnum.WaitingResponse && req.lastRequestTimestamp + PULL_HISTORY_REQUEST_TIMEOUT < now)
                {
                    D.I?.Info("<X3Chat>ProcessPendingPullRequests: Last request timed out, ChannelId = " + req.roomName);

                    req.state = PullHistoryRequestStateEnum.Standby;
                    req.timeoutCount++;
                    checkResult = true;
                    // Callbacks fail only once timeoutCount exceeds the limit, so with a limit of
                    // 3 the fourth timeout reports failure; earlier timeouts just retry.
                    if (req.timeoutCount > PULL_HISTORY_REQUEST_TIMEOUT_COUNT)
                    {
                        req.InvokeOnFinishCallbacks(false);
                    }
                }
            }

            if (checkResult)
            {
                StartProcessPendingPullRequests();
            }
        }

        public void StartProcess()
        {
            StartProcessPendingPullRequests();
        }

        /// <summary>
        /// Only one request is in flight across all rooms; each pass starts at most one, in
        /// priority order: unread count, then older history, then newer messages.
        /// </summary>
        private void StartProcessPendingPullRequests()
        {
            if (!UIHelper.IsUnlock(Const.FunctionType.Chat, false))
            {
                return;
            }

            // 存在等待响应的，则全部一起等待
            foreach (var kv in mPullHistoryRequestInfoDict)
            {
                // Any room still waiting blocks every other room until it answers or times out.
                if (kv.Value.state == PullHistoryRequestStateEnum.WaitingResponse)
                {
                    // 某个正在等待
                    return;
                }
            }

            {
                // 先去获取未拉取的时间的消息数量，以便于快速感知时间段内的消息个数
                var info = mPullHistoryRequestInfoDict.Values.Where(info =>
                {
                    return info.ShouldPullNewMessageCount();
                }).FirstOrDefault();
                if (info != null)
                {
                    // Each started request returns at once; the next pass is driven by its
                    // completion or by Update.
                    _ = InternalPullNewMessageCount(info.roomName, info.InitLastReadMark);
                    return;
                }
            }

            {
                var info = mPullHistoryRequestInfoDict.Values.Where(info =>
                {
                    return info.ShouldPullMessage(PullRequestEnum.History);
                }).FirstOrDefault();
                if (info != null)
                {
                    _ = InternalPullNextHistoryMessageByDbId(info.roomName);
                    return;
                }
            }
            {
                var info = mPullHistoryRequestInfoDict.Values.Where(info =>
                {
                    return info.ShouldPullMessage(PullRequestEnum.New);
                }).FirstOrDefault();
                if (info != null)
                {
                    _ = InternalPullNewMessageByDbId(info.roomName);
                    return;
                }
            }
        }

        /// <summary>
        /// 实际处理拉取聊天记录
        /// </summary>
        private async Task InternalPullNextHistoryMessageByDbId(ChatRoomName roomName)
        {
            var info = GetPullHistoryRequestInfo(roomName);
            info.state = PullHistoryRequestStateEnum.WaitingResponse;
            info.lastRequestTimestamp = ChatHistoryTicks;
            info.pullingType = PullRequestEnum.History;

            long startDBId = info.GetCurrentReqID();
            D.I?.Info($"<X3Chat>PullHistoryMessage Start Room:{roomName} Start DBId:{startDBId} time:{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss}");
            var dataReply = await mTgsChatClient.GetHistoryMessageByDbIdAsync(roomName, startDBId.ToString(), false, PULL_HISTORY_COUNT_EVERY_TIME);
            // 2000 is the success code here; on any other code the state returns to Standby and
            // waiting callbacks fail.
            if (dataReply.ErrorCode != 2000)
            {
                D.I?.Info($"<X3Chat>PullHistoryMessage Error Room:{roomName} ErrorCode:{dataReply.ErrorCode} ErrorMsg:{dataReply.ErrorMsg}");
                // 需要将状态重置
                info.state = PullHistoryRequestStateEnum.Standby;
                info.InvokeOnFinishCallbacks(false);
                return;
            }

            // State goes back to Standby only after the messages are handed over; OnHistoryMessage
            // also sets it, so either order ends in Standby.
            mChatRoomMgr.OnHistoryMessage(dataReply.Data.jid, dataReply.Data.messages, true);
            info.state = PullHistoryRequestStateEnum.Standby;
        }

        /// <summary>
        /// 实际处理拉取聊天记录
        /// </summary>
        private async Task InternalPullNewMessageByDbId(ChatRoomName roomName)
        {
            var info = GetPullHistoryRequestInfo(roomName);
            info.state = PullHistoryRequestStateEnum.WaitingResponse;
            info.lastRequestTimestamp = ChatHistoryTicks;
            info.pullingType = PullRequestEnum.New;
            long startDBId = info.GetCurrentReqID();

            D.I?.Info($"<X3Chat>PullNewMessage {roomName} Start DBId:{startDBId}  time:{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss}");

            var dataReply = await mTgsChatClient.GetHistoryMessageByDbIdAsync(roomName, startDBId.ToString(), true, PULL_HISTORY_COUNT_EVERY_TIME);
            if (dataReply.ErrorCode != 2000)
            {
                D.I?.Info($"<X3Chat>PullNewMessage Error Room:{roomName} ErrorCode:{dataReply.ErrorCode} ErrorMsg:{dataReply.ErrorMsg}");
                // 需要将状态重置
                info.state = PullHistoryRequestStateEnum.Standby;
                info.InvokeOnFinishCallbacks(false);
                return;
            }
            info.state = PullHistoryRequestStateEnum.Standby;
            mChatRoomMgr.OnHistoryMessage(dataReply.Data.jid, dataReply.Data.messages, true);
        }

        /// <summary>
        /// 实际处理拉取聊天记录
        /// </summary>
        private async Task InternalPullNewMessageCount(ChatRoomName roomName, long needMsgMark = 0)
        {
            var info = GetPullHistoryRequestInfo(roomName);
            info.state = PullHistoryRequestStateEnum.WaitingResponse;

            D.I?.Info($"<X3Chat>InternalPullNewMessageCount {roomName} Start DBId:{needMsgMark}  time:{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss}");

            var dataReply = await mTgsChatClient.GetNewChatMsgCountAsync(roomName, info.InitLastReadMark.ToString());
            // State is cleared before the error check so a failed count still lets the queue
            // continue; a failed count is stored as 0 so it is not fetched again.
            info.state = PullHistoryRequestStateEnum.Standby;
            if (dataReply.ErrorCode != 2000)
            {
                info.initUnreadMsgCount = 0;
                D.I?.Info($"<X3Chat>InternalPullNewMessageCount Error Room:{roomName} ErrorCode:{dataReply.ErrorCode} ErrorMsg:{dataReply.ErrorMsg}");
            }
            else
            {
                info.initUnreadMsgCount = dataReply.Data.Count;
            }
            StartProcessPendingPullRequests();
        }

        public bool IsConnected(ChatRoomName roomName)
        {
            var info = GetPullHistoryRequestInfo(roomName);
            return info != null && info.isConnected;
        }

        /// <summary>
        /// 主动检查房间状态（若存在进入异常的情况，则主动尝试进入）
        /// </summary>
        /// <returns></returns>
        private async Task CheckRoomState()
        {
            if (!mChatClientHandler.IsLogin)
                // 不是登入状态不需要进入房间
                return;

            bool isChange = false;
            foreach (var info in mPullHistoryRequestInfoDict)
            {
                // Rooms are retried only while ConnectedCount is above zero, and each public-room
                // attempt uses one; inConnecting keeps a slow attempt from being started twice.
                if (!info.Value.isConnected && info.Value.ConnectedCount > 0 && !info.Value.inConnecting)
                {
                    // 没进入房间的，尝试重新进入房间
                    if (info.Value.roomType.IsPrivateChat())
                    {
                        // 私聊直接修改为链接状态
                        if (!info.Value.isConnected)
                        {
                            info.Value.isConnected = true;
                            isChange = true;
                        }
                    }
                    else
                    {
                        D.I?.InfoFormat("<X3Chat> CheckRoomState EnterMucRoom {0}", info.Key);
                        info.Value.ConnectedCount--;
                        info.Value.inConnecting = true;
                        // Awaiting inside the loop enters rooms one at a time; the dictionary must
                        // not change while this runs or the enumeration throws.
                        var result = await mTgsChatClient.EnterRoomAsync(info.Key);
                        info.Value.inConnecting = false;
                        if (result.Data.success)
                        {
                            info.Value.isConnected = true;
                            isChange = true;
                            D.I?.InfoFormat("<X3Chat> CheckRoomState EnterMucRoom Success {0}", info.Key);
                        }
                        else
                        {
                            D.I?.InfoFormat("<X3Chat> CheckRoomState EnterMucRoom Failed {0} {1}", info.Key, result.Data.errMsg);
                        }
                    }
                }
            }

            if (isChange)
            {
                // 修改了状态（由未链接为已链接状态），则需要再次检查拉取状态
                StartProcess();
            }
        }

        public void OnHistoryMessage(string roomName, List<ChatMessagePackage> messageList, bool success, int useCount = 0, int exitCount = 0)
        {
            var info = GetPullHistoryRequestInfo(roomName);
            var request = info?.CurrentChatRequest;
            if (request == null)
            {
                return;
            }

            // 处理获取到的历史消息
            if (success)
            {
                // A short page, fewer than 20, or a page made only of messages from players who
                // have left, means the server has nothing further in this direction.
                request.noMoreMsg = messageList.Count < PULL_HISTORY_COUNT_EVERY_TIME || exitCount == messageList.Count;//已退出的玩家消息也算消息
                info.state = PullHistoryRequestStateEnum.Standby;

                long startDBId = 0;
                long stopDBId = 0;
                if (messageList.Count > 0)
                {
                    // TimeStamp is compared in ticks, so the limit in seconds is scaled by
                    // TicksPerSecond before comparing.
                    if (Math.Abs(messageList[0].TimeStamp - GameTime.GetUtcDateTime().Ticks) > MAX_PULL_MESSAGE_TIME * TimeSpan.TicksPerSecond)
                    {
                        request.noMoreMsg = true;
                    }
                    startDBId = messageList[0].DBId;
                    stopDBId = messageList[messageList.Count - 1].DBId;
                    // The first and last DBIds of the page bound the range used to lower the
                    // remaining count; every DBId also advances the read position.
                    info.UpdateNeedPullCount(startDBId, stopDBId, useCount);
                    foreach (var kv in messageList)
                    {
                        info.UpdateReadDbid(kv.DBId);
                    }
                }

                // Callbacks fire when the direction is exhausted or enough has been pulled;
                // otherwise they stay queued for the next page.
                if (request.noMoreMsg || !request.NeedPull())
                {
                    info.InvokeOnFinishCallbacks(true);
                }

                D.I?.Info($"<X3Chat>Pull{info.pullingType}Message End Room:{roomName} DBId:{startDBId} - {stopDBId} count {messageList.Count} -{useCount}   time:{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss}");
            }
            else
            {
                info.InvokeOnFinishCallbacks(false);
                info.state = PullHistoryRequestStateEnum.Standby;
            }

            StartProcessPendingPullRequests();
        }

        /// <summary>
        /// 离开频道回调
        /// </summary>
        private void OnLeaveMucRoom(string roomID, bool success, string errorMsg)
        {
            if (success)
            {
                D.I?.InfoFormat("<X3Chat>处理<OnLeaveMucRoom>: roomID: {0}, success: {1}, errorMsg: {2}", roomID, success, errorMsg);

                if (mPullHistoryRequestInfoDict.TryGetValue(roomID, out var info))
                {
                    info.isConnected = false;
                }
            }
        }

        private void OnLogin(bool success, string arg2 = "")
        {
            if (success)
            {
                // 离线情况下无登入状态，不需要处理
                OnDisconnect();
                _ = CheckRoomState();
            }
        }

        private void OnDisconnect()
        {
            D.I?.Info("<X3Chat>处理<OnDisconnect>");

            foreach (var info in mPullHistoryRequestInfoDict.Values)
            {
                info.Reset();
            }
        }

        /// <summary>
        /// 当接收到消息后
        /// </summary>
        private void OnReceiveMessage(TGS.Chat.ChatMessage message)
        {
            // A private message may be keyed by the sender or the receiver, so both are tried.
            var info = GetPullHistoryRequestInfo(message.from);
            if (info == null)
            {
                info = GetPullHistoryRequestInfo(message.to);
                if (info == null)
                {
                    return;
                }
            }
            // An unparsable dbid is recorded as 0.
            long.TryParse(message.dbid, out var dbid);
            info.IDManager.AddNewMsdDbid(dbid);
        }

        private long ChatHistoryTicks => DateTime.UtcNow.Ticks;
    }
}
