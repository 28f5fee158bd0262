using alteria;
using GameCommon;
using TGS.Chat;

namespace Logic
{
    /// <summary>
    /// A chat message's payload and, for a user-defined payload, the game's own message it carries
    /// (a ChatUserDefineInfo, sent as Base64 text by ChatRoomNameHelper.SendUserDefinedMessage).
    /// Marquee and NPC messages come from the game, not from a player.
    /// </summary>
    public class ChatPayloadPackage
    {
        public Payload Payload { get; }

        public PayloadType CurPayloadType => Payload?.payloadTypeInEnum ?? default;

        public ChatUserDefineInfo UserDefineInfo { get; }

        public bool IsNpc => UserDefineInfo?.chatType == ChatUserDefineType.Npc;

        public bool IsSystem => IsNpc || UserDefineInfo?.chatType == ChatUserDefineType.Marquee;

        public int NpcID => UserDefineInfo?.npcChatInfo?.npcId ?? 0;

        /// <summary>
        /// Who sent the message the payload came with.
        /// </summary>
        public ChatPayloadHead Head { get; }

        public ChatPayloadPackage(Payload payload, long playerID = 0)
        {
            Payload = payload;
            Head = new ChatPayloadHead(playerID);
            var content = payload?.textPayloadValue?.content;
            if (CurPayloadType == PayloadType.UserDefine && !string.IsNullOrEmpty(content))
            {
                UserDefineInfo = ProtoUtility.BytesToMsg(System.Convert.FromBase64String(content)) as ChatUserDefineInfo;
            }
        }
    }

    /// <summary>
    /// The sender of a chat payload; PlayerID is 0 when the sender is not a player account.
    /// </summary>
    public readonly struct ChatPayloadHead
    {
        public long PlayerID { get; }

        public ChatPayloadHead(long playerID)
        {
            PlayerID = playerID;
        }
    }
}
