/*
 * Holds the pull state of one chat room's message history: the range of database ids already seen,
 * whether older or newer messages remain, the request state and the timeout count. Callers widen
 * the id range through UpdateTimePeriods, ask ShouldPullHistoryMessage or ShouldPullNewMessage
 * before sending a request, and call InvokeOnFinishCallbacks when a pull ends. Reset returns to
 * standby while keeping the known id range. Create is the only way to build an instance because
 * the constructor is private.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using alteria;
using UnityEngine;
using GARBEZO;
using GameCommon.Cfg;
using GameCommon.Pool;


namespace Logic
{
    /// <summary>
    /// 专门用于管理PVxRoom的聊天拉取历史信息（有特殊的时间管理逻辑要处理）
    /// </summary>
    public class PullHistoryRequestInfo
    {
        /// <summary>
        /// 当前请求状态
        /// </summary>
        public PullHistoryRequestStateEnum state;

        /// <summary>
        /// 每次拉取消息数量固定
        /// </summary>
        private const int PULL_HISTORY_COUNT_EVERY_TIME = 20;

        /// <summary>
        /// 是否还有更多历史消息/时间，规则是：向前/后拉取消息时，如果拉到的消息数量少于请求数量或者有异常情况，说明历史消息已经拉取完毕，
        /// 此状态置为true，否则为false，
        /// null为初始状态
        /// </summary>
        public bool? noMoreHistoryMsg;
        /// <summary>
        /// 没有更多新消息，还未获取到最新消息时默认为true
        /// </summary>
        public bool noMoreNewMsg = true;

        /// <summary>
        /// 客户端需要手动拉取历史消息的分界点，在该标识为0（默认）情况下，找不到聊天记录界面时会主动尝试拉取历史异常
        /// </summary>
        public Int64 needPullHistoryMsgMark;
        /// <summary>
        /// 当前需要拉取的历史消息数量
        /// </summary>
        public Int64 needPullHistoryMsgCount;
        /// <summary>
        /// 当前是否正在拉取消息（因为需要知道聊天界面是新消息打开还是历史消息打开，同一时间只能打开一个聊天界面）
        /// </summary>
        public bool isNewMsgPulling;
        /// <summary>
        /// 最后一次请求时间（超时时重置为standby并删除聊天记录中的所有loading提示）
        /// </summary>
        public Int64 lastRequestTimestamp;

        /// <summary>
        /// 补充历史消息时回调
        /// </summary>
        public List<Action<ChatRoomName, bool>> onFinishCallbackList = new List<Action<ChatRoomName, bool>>();

        public ChatRoomName roomName { get; }

        public ChatRoomType roomType { get; }

        /// <summary>
        /// Lowest and highest message ids seen so far, where 0 means none yet; UpdateTimePeriods
        /// moves them outward.
        /// </summary>
        public Int64 firstMsgDbId;
        public Int64 lastMsgDbId;

        /// <summary>
        /// Once this reaches 3, both Should checks return false until Reset sets it back to 0.
        /// </summary>
        public int timeoutCount;
        
        public bool isConnected;

        private PullHistoryRequestInfo(ChatRoomType roomType, ChatRoomName roomName)
        {
            this.roomType = roomType;
            this.roomName = roomName;
        }

        public void UpdateTimePeriods(Int64 start, Int64 end)
        {
            // Zero counts as unset, so the first call takes the given bounds as they are. For
            // example, first 0 and start 120 gives 120, and a later start of 100 lowers it to 100;
            // last 150 and end 140 keeps 150.
            firstMsgDbId = firstMsgDbId == 0 ? start : Math.Min(firstMsgDbId, start);
            lastMsgDbId = lastMsgDbId == 0 ? end : Math.Max(lastMsgDbId, end);
        }

        public void InvokeOnFinishCallbacks(bool result)
        {
            // Callbacks are copied into a pooled list and the field is cleared before any of them
            // run. Each queued callback therefore runs once, and one added during this loop waits
            // for the next call.
            using var _ = ListPool<Action<ChatRoomName, bool>>.Get(out var callbacks);

            callbacks.AddRange(onFinishCallbackList);
            onFinishCallbackList.Clear();
            foreach (var onFinishCallback in callbacks)
            {
                onFinishCallback?.Invoke(roomName, result);
            }
        }

        /// <summary>
        /// 当历史聊天记录消息未获取完毕且 needPullHistoryMsgCount > 0 时，认为需要向前拉取消息
        /// </summary>
        public bool ShouldPullHistoryMessage()
        {
            if (noMoreHistoryMsg == true || !isConnected)
                    return false;
            //正在等待返回请求，不再重复发送
            if (state == PullHistoryRequestStateEnum.WaitingResponse)
                return false;
            //请求次数过多也说明异常，不再拉取
            if (timeoutCount >= 3)
                return false;
            // A mark of 0 always passes. Otherwise the pull happens only while the oldest loaded
            // id is at or above the mark: with mark 500, first id 520 pulls but first id 480 does
            // not.
            return (needPullHistoryMsgMark == 0 || needPullHistoryMsgMark <= firstMsgDbId) && needPullHistoryMsgCount > 0;
        }

        /// <summary>
        /// 当 1. 没有历史聊天记录，拉取信息后状态 = 新消息/标识历史消息获取完毕 && 非重复向后拉取消息
        /// 2. 重连后拉取新消息
        /// 3. 进入PVP房间时拉取新消息
        /// 需要向后拉取消息时为true
        /// </summary>
        public bool ShouldPullNewMessage()
        {
            //正在等待返回请求，不再重复发送
            if (state == PullHistoryRequestStateEnum.WaitingResponse)
                return false;
            //请求次数过多也说明异常，不再拉取
            if (timeoutCount >= 3)
                return false;
            //没有历史消息时，不需要拉取新消息
            if (lastMsgDbId <= 0)
                return false;
            // New messages are pulled only once a last id exists and noMoreNewMsg has been
            // cleared.
            if (!noMoreNewMsg)
            {
                return true;
            }

            return false;
        }

        public void Reset()
        {
            state = PullHistoryRequestStateEnum.Standby;
            noMoreHistoryMsg = null;
            lastRequestTimestamp = 0;
            // A known oldest id becomes the new mark. Any other value, including a negative one,
            // resets both the id and the mark to 0.
            if (firstMsgDbId > 0)
            {
                ResetHistoryCount(firstMsgDbId);
            }
            else
            {
                firstMsgDbId = 0;
                ResetHistoryCount(0);
            }
            // The id range survives the reset, and newer messages count as exhausted only when no
            // last id is known.
            noMoreNewMsg = lastMsgDbId <= 0;
            timeoutCount = 0;
            isConnected = false;
            isNewMsgPulling = false;
            // Pending callbacks are dropped without being invoked.
            onFinishCallbackList.Clear();
        }

        public void ResetHistoryCount(Int64 dbid)
        {
            needPullHistoryMsgMark = dbid;
            needPullHistoryMsgCount = PULL_HISTORY_COUNT_EVERY_TIME;
        }

        public static PullHistoryRequestInfo Create(ChatRoomType roomType, ChatRoomName roomName)
        {
            // The collection initializer {} adds nothing to the list already created by the field
            // initializer.
            var info = new PullHistoryRequestInfo(roomType, roomName)
            {
                state = PullHistoryRequestStateEnum.Standby,
                lastRequestTimestamp = 0,
                firstMsgDbId = 0,
                lastMsgDbId = 0,
                needPullHistoryMsgCount = PULL_HISTORY_COUNT_EVERY_TIME,
                needPullHistoryMsgMark = 0,
                noMoreHistoryMsg = null,
                noMoreNewMsg = true,
                onFinishCallbackList = {},
                isNewMsgPulling = false
            };
            return info;
        }
    }
}
