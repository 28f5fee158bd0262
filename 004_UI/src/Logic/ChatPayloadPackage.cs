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

        public ChatPayloadPackage(Payload payload)
        {
            Payload = payload;
            var content = payload?.textPayloadValue?.content;
            if (CurPayloadType == PayloadType.UserDefine && !string.IsNullOrEmpty(content))
            {
                UserDefineInfo = ProtoUtility.BytesToMsg(System.Convert.FromBase64String(content)) as ChatUserDefineInfo;
            }
        }
    }
}
