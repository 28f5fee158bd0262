using System.Collections.Generic;
using GameCommon;
using TGS.Chat;

namespace Logic
{
    /// <summary>
    /// One chat message as the client keeps it: the chat service's message and what is read from
    /// it (its database id and its sender).
    /// </summary>
    public class ChatMessagePackage
    {
        public ChatMessage RawMessage { get; }

        /// <summary>
        /// The room the message was filed in.
        /// </summary>
        public ChatRoomName RoomName { get; set; }

        public string GetChannelID()
        {
            return RoomName;
        }

        /// <summary>
        /// The service's database id; an id that does not parse is 0.
        /// </summary>
        public long DBId { get; }

        /// <summary>
        /// Send time in DateTime ticks.
        /// </summary>
        public long TimeStamp => RawMessage.timeStamp;

        /// <summary>
        /// The sending player; 0 when the sender is not a player account (a system message).
        /// </summary>
        public long PlayerID { get; }

        public bool IsSelfSend => PlayerID != 0 && PlayerID == G.PlayerID;

        private ChatPayloadPackage mPayloadPackage;

        public ChatPayloadPackage payloadPackage => mPayloadPackage ??= new ChatPayloadPackage(RawMessage.payload, PlayerID);

        private ChatPayloadPackage mRefPayloadPackage;

        /// <summary>
        /// The payload of the message this one replies to, with that message's sender; null when
        /// it replies to none.
        /// </summary>
        public ChatPayloadPackage RefPayloadPackage => RawMessage.referMsg == null
            ? null
            : mRefPayloadPackage ??= new ChatPayloadPackage(RawMessage.referMsg.payload, ParseSender(RawMessage.referMsg));

        /// <summary>
        /// The database id of the message this one replies to; 0 when it replies to none.
        /// </summary>
        public long Pid { get; }

        public alteria.ChatUserDefineInfo UserDefineInfo => payloadPackage.UserDefineInfo;

        public bool IsSystem => payloadPackage.IsSystem;

        public bool IsNpc => payloadPackage.IsNpc;

        /// <summary>
        /// The reactions on the message: how many players reacted with each emoji id.
        /// </summary>
        public Dictionary<int, int> Expression { get; }

        private readonly Dictionary<int, List<long>> mExpressionPlayerIDs = new Dictionary<int, List<long>>();

        /// <summary>
        /// The players who reacted with the emoji, as the service last listed them; null until it
        /// has.
        /// </summary>
        public List<long> GetExpressionPlayerIDs(int expressionID)
        {
            return mExpressionPlayerIDs.GetValueOrDefault(expressionID);
        }

        public bool IsOwnExpressionPlayerID(int expressionID, long playerID)
        {
            return GetExpressionPlayerIDs(expressionID)?.Contains(playerID) == true;
        }

        /// <summary>
        /// Takes the service's list of the players who reacted with the emoji; its count follows.
        /// </summary>
        public void SetExpressionPlayerIDs(int expressionID, List<long> playerIDs)
        {
            mExpressionPlayerIDs[expressionID] = playerIDs;
            if (playerIDs.Count > 0)
            {
                Expression[expressionID] = playerIDs.Count;
            }
            else
            {
                Expression.Remove(expressionID);
            }
        }

        /// <summary>
        /// Received and history messages are Receive; this player's own are Sending until the
        /// service answers, or SendFailed.
        /// </summary>
        public ChatMessageState State { get; set; } = ChatMessageState.Receive;

        /// <summary>
        /// Whether the message shows its translation; others' messages start with the player's
        /// auto-translate setting.
        /// </summary>
        public bool NeedTranslate { get; private set; }

        public void SetTranslate(bool needTranslate)
        {
            NeedTranslate = needTranslate;
        }

        public ChatMessagePackage(ChatMessage message)
        {
            RawMessage = message;
            long.TryParse(message.dbid, out var dbid);
            DBId = dbid;
            long.TryParse(message.referMsg?.dbid, out var pid);
            Pid = pid;
            PlayerID = ParseSender(message);
            Expression = message.expressions != null ? new Dictionary<int, int>(message.expressions) : new Dictionary<int, int>();
            NeedTranslate = !IsSelfSend && G.Player?.GetMeta<SocialMeta>()?.Mgr?.AutoTranslate == true;
        }

        /// <summary>
        /// A room message comes from room@host/account, a private one from the account itself; a
        /// sender that is not a player account is 0.
        /// </summary>
        private static long ParseSender(ChatMessage message)
        {
            var from = message.from ?? string.Empty;
            var slash = from.IndexOf('/');
            return ChatUtils.AnalysisChatAccount(slash >= 0 ? from.Substring(slash + 1) : from, out var playerID) ? playerID : 0;
        }
    }

    /// <summary>
    /// Orders messages by send time, then by database id.
    /// </summary>
    public sealed class ChatMessagePackageComparer : IComparer<ChatMessagePackage>
    {
        public static readonly ChatMessagePackageComparer Default = new ChatMessagePackageComparer();

        public int Compare(ChatMessagePackage x, ChatMessagePackage y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            int ret = x.TimeStamp.CompareTo(y.TimeStamp);
            return ret != 0 ? ret : x.DBId.CompareTo(y.DBId);
        }
    }
}
