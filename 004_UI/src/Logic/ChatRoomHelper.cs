/*
 * Extension methods over chat room names and room types route UI chat requests to the player's
 * SocialMeta manager. Name helpers look up room data, sort a room into group or private, and
 * validate and then send text or encoded custom messages. Type helpers fetch room lists and map
 * room types to function types and localization keys. ChatRoomType wraps a single string and
 * converts implicitly both ways, so the dictionaries below can key on plain strings and on its
 * constant properties. Both send methods run ChatMessageCheck first, which needs a valid name, an
 * online client and, for group rooms, a connected room.
 */
using alteria;
using GameCommon;
using Cysharp.Threading.Tasks;
using GARBEZO;
using TGS;
using TGS.Chat;
using UI;

namespace Logic
{
    /// <summary>
    /// Whether a room is a group room is decided from the name alone (cross-server, union or
    /// local-server checks). Whether it exists or is private comes from the room data the manager
    /// holds.
    /// </summary>
    public static class ChatRoomNameHelper
    {
        /// <summary>
        /// 获取房间详细数据
        /// </summary>
        /// <param name="roomName"></param>
        /// <returns></returns>
        public static ChatRoomDataPackage DetailDataGet(this ChatRoomName roomName)
        {
            // An invalid name returns null before the player is touched, so null means either a
            // bad name or no such room.
            if (roomName.IsValid() == false)
            {
                return null;
            }

            // G.Player is null-checked here, so a missing player and a missing SocialMeta both
            // yield null.
            var socialMeta = G.Player?.GetMeta<SocialMeta>();
            if (socialMeta == null)
            {
                return null;
            }

            // Mgr is null-conditional as well, so a meta without a manager also gives null.
            return socialMeta.Mgr?.GetChatRoomUnit(roomName);

        }

        /// <summary>
        /// 判断房间是否存在
        /// </summary>
        /// <param name="roomName"></param>
        /// <returns></returns>
        public static bool IsExist(this ChatRoomName roomName)
        {
            // A room whose data package exists but whose ChatRoomData is null counts as absent.
            return roomName.IsValid() && roomName.DetailDataGet() != null && roomName.DetailDataGet().ChatRoomData != null;
        }
        /// <summary>
        /// 判断是否是密聊
        /// </summary>
        /// <param name="roomName"></param>
        /// <returns></returns>
        public static bool IsPrivateChat(this ChatRoomName roomName)
        {
            ChatRoomDataPackage unit = roomName.DetailDataGet();
            // GroupType is converted to ChatRoomType and only the "custom" value counts as
            // private; a room with no data gives false.
            return unit != null && ((ChatRoomType)unit.ChatRoomData.GroupType).IsPrivateChat();
        }

        public static void AddHistoryMessage(this ChatRoomName roomName, ChatMessagePackage message)
        {
            var roomData = roomName.DetailDataGet();
            // AddRecord is passed true; when no room data exists the message is dropped without
            // error.
            roomData?.AddRecord(message, true);
        }

        /// <summary>
        /// 发送聊天消息
        /// </summary>
        /// <param name="roomName">房间名</param>
        /// <param name="content">文本消息</param>
        /// <param name="referMsg">回复的消息</param>
        /// <returns></returns>
        public static ErrorCode SendTextMessage(this ChatRoomName roomName, string content, ChatMessage? referMsg = null)
        {
            // Validity, online state and room connection are checked before anything is sent; a
            // failing code is logged and returned.
            var ret = roomName.ChatMessageCheck();
            if (ret == false)
            {
                D.I?.Error($"<X3Chat>: 消息发送消息 失败！err:{ret} content:{content} ");
                return ret;
            }
            var meta = G.Player.GetMeta<SocialMeta>();
            if (meta == null || !roomName.IsValid())
            {
                return ErrCode.ErrCodeChatRoomNotExit;
            }

            // Cross-server, union and local-server rooms send TeamText; any other valid name is
            // treated as a private room and sends PrivateText.
            MsgType type = roomName.IsGroupRoom() ? MsgType.TeamText : MsgType.PrivateText;
            return meta.Mgr.SendTextMessage(roomName, type, content, referMsg);
        }


