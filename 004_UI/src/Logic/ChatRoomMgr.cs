using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameEvent;
using GARBEZO;
using TGS.Chat;

namespace Logic
{
    /// <summary>
    /// The chat rooms this player holds, keyed by room name: it keeps SelfWorld, SelfUnion and
    /// SelfCrossServer in step with them, files the chat service's messages into their rooms, sends,
    /// and has HistoryMessagePullManager enter the rooms and pull their history.
    /// </summary>
    public class ChatRoomMgr
    {
        private const string AUTO_TRANSLATE_KEY = "ChatAutoTranslate";

        private readonly Dictionary<ChatRoomName, ChatRoomDataPackage> mRooms = new Dictionary<ChatRoomName, ChatRoomDataPackage>();
        private ChatClient mClient;
        private TgsChatClientHandler mHandler;
        private readonly string mChatAccount;
        private long mUpdateTimer;

        public HistoryMessagePullManager PullManager { get; private set; }

        public bool AutoTranslate
        {
            get => GamePlayerPrefs.GetBoolByRole(AUTO_TRANSLATE_KEY, false);
            set => GamePlayerPrefs.SetByRole(AUTO_TRANSLATE_KEY, value);
        }

        private ChatRoomMgr(ChatClient client, TgsChatClientHandler handler, string chatAccount)
        {
            mClient = client;
            mHandler = handler;
            mChatAccount = chatAccount;
        }

        /// <summary>
        /// A new manager for this player's chat account, listening to the chat service and pulling
        /// history until DeInit.
        /// </summary>
        public static ChatRoomMgr Get(ChatClient client, TgsChatClientHandler handler, string chatAccount)
        {
            var mgr = new ChatRoomMgr(client, handler, chatAccount);
            ChatRoomName.SelfWorld = null;
            ChatRoomName.SelfUnion = null;
            ChatRoomName.SelfCrossServer.Clear();
            handler.OnReceiveMessageEvent += mgr.OnReceiveMessage;
            handler.OnSendMessageCompleteEvent += mgr.OnSendMessageComplete;
            mgr.PullManager = new HistoryMessagePullManager();
            mgr.PullManager.Init(client, handler, mgr);
            mgr.mUpdateTimer = G.Timer.AddRepeatForeverFrameTimer(0, 1, mgr.PullManager.Update);
            return mgr;
        }

        public void DeInit()
        {
            if (mHandler != null)
            {
                mHandler.OnReceiveMessageEvent -= OnReceiveMessage;
                mHandler.OnSendMessageCompleteEvent -= OnSendMessageComplete;
            }
            G.Timer?.DelTimer(mUpdateTimer);
            PullManager?.Destroy();
            mRooms.Clear();
            ChatRoomName.SelfWorld = null;
            ChatRoomName.SelfUnion = null;
            ChatRoomName.SelfCrossServer.Clear();
            mClient = null;
            mHandler = null;
        }

        public IReadOnlyDictionary<ChatRoomName, ChatRoomDataPackage> DataGet()
        {
            return mRooms;
        }

        public ChatRoomDataPackage GetChatRoomUnit(ChatRoomName roomName)
        {
            if (!roomName.IsValid())
            {
                return null;
            }
            mRooms.TryGetValue(roomName, out var room);
            return room;
        }

        /// <summary>
        /// Adds the room, or gives the one already held. A server or alliance room becomes
        /// SelfWorld or SelfUnion, a cross-server room joins SelfCrossServer; the room is handed to
        /// the pull manager, from its last message on. A room that arrives new counts as unread.
        /// </summary>
        public ChatRoomDataPackage CreateRoom(ChatRoomName roomName, ChatRoom data, bool isNew = false)
        {
            if (!roomName.IsValid())
            {
                return null;
            }
            if (mRooms.TryGetValue(roomName, out var room))
            {
                return room;
            }

            room = new ChatRoomDataPackage(roomName) { ChatRoomData = data };
            if (isNew)
            {
                room.UnreadCount = 1;
            }
            mRooms.Add(roomName, room);

            var roomType = room.RoomType;
            if (roomType.IsServerRoom())
            {
                ChatRoomName.SelfWorld = roomName;
            }
            else if (roomType.IsUnionRoom())
            {
                ChatRoomName.SelfUnion = roomName;
            }
            else if (roomType.IsCrossServerRoom() && !ChatRoomName.SelfCrossServer.Contains(roomName))
            {
                ChatRoomName.SelfCrossServer.Add(roomName);
            }

            _ = PullManager.AddRoomUpdate(roomType, roomName, data?.FinalMsgDBId ?? 0);
            return room;
        }

