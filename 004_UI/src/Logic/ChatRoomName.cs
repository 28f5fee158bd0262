using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    /// String-backed chat room id (the chat service's room jid). The server, alliance and
    /// cross-server rooms share one id format, so a room's kind is known by comparing it with the
    /// rooms this player holds: SelfWorld, SelfUnion and SelfCrossServer, which the room manager
    /// keeps as rooms are created and deleted.
    /// </summary>
    public struct ChatRoomName : System.IEquatable<ChatRoomName>
    {
        private string mRoomName;

        public static readonly ChatRoomName Empty = string.Empty;

        /// <summary>本服房间</summary>
        public static ChatRoomName SelfWorld;
        /// <summary>公会房间</summary>
        public static ChatRoomName SelfUnion;
        /// <summary>跨服房间</summary>
        public static readonly List<ChatRoomName> SelfCrossServer = new List<ChatRoomName>();

        public static implicit operator ChatRoomName(string id)
        {
            return new ChatRoomName() { mRoomName = id };
        }
        public static implicit operator string(ChatRoomName v)
        {
            return v.mRoomName;
        }
        public static bool operator ==(ChatRoomName a, ChatRoomName b) => a.mRoomName == b.mRoomName;
        public static bool operator !=(ChatRoomName a, ChatRoomName b) => a.mRoomName != b.mRoomName;
        public static bool operator ==(ChatRoomName a, string b) => a.mRoomName == b;
        public static bool operator !=(ChatRoomName a, string b) => a.mRoomName != b;
        public static bool operator ==(string a, ChatRoomName b) => a == b.mRoomName;
        public static bool operator !=(string a, ChatRoomName b) => a != b.mRoomName;
        public bool Equals(ChatRoomName other) => mRoomName == other.mRoomName;
        public override bool Equals(object obj)
        {
            return obj switch
            {
                ChatRoomName o => o.mRoomName == mRoomName,
                string s => s == mRoomName,
                _ => false
            };
        }
        public override int GetHashCode()
        {
            return mRoomName?.GetHashCode() ?? 0;
        }
        public override string ToString()
        {
            return mRoomName;
        }

        public bool IsValid()
        {
            return !string.IsNullOrEmpty(mRoomName);
        }

        public bool IsLocalServerChat()
        {
            return IsValid() && this == SelfWorld;
        }

        public bool IsUnionChat()
        {
            return IsValid() && this == SelfUnion;
        }

        public bool IsCrossServerChat()
        {
            return IsValid() && SelfCrossServer.Contains(this);
        }
    }
}