        /// <summary>
        /// 是否为群组房间
        /// </summary>
        /// <param name="roomName"></param>
        /// <returns></returns>
        public static bool IsGroupRoom(this ChatRoomName roomName)
        {
            // Any of the three public channel kinds makes a group room; custom rooms are the
            // remaining case.
            return roomName.IsCrossServerChat() || roomName.IsUnionChat() || roomName.IsLocalServerChat();
        }
        public static async UniTask<ErrorCode> SendUserDefinedMessage(this ChatRoomName roomName, ChatUserDefineInfo defineInfo)
        {
            // A null payload is rejected before any connection check.
            if (defineInfo == null)
            {
                D.I?.Error("<X3Chat>: SendUserDefinedMessage failed");
                return ErrCodeCommon.ErrCodeParamError;
            }
            var ret = roomName.ChatMessageCheck();
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                D.I?.Error("<X3Chat>: SendUserDefinedMessage failed");
                return ret;
            }
            
            // The info is encoded to a Base64 string, which becomes the message content sent
            // below.
            var content = ProtoUtility.MsgToBase64tring(defineInfo, false, true);
            var meta = G.Player.GetMeta<SocialMeta>();
            if (meta == null || !roomName.IsValid())
            {
                return ErrCode.ErrCodeChatRoomNotExit;
            }

            // Same test as IsGroupRoom: group rooms send TeamText directly.
            if (roomName.IsCrossServerChat() || roomName.IsUnionChat() || roomName.IsLocalServerChat())
            {
                return await meta.Mgr.SendUserDefinedMessage(roomName, MsgType.TeamText, content);
            }
            else
            {
                // A private room that already has data on the manager is sent to under its own
                // name.
                if (roomName.IsExist())
                {
                    return await meta.Mgr.SendUserDefinedMessage(roomName, MsgType.PrivateText, content);
                }
                else
                {
                    //创建新房间
                    if (ChatUtils.AnalysisChatAccount(roomName, out var charId))
                    {
                        // With no private room yet, the name is parsed for a character id, a room
                        // is created for it, and the message goes to the returned room id instead
                        // of the original name.
                        var roomID = await UIChatHelper.AddPrivateRoom(charId);
                        return await meta.Mgr.SendUserDefinedMessage(roomID, MsgType.PrivateText, content);
                    }
                    else
                    {
                        // A name that cannot be parsed into a character id leaves no room to
                        // create, so this reports not-exist.
                        return ErrCode.ErrCodeChatRoomNotExit;

                    }

                }
            }
        }
        /// <summary>
        /// 消息发送检查
        /// </summary>
        /// <param name="roomName"></param>
        /// <returns></returns>
        public static ErrorCode ChatMessageCheck(this ChatRoomName roomName)
        {
            // Checks stop at the first failure, so an invalid name reports not-exist even when the
            // client is also offline.
            if (!roomName.IsValid())
            {
                D.I?.Error($"<X3Chat>: channel is null!!");
                return ErrCode.ErrCodeChatRoomNotExit;
            }
            if (!TgsHelper.Instance.Client.IsOnline())
            {
                D.I?.Error($"<X3Chat>: TgsHelper.Instance.Client.IsOnline == false");
                return ErrCode.ErrCodeChatRoomOffline;
            }
            var meta = G.Player.GetMeta<SocialMeta>();
            // Only group rooms need a live room connection; a private room passes once the client
            // is online.
            if (roomName.IsGroupRoom() && !meta.Mgr.IsRoomConnected(roomName))
            {
                D.I?.Error($"<X3Chat>: Does not connect to room: {roomName} !");
                return ErrCode.ErrCodeChatRoomOffline;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Union is tested before cross-server and local-server, and any valid name that matches
        /// none of them is a custom (private) room.
        /// </summary>
        public static ChatRoomType GetRoomType(this ChatRoomName roomName)
        {
            // The empty string converts implicitly into a ChatRoomType whose IsValid is false, so
            // the type helpers below return their defaults for it.
            if (!roomName.IsValid())
                return string.Empty;
            if (roomName.IsUnionChat())
            {
                return ChatRoomType.UnionRoom;
            }
            else if (roomName.IsCrossServerChat())
            {
                return ChatRoomType.CrossServerRoom;
            }
            else if (roomName.IsLocalServerChat())
            {
                return ChatRoomType.ServerRoom;
            }
            else
            {
                return ChatRoomType.CustomRoom;
            }
        }
    }
    /// <summary>
    /// Holds one string; a default instance holds null, which IsValid rejects, and the implicit
    /// conversions let constants, dictionary keys and ChatRoomType values be used interchangeably.
    /// </summary>
    public struct ChatRoomType
    {
        private const string SERVER = "server";
        private const string UNION = "alliance";
        private const string CROSS_SERVER = "cross_server";
        private const string CUSTOM = "custom";
        /// <summary>
        /// The only state; any string can be stored, but only the four constants have meaning.
        /// </summary>
        private string mRoomType;
        public static implicit operator ChatRoomType(string id)
        {
            return new ChatRoomType() { mRoomType = id };
        }
        public static implicit operator string(ChatRoomType v)
        {
            return v.mRoomType;
        }
        /// <summary>
        /// Comparisons are ordinal string equality on the wrapped value, so case matters: "Server"
        /// is not equal to ServerRoom.
        /// </summary>
        public static bool operator == (ChatRoomType a, string b) => a.mRoomType == b;
        public static bool operator != (ChatRoomType a, string b) => a.mRoomType != b;
        public static bool operator == (ChatRoomType a, ChatRoomType b)
        {
            return a.mRoomType == b.mRoomType;
        }
        public static bool operator != (ChatRoomType a, ChatRoomType b)
        {
            return a.mRoomType != b.mRoomType;
        }
        /// <summary>
        /// A string is compared with the wrapped value, and a ChatRoomName is compared with this
        /// type's string form; any other object gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj switch
            {
                ChatRoomName o => o == (string)this,
                string s => s == mRoomType,
                _ => false
            };
        }
        /// <summary>
        /// Hashes the wrapped string, so values that compare equal hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return mRoomType.GetHashCode();
        }
        public override string ToString()
        {
            return mRoomType;
        }
        public bool IsValid()
        {
            // Exactly the four constants are valid; null, empty or any other text is not.
            return mRoomType == SERVER || mRoomType == UNION || mRoomType == CROSS_SERVER || mRoomType == CUSTOM;
        }
        public bool IsCrossServerRoom()
        {
            return mRoomType == CROSS_SERVER;
        }
        public bool IsUnionRoom()
        {
            return mRoomType == UNION;
        }
        public bool IsServerRoom()
        {
            return mRoomType == SERVER;
        }