        /// <summary>
        /// Leaves and drops the room; gives what was held, or null.
        /// </summary>
        public ChatRoomDataPackage DeleteRoom(ChatRoomName roomName)
        {
            if (!mRooms.ContainsKey(roomName))
            {
                return null;
            }
            // Left while still held, so the pull manager can tell a private room from a public one.
            PullManager.LeaveMucRoom(roomName);
            PullManager.RemoveRoomUpdate(roomName);
            mRooms.Remove(roomName, out var room);
            if (ChatRoomName.SelfWorld == roomName)
            {
                ChatRoomName.SelfWorld = null;
            }
            ChatRoomName.SelfCrossServer.Remove(roomName);
            return room;
        }

        /// <summary>
        /// Fills list (cleared first) with the rooms of that kind.
        /// </summary>
        public void GetRoomList(ChatRoomType roomType, ref List<ChatRoomDataPackage> list)
        {
            list ??= new List<ChatRoomDataPackage>();
            list.Clear();
            foreach (var room in mRooms.Values)
            {
                if (room.RoomType == roomType)
                {
                    list.Add(room);
                }
            }
        }

        public ChatRoomDataPackage GetRoomByGroupType(ChatRoomType roomType)
        {
            if (roomType.IsServerRoom())
            {
                return GetChatRoomUnit(ChatRoomName.SelfWorld);
            }
            if (roomType.IsUnionRoom())
            {
                return GetChatRoomUnit(ChatRoomName.SelfUnion);
            }
            foreach (var room in mRooms.Values)
            {
                if (room.RoomType == roomType)
                {
                    return room;
                }
            }
            return null;
        }

        /// <summary>
        /// The private room with that player, or null.
        /// </summary>
        public ChatRoomDataPackage GetRoomByPlayerID(long playerID)
        {
            foreach (var room in mRooms.Values)
            {
                if (room.RoomType.IsPrivateChat() && room.ChatRoomData != null && room.ChatRoomData.members.Contains(playerID))
                {
                    return room;
                }
            }
            return null;
        }

        public bool IsRoomConnected(ChatRoomName roomName)
        {
            return PullManager != null && PullManager.IsConnected(roomName);
        }

        /// <summary>
        /// Refills link with the names of the rooms of that kind, oldest room first.
        /// </summary>
        public void ResetChatRoomLink(ChatRoomType roomType, List<ChatRoomName> link)
        {
            using var _ = GameCommon.Pool.ListPool<ChatRoomDataPackage>.Get(out var rooms);
            var list = rooms;
            GetRoomList(roomType, ref list);
            list.Sort((a, b) => (a.ChatRoomData?.RoomStartTicks ?? 0).CompareTo(b.ChatRoomData?.RoomStartTicks ?? 0));
            link.Clear();
            foreach (var room in list)
            {
                link.Add(room.RoomName);
            }
        }

        /// <summary>
        /// Drops the messages of the players this player has muted from the server room.
        /// </summary>
        public void CheckOpenServerMute()
        {
            var room = GetChatRoomUnit(ChatRoomName.SelfWorld);
            var meta = G.Player?.GetMeta<SocialMeta>();
            if (room == null || meta == null)
            {
                return;
            }
            if (room.RemoveRecords(message => message.PlayerID != 0 && meta.IsMutePlayer(message.PlayerID, false)) > 0)
            {
                EventMgr.I.FireEvent(TEventType.OnChatRoomUpdate, new List<ChatRoomName> { room.RoomName });
            }
        }

        public int RedPointCount(ChatRoomName roomName)
        {
            return GetChatRoomUnit(roomName)?.UnreadCount ?? 0;
        }

