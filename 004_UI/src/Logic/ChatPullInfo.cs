using System;
using System.Collections.Generic;
using GameCommon.Pool;

namespace Logic
{
    /// <summary>
    /// The pull state of one room for HistoryMessagePullManager: whether the room is entered, the
    /// range of message ids loaded, and one request each for older (History) and newer (New)
    /// messages. Only one request of all rooms is in flight at a time.
    /// </summary>
    public class ChatPullInfo
    {
        /// <summary>
        /// One direction's request: armed by Reset(mark), it wants a page of messages, or more
        /// until the message with the mark's id is loaded.
        /// </summary>
        public class ChatRequestInfo
        {
            public readonly bool isNew;
            public bool isActive;
            public bool noMoreMsg;
            public long needMsgMark;
            public long needPullCount;

            public ChatRequestInfo(bool isNew)
            {
                this.isNew = isNew;
            }

            /// <summary>
            /// Older history once exhausted stays so; newer messages keep arriving, so asking for
            /// them again clears noMoreMsg.
            /// </summary>
            public void Reset(long needMsgMark)
            {
                isActive = true;
                if (isNew)
                {
                    noMoreMsg = false;
                }
                this.needMsgMark = needMsgMark;
                needPullCount = HistoryMessagePullManager.PULL_HISTORY_COUNT_EVERY_TIME;
            }

            public bool NeedPull()
            {
                return isActive && !noMoreMsg && needPullCount > 0;
            }
        }

        /// <summary>
        /// The ids of the messages loaded, and the newest id the room is known to hold.
        /// </summary>
        public class ChatIDManager
        {
            public long minReadDbid;
            public long maxReadDbid;
            public long maxNewDbid;

            public void AddNewMsdDbid(long dbid)
            {
                maxNewDbid = Math.Max(maxNewDbid, dbid);
            }

            public void UpdateReadDbid(long dbid)
            {
                if (dbid <= 0)
                {
                    return;
                }
                minReadDbid = minReadDbid == 0 ? dbid : Math.Min(minReadDbid, dbid);
                maxReadDbid = Math.Max(maxReadDbid, dbid);
                AddNewMsdDbid(dbid);
            }
        }

        public ChatRoomType roomType { get; }
        public ChatRoomName roomName { get; }

        public PullHistoryRequestStateEnum state;
        public PullRequestEnum pullingType;
        public long lastRequestTimestamp;
        public int timeoutCount;
        public bool isConnected;
        public bool inConnecting;
        /// <summary>
        /// How many more times CheckRoomState may try to enter the room.
        /// </summary>
        public int ConnectedCount;

        /// <summary>
        /// The last message id read before this session; the count of messages after it is asked
        /// once (initUnreadMsgCount, null until answered).
        /// </summary>
        public long InitLastReadMark;
        public long? initUnreadMsgCount;

        public readonly ChatIDManager IDManager = new ChatIDManager();
        public List<Action<ChatRoomName, bool>> onFinishCallbackList = new List<Action<ChatRoomName, bool>>();

        private readonly ChatRequestInfo mHistoryRequest = new ChatRequestInfo(false);
        private readonly ChatRequestInfo mNewRequest = new ChatRequestInfo(true);

        private ChatPullInfo(ChatRoomType roomType, ChatRoomName roomName)
        {
            this.roomType = roomType;
            this.roomName = roomName;
        }

        public static ChatPullInfo Create(ChatRoomType roomType, ChatRoomName roomName)
        {
            var info = new ChatPullInfo(roomType, roomName);
            info.Reset();
            return info;
        }

        public ChatRequestInfo GetChatRequestInfo(PullRequestEnum type)
        {
            return type == PullRequestEnum.New ? mNewRequest : mHistoryRequest;
        }

        public ChatRequestInfo CurrentChatRequest => pullingType == PullRequestEnum.None ? null : GetChatRequestInfo(pullingType);

        /// <summary>
        /// Whether messages up to needMsgMark (0: any further page) are still to be pulled in that
        /// direction.
        /// </summary>
        public bool IsNeedPullMsg(long needMsgMark, bool isNew)
        {
            if (isNew)
            {
                return IDManager.maxNewDbid > IDManager.maxReadDbid || needMsgMark > IDManager.maxReadDbid;
            }
            if (mHistoryRequest.noMoreMsg)
            {
                return false;
            }
            return needMsgMark == 0 || IDManager.minReadDbid == 0 || needMsgMark < IDManager.minReadDbid;
        }

        public bool ShouldPullNewMessageCount()
        {
            return isConnected && state == PullHistoryRequestStateEnum.Standby && InitLastReadMark > 0 && !initUnreadMsgCount.HasValue;
        }

        public bool ShouldPullMessage(PullRequestEnum type)
        {
            return isConnected && state == PullHistoryRequestStateEnum.Standby
                   && timeoutCount <= HistoryMessagePullManager.PULL_HISTORY_REQUEST_TIMEOUT_COUNT
                   && GetChatRequestInfo(type).NeedPull();
        }

        /// <summary>
        /// History pages go back from the oldest message loaded (0: from the newest), new pages
        /// forward from the newest loaded.
        /// </summary>
        public long GetCurrentReqID()
        {
            return pullingType == PullRequestEnum.New ? IDManager.maxReadDbid : IDManager.minReadDbid;
        }

        public void UpdateReadDbid(long dbid)
        {
            IDManager.UpdateReadDbid(dbid);
        }

        /// <summary>
        /// A page of ids startDBId..stopDBId came back, of which useCount were new to the room; the
        /// current request wants that many fewer, and none once its mark is inside the page.
        /// </summary>
        public void UpdateNeedPullCount(long startDBId, long stopDBId, int useCount)
        {
            var request = CurrentChatRequest;
            if (request == null)
            {
                return;
            }
            request.needPullCount -= useCount;
            long min = Math.Min(startDBId, stopDBId);
            long max = Math.Max(startDBId, stopDBId);
            if (request.needMsgMark > 0 && (pullingType == PullRequestEnum.New ? max >= request.needMsgMark : min <= request.needMsgMark))
            {
                request.needPullCount = 0;
            }
            if (request.needPullCount <= 0)
            {
                request.isActive = false;
            }
        }

        public void InvokeOnFinishCallbacks(bool result)
        {
            // Copied first, so a callback that asks again lands in the next round.
            using var _ = ListPool<Action<ChatRoomName, bool>>.Get(out var callbacks);
            callbacks.AddRange(onFinishCallbackList);
            onFinishCallbackList.Clear();
            foreach (var callback in callbacks)
            {
                callback?.Invoke(roomName, result);
            }
        }

        /// <summary>
        /// Back to standby and not entered, with the retries to enter restored; the ids loaded are
        /// kept.
        /// </summary>
        public void Reset()
        {
            state = PullHistoryRequestStateEnum.Standby;
            pullingType = PullRequestEnum.None;
            lastRequestTimestamp = 0;
            timeoutCount = 0;
            isConnected = false;
            inConnecting = false;
            ConnectedCount = HistoryMessagePullManager.PULL_HISTORY_REQUEST_TIMEOUT_COUNT;
            mHistoryRequest.isActive = false;
            mHistoryRequest.noMoreMsg = false;
            mNewRequest.isActive = false;
            mNewRequest.noMoreMsg = false;
            onFinishCallbackList.Clear();
        }
    }
}