        public bool IsPrivateChat()
        {
            return mRoomType == CUSTOM;
        }

        /// <summary>
        /// These setters change this instance only; calling one on a struct copy, such as a value
        /// read from a property, leaves the original unchanged.
        /// </summary>
        public void SetCrossServer()
        {
            this.mRoomType = CROSS_SERVER;
        }
        public void SetUnion()
        {
            this.mRoomType = UNION;
        }
        public void SetServer()
        {
            this.mRoomType = SERVER;
        }
        public void SetCustom()
        {
            this.mRoomType = CUSTOM;
        }
        /// <summary>
        /// Each access builds a new instance through the implicit string conversion.
        /// </summary>
        public static ChatRoomType UnionRoom => UNION;
        public static ChatRoomType ServerRoom => SERVER;
        public static ChatRoomType CrossServerRoom => CROSS_SERVER;
        public static ChatRoomType CustomRoom => CUSTOM;
    }

    /// <summary>
    /// ChatRoomType 本质上是一个string值，标记聊天室归属：
    /// cross_server（跨服房）/alliance（公会房）/server（本服房）/custom（密聊房）
    /// </summary>
    public static class ChatRoomTypeHelper
    {

        /// <summary>
        /// Chat function to room type string; lookups use FunctionTypeComparer.Instance as the key
        /// comparer.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<GameCommon.Const.FunctionType, string> FunctionChatRoomTypes = new System.Collections.Generic.Dictionary<GameCommon.Const.FunctionType, string>(
    FunctionTypeComparer.Instance
)
{
    { GameCommon.Const.FunctionType.AllianceChat, ChatRoomType.UnionRoom },
    { GameCommon.Const.FunctionType.Chat, ChatRoomType.ServerRoom },
    { GameCommon.Const.FunctionType.PrivateChat, ChatRoomType.CustomRoom },
    { GameCommon.Const.FunctionType.CrossServerChat, ChatRoomType.CrossServerRoom }
};

        /// <summary>
        /// Room type to the localization key for the formatted room name.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, string> ChatRoomNameFormatDic =
            new System.Collections.Generic.Dictionary<string, string>()
            {
                { ChatRoomType.UnionRoom, "Text_chat_union" },
                { ChatRoomType.ServerRoom, "Text_chat_ocean" },
                { ChatRoomType.CustomRoom, "Text_chat_private" },
                { ChatRoomType.CrossServerRoom, "Text_chat_world" }
            };

        /// <summary>
        /// Room type to the display-name key; union and custom share the same key.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, string> ChatRoomNameDic =
            new System.Collections.Generic.Dictionary<string, string>()
            {
                { ChatRoomType.UnionRoom, "Text_union_alliance_name" },
                { ChatRoomType.ServerRoom, "Text_Chat_channel_ocean" },
                { ChatRoomType.CustomRoom, "Text_union_alliance_name" },
                { ChatRoomType.CrossServerRoom, "Text_Chat_channel_world" }
            };

        /// <summary>
        /// The reverse of FunctionChatRoomTypes, keyed by the room type string.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, GameCommon.Const.FunctionType> ChatRoomFunctionTypes =
            new System.Collections.Generic.Dictionary<string, GameCommon.Const.FunctionType>()
            {
                { ChatRoomType.UnionRoom, GameCommon.Const.FunctionType.AllianceChat },
                { ChatRoomType.ServerRoom, GameCommon.Const.FunctionType.Chat },
                { ChatRoomType.CustomRoom, GameCommon.Const.FunctionType.PrivateChat },
                { ChatRoomType.CrossServerRoom, GameCommon.Const.FunctionType.CrossServerChat }
            };


        /// <summary>
        /// Fills the caller's list through the manager; an invalid type or a missing player or meta
        /// leaves the list untouched.
        /// </summary>
        public static void GetRoomList(this ChatRoomType roomType, ref System.Collections.Generic.List<ChatRoomDataPackage> list)
        {
            if (!roomType.IsValid())
                return;

            var socialMeta = G.Player?.GetMeta<SocialMeta>();
            if (socialMeta == null)
            {
                return;
            }
            socialMeta.Mgr.GetRoomList(roomType, ref list);
        }

        /// <summary>
        /// Returns the manager's room for this group type, or null for an invalid type or when
        /// there is no SocialMeta.
        /// </summary>
        public static ChatRoomDataPackage GetRoom(this ChatRoomType roomType, ChatRoomName roomName = default)
        {
            if (!roomType.IsValid())
                return null;

            var meta = G.Player.GetMeta<SocialMeta>();
            if (meta == null)
            {
                return null;
            }
            return meta.Mgr.GetRoomByGroupType(roomType);
        }

        public static ChatRoomType GetRoomIDByFunctionType(this GameCommon.Const.FunctionType typ)
        {
            // An unmapped function type leaves str null, which converts to an invalid
            // ChatRoomType; FunctionType.None, for example, yields IsValid false.
            FunctionChatRoomTypes.TryGetValue(typ, out string str);
            return str;
        }

        /// <summary>
        /// 根据房间类型ID获取功能类型
        /// </summary>
        /// <param name="roomType"></param>
        /// <returns></returns>
        public static GameCommon.Const.FunctionType GetFunctionType(this ChatRoomType roomType)
        {
            // Invalid types give None; every valid type is found, because all four have entries.
            if (!roomType.IsValid())
                return GameCommon.Const.FunctionType.None;

            ChatRoomFunctionTypes.TryGetValue(roomType.ToString(), out GameCommon.Const.FunctionType type);
            return type;
        }

        /// <summary>
        /// 获取聊天室名称
        /// </summary>
        /// <param name="roomType"></param>
        /// <returns></returns>
        public static string GetRoomName(this ChatRoomType roomType)
        {
            if (!roomType.IsValid())
                return string.Empty;

            // For a valid type the lookup always hits, since all four types are present.
            ChatRoomNameDic.TryGetValue(roomType.ToString(), out string name);
            return name;
        }

        public static string GetRoomFormatName(this ChatRoomType roomType)
        {
            if (!roomType.IsValid())
                return string.Empty;

            // Same as GetRoomName, but reads the formatted-name key table.
            ChatRoomNameFormatDic.TryGetValue(roomType.ToString(), out string name);
            return name;
        }
    }
}