        public ErrorCode SendTextMessage(ChatRoomName roomName, MsgType type, string content, ChatMessage referMsg = null)
        {
            var room = GetChatRoomUnit(roomName);
            if (room == null || mClient == null)
            {
                return ErrCode.ErrCodeChatRoomNotExit;
            }
            if (!mClient.IsOnline())
            {
                return ErrCode.ErrCodeChatRoomOffline;
            }
            mClient.SendMessage(roomName, type, content, referMsg);
            room.LastSendTime = GameTime.Time;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Sends a structured payload (already Base64 text) to the room.
        /// </summary>
        public async UniTask<ErrorCode> SendUserDefinedMessage(ChatRoomName roomName, MsgType type, string content)
        {
            // A private room opened just before may still be on its way in.
            if (GetChatRoomUnit(roomName) == null)
            {
                await UniTask.Yield();
            }
            return SendTextMessage(roomName, type, content);
        }

        /// <summary>
        /// Adds this player's reaction to a message, or takes it back when the player already
        /// reacted so; once the service has done it, the message's reactors are listed again.
        /// </summary>
        public void RemoveOrAddExpression(ChatRoomName roomName, long dbid, int expressionID)
        {
            RemoveOrAddExpressionAsync(roomName, dbid, expressionID).Forget();
        }

        private async UniTaskVoid RemoveOrAddExpressionAsync(ChatRoomName roomName, long dbid, int expressionID)
        {
            var message = GetChatRoomUnit(roomName)?.GetRecordByDBId(dbid);
            if (message == null || mClient == null)
            {
                return;
            }
            bool add = !message.IsOwnExpressionPlayerID(expressionID, G.PlayerID);
            var reply = await mClient.SetExpressionAsync(roomName, dbid.ToString(), expressionID, add);
            if (reply.ErrorCode != 2000)
            {
                D.I?.Info($"<X3Chat>SetExpression Error Room:{roomName} ErrorCode:{reply.ErrorCode} ErrorMsg:{reply.ErrorMsg}");
                return;
            }
            await GetExpressionCharacterListAsync(roomName, dbid, expressionID);
        }

        /// <summary>
        /// Asks the service who reacted to a message with the emoji; the answer is kept on the
        /// message, and OnGetExpressionCharacterList tells the screens.
        /// </summary>
        public async UniTask GetExpressionCharacterListAsync(ChatRoomName roomName, long dbid, int expressionID)
        {
            var message = GetChatRoomUnit(roomName)?.GetRecordByDBId(dbid);
            if (message == null || mClient == null)
            {
                return;
            }
            var reply = await mClient.GetExpressionAccountsAsync(roomName, dbid.ToString(), expressionID);
            if (reply.ErrorCode != 2000)
            {
                D.I?.Info($"<X3Chat>GetExpressionAccounts Error Room:{roomName} ErrorCode:{reply.ErrorCode} ErrorMsg:{reply.ErrorMsg}");
                return;
            }
            var playerIDs = new List<long>();
            foreach (var account in reply.Data)
            {
                if (ChatUtils.AnalysisChatAccount(account, out var playerID))
                {
                    playerIDs.Add(playerID);
                }
            }
            message.SetExpressionPlayerIDs(expressionID, playerIDs);
            EventMgr.I.FireEvent(TEventType.OnGetExpressionCharacterList, roomName, dbid);
        }

        /// <summary>
        /// A page of history from the service: its messages go into the room, and the pull
        /// manager learns how many were new.
        /// </summary>
        public void OnHistoryMessage(string roomName, IList<ChatMessage> messages, bool success)
        {
            var list = new List<ChatMessagePackage>();
            int useCount = 0;
            var room = GetChatRoomUnit(roomName);
            if (success && messages != null)
            {
                foreach (var message in messages)
                {
                    var package = new ChatMessagePackage(message) { RoomName = roomName };
                    list.Add(package);
                    if (room != null && !IsMuted(package) && room.AddRecord(package, true))
                    {
                        useCount++;
                    }
                }
            }

            PullManager.OnHistoryMessage(roomName, list, success, useCount);
            if (useCount > 0)
            {
                EventMgr.I.FireEvent(TEventType.OnChatReceiveHistoryMsg, roomName);
            }
        }

        private bool IsMuted(ChatMessagePackage message)
        {
            return message.PlayerID != 0 && !message.IsSelfSend &&
                   G.Player?.GetMeta<SocialMeta>()?.IsMutePlayer(message.PlayerID, false) == true;
        }

        /// <summary>
        /// The room a message belongs to: a room message comes from room/account, a private one
        /// from the other account, or from this account to the other.
        /// </summary>
        private ChatRoomName RoomOf(ChatMessage message)
        {
            var from = message.from ?? string.Empty;
            var slash = from.IndexOf('/');
            if (slash >= 0)
            {
                from = from.Substring(0, slash);
            }
            return from == mChatAccount || string.IsNullOrEmpty(from) ? message.to : from;
        }

        private void OnReceiveMessage(ChatMessage message)
        {
            AddLiveMessage(message);
        }

        /// <summary>
        /// This player's message, sent (success) or refused by the service (withError); the
        /// refused one is kept in its room as SendFailed.
        /// </summary>
        private void OnSendMessageComplete(ChatMessage message, bool success, bool withError)
        {
            if (success || withError)
            {
                AddLiveMessage(message, success ? ChatMessageState.Receive : ChatMessageState.SendFailed);
            }
        }

        private void AddLiveMessage(ChatMessage message, ChatMessageState state = ChatMessageState.Receive)
        {
            if (message == null)
            {
                return;
            }
            var roomName = RoomOf(message);
            var package = new ChatMessagePackage(message) { RoomName = roomName, State = state };
            if (IsMuted(package))
            {
                return;
            }

            var room = GetChatRoomUnit(roomName);
            if (room == null)
            {
                // A first private message from a player opens a room with them.
                if (package.PlayerID == 0 || package.IsSelfSend || G.Player == null)
                {
                    return;
                }
                var chatRoom = new ChatRoom
                {
                    RoomName = roomName,
                    GroupType = ChatRoomType.CustomRoom,
                    CreateTime = GameTime.Time
                };
                chatRoom.members.Add(package.PlayerID);
                room = G.Player.GetMeta<SocialMeta>().AddPrivateChatRoom(chatRoom);
                if (room == null)
                {
                    return;
                }
            }

            if (room.AddRecord(package, false))
            {
                EventMgr.I.FireEvent(TEventType.OnChatReceiveNewMsg, (string)roomName, package);
            }
        }
    }
}
