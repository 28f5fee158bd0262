/*
 * Implements the chat SDK's callback interface. Most callbacks are logged and then forwarded as C#
 * events for the UI, and the class also keeps login and mute state. IsLogin is set by OnLogin and
 * OnReLogin and cleared by OnDisconnect. Re-login and room re-entry raise the same events as the
 * first login and entry, so subscribers cannot tell them apart. Send results arrive through one
 * event whose two flags separate success from the error path.
 */
using System;
using GameCommon;
using TGS.Chat;
using TgsMatrix.Xmpp.Client;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GARBEZO
{
    public class TgsChatClientHandler : IChatClientHandler
    {
        public bool IsLogin { get; private set; }
        //发送动态表情回调
        public event Action<string, string, Dictionary<string, object>> OnExpressionChangedEvent;
        public void OnExpressionChangedCallBack(string jid, string dbid, Dictionary<string, object> expressionInfo)
        {
            D.I?.InfoFormat(@"<X3Chat>" + "回调" + "<OnExpressionChangedCallBack>time:{0}", GameTime.Time);
            OnExpressionChangedEvent?.Invoke(jid, dbid, expressionInfo); 
        }

        #region 登录

        public event Action<bool, string> OnLoginEvent;
        public void OnLogin(bool success, string errorMsg = "")
        {
            D.I?.InfoFormat(@"<X3Chat>" + "回调" + "<OnLogin>: success: {0}, errorMsg: {1}", success, errorMsg);
            // IsLogin follows the latest result, so a failed login sets it back to false.
            IsLogin = success;
            OnLoginEvent?.Invoke(success, errorMsg);
        }

        /// <summary>
        ///重登放回--禁言信息
        /// </summary>
        /// <param name="isMuted">是否被禁言</param>
        /// <param name="startTime">禁言开始时间</param>
        /// <param name="endTime">禁言结束时间</param>
        public event System.Action<long> OnMuteStateCallBackEvent;
        public void OnMuteStateCallBack(bool isMuted, long startTime, long endTime)
        {
            // While muted this stores the end time, otherwise 0. For example, isMuted false with
            // endTime 1700 stores and passes on 0, so subscribers read 0 as not muted.
            MuteEndTime = isMuted ? endTime : 0;
            D.I?.InfoFormat(@"<X3Chat>" + "回调" + "<isMuted>: isMuted: {0}, startTime: {1}, endTime: {2}", isMuted, startTime, endTime);
            OnMuteStateCallBackEvent?.Invoke(MuteEndTime);
        }
        #endregion

        #region 断线重连登录

        public void OnReLogin(bool success, string errorMsg = "")
        {
            IsLogin = success;
            D.I?.InfoFormat(@"<X3Chat>" + "回调" + "<OnReLogin>: success: {0}, errorMsg: {1}", success, errorMsg);
            // Raises OnLoginEvent, the same event OnLogin raises.
            OnLoginEvent?.Invoke(success, errorMsg);
        }

        #endregion

        #region 断线

        public event Action OnDisconnectEvent;
        public void OnDisconnect()
        {
            D.I?.InfoFormat(@"<X3Chat>" + "回调" + "<OnDisconnect>time:{0}", GameTime.Time);
            IsLogin = false;
            OnDisconnectEvent?.Invoke();
        }

        #endregion

        #region 发送消息

        /// <summary>
        /// The arguments are the message, whether it succeeded, and whether it came from the error
        /// path.
        /// </summary>
        public event Action<ChatMessage, bool, bool> OnSendMessageCompleteEvent;
        public void OnSendMessageFailed(ChatMessage message, string errorMsg)
        {
            // Only logs. No event is raised, so OnSendMessageCompleteEvent subscribers get nothing
            // from this path.
            D.I?.InfoFormat(@"<X3Chat>" + "回调" + "<OnSendMessageFailed>: message: {0}, errorMsg: {1} time:{2}", message.ToString(), errorMsg,GameTime.Time);
        }

        public void OnSendMessageComplete(ChatMessage message)
        {
            // Success is reported as (true, false).
            OnSendMessageCompleteEvent?.Invoke(message, true, false);
        }

        #endregion

        #region 接受消息

        public event Action<ChatMessage> OnReceiveMessageEvent;
        public void OnReceiveMessage(ChatMessage message)
        {
            OnReceiveMessageEvent?.Invoke(message);
        }

        #endregion

        #region 进入聊天室

        public event Action<string, bool, string> OnEnterMucRoomEvent;
        public void OnEnterMucRoom(string roomID, bool success, string errorMsg = "")
        {
            D.I?.InfoFormat(@"<X3Chat>" + "回调" + "<OnEnterMucRoom>: roomID: {0}, success: {1}, errorMsg: {2}", roomID, success, errorMsg);
            OnEnterMucRoomEvent?.Invoke(roomID, success, errorMsg);
        }

        public void OnReEnterMucRoom(string roomID, bool success, string errorMsg = "")
        {
            D.I?.InfoFormat(@"<X3Chat>" + "回调" + "<OnReEnterMucRoom>: roomID: {0}, success: {1}, errorMsg: {2}", roomID, success, errorMsg);
            // Raises the same event as OnEnterMucRoom.
            OnEnterMucRoomEvent?.Invoke(roomID, success, errorMsg);
        }

        #endregion

        #region 离开聊天室

        public event Action<string, bool, string> OnLeaveMucRoomEvent;
        public void OnLeaveMucRoom(string roomID, bool success, string errorMsg = "")
        {
            D.I?.InfoFormat(@"<X3Chat>" + "回调 OnLeaveMucRoom: roomID: {0}, success: {1}, errorMsg: {2}", roomID, success, errorMsg);
            OnLeaveMucRoomEvent?.Invoke(roomID, success, errorMsg);
        }

        #endregion

        #region 获取聊天室内玩家列表

        public void OnGetMucRoomMember(string roomID, MucRoomMemberInfo[] memberInfo, bool success, string errorMsg = "")
        {
            D.I?.InfoFormat("Tgs回调<OnGetMucRoomMember>: roomID: {0}, success: {1}, errorMsg: {2}", roomID, success, errorMsg);
        }

        #endregion

        #region 获取历史消息

        public event Action<string, ChatMessage[], bool, string> OnHistoryMessageEvent;
        public void OnHistoryMessage(string with, ChatMessage[] messageList, bool success, string errorMsg = "")
        {
            // Forwards the history without logging it.
            OnHistoryMessageEvent?.Invoke(with, messageList, success, errorMsg);
        }
        public void OnReferenceMessage(string with, ChatMessage[] messageList, bool success, string errorMsg = "")
        {
            D.I?.Info("<X3Chat>" + "回调" + "<OnReferenceMessage>");
        }
        public void OnMessageLikeChangedCallBack(string dbid, long likeNum, long unlikeNum)
        {
        }
        #endregion

        #region 会话 

        public event Action<string[]> OnSessionUpdateEvent;
        public void OnSessionUpdate(string[] sessionIDs)
        {
            // Subscribers get the ids of the sessions that changed. OnSessionListUpdate below
            // carries no ids.
            OnSessionUpdateEvent?.Invoke(sessionIDs);
        }
        //列表数据改变不传sessionIDs的回调
        public event Action OnSessionListUpdateEvent;
        public void OnSessionListUpdate()
        {
            OnSessionListUpdateEvent?.Invoke();
        }
        public event Action<bool, string> OnSessionListInitEvent;
        public void OnSessionListInit(bool success, string errorMsg = "")
        {
            // Logs the result and raises OnSessionListInitEvent, and does not change IsLogin.
            D.I?.Info($"<X3Chat>" + $"回调" + $"<OnSessionListInit>, success: {success}, errorMsg: {errorMsg}");
            OnSessionListInitEvent?.Invoke(success, errorMsg);
        }

        #endregion

        #region 禁言 

        /// <summary>
        /// Filled from the JSON in the error message of a send that failed because of a mute.
        /// Json.NET matches field names without regard to case by default.
        /// </summary>
        public class MuteData
        {
            //玩家ID
            public string GameID;
            //玩家JID
            public string JID;
            //禁言开始时间
            public long StartTime;
            //禁言结束时间
            public long EndTime;
            //剩余时间
            public long RemainSec;
            //禁言原因
            public string Reason;
        }
        /// <summary>
        /// Updated only by OnMuteStateCallBack. A send that fails with a mute does not change it.
        /// </summary>
        public long MuteEndTime { get; private set; } = 0;

        public event Action<MuteData> OnSendMessageFailedWithMuteEvent;
        public void OnSendMessageFailedWithMute(ChatMessage message, string errorMessage, Error error)
        {
            try
            {
                // errorMessage must be JSON. If it does not parse, the error is logged and no
                // event is raised.
                MuteData muteData = JsonConvert.DeserializeObject<MuteData>(errorMessage);
                OnSendMessageFailedWithMuteEvent?.Invoke(muteData);

            }
            catch (Exception ex)
            {
                D.I?.ErrorFormat("OnSendMessageFailedWithMute error: {0}", ex);
            }
        }

        public void OnStickyAnnouncementMessage(string with, List<StickyAnnounceMsg> messageList, bool success, string errorMsg = "")
        {
        }
        //发送聊天失败模式
        public void OnSendMessageFailedWithError(ChatMessage message, Error error)
        {
            D.I?.Info($"<X3Chat>" + $"回调" + $"<OnSendMessageFailedWithError> error message is : {error}");
            // Reported as (false, true) on the same event that OnSendMessageComplete uses for
            // success.
            OnSendMessageCompleteEvent?.Invoke(message, false, true);
        }
        #endregion

        public void OnActiveBlackList(bool hasBlackList, bool activedBlackList, string message)
        {
        }

        public void OnGetBlackListCallBack(bool hasBlackList, List<string> characterList, string message)
        {
        }

        public void OnSetBlackListCallBack(bool success, List<string> characterList, string message)
        {
        }

        public void OnGetStrangerSwitchCallBack(bool success, bool isOn, string message)
        {
        }

        public void OnSetStrangerSwitchCallBack(bool success, bool isOn, string message)
        {
        }

        public void OnPrivateMessageSyncComplete(bool success, string msg, List<SessionNewMsgInfo> msgInfos)
        {
        }
    }
}
