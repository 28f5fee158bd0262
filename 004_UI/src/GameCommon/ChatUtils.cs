/*
 * Builds and parses the string IDs used by chat: room IDs from one format and account IDs from
 * another, both filled with string.Format. Private rooms order the two uids so either argument
 * order yields the same room, group rooms put "0" in the server segment, and cross-server rooms
 * put the server ID there. AnalysisChatAccount reverses the account format by splitting on the
 * pipe and at-sign separators.
 */
using System;

namespace GameCommon
{
    public static class ChatUtils
    {
        // 聊天室ID格式化串 (玩家聊天 - 固定"x3", 群聊 - 跟随原聊天服, 跨服 - serverId)
        private const string CHAT_ROOM_FORMAT = "reserved|{0}|{1}|{2}@muc.chat.pf.chathost.example";
        // 聊天帐号ID格式化串
        private const string CHAT_ACCOUNT_FORMAT = "gateway2|{0}|{1}@chat.pf.chathost.example";

        public const string CROSS_SERVER_CHAT_VERSION = "cross_chat";
        public const string CHAT_ACCOUNT_START_WITH = "gateway2|";
        public const int MAX_PRIVATE_CHAT_ROOM_COUNT = 100;

        /// <summary>
        /// 产生单人私聊聊天室ID
        /// </summary>
        /// <param name="uid1"></param>
        /// <param name="uid2"></param>
        /// <returns></returns>
        public static string GenerateCustomRoomID(long uid1, long uid2)
        {
            // 要小的在前，避免出现2个ID生成对应两个聊天室的问题 (xxx_yyy 和 yyy_xxx 是同1个聊天室)
            if (uid1 > uid2)
            {
                (uid1, uid2) = (uid2, uid1);
            }

            // e.g. uids 42 and 7 are swapped first, giving "7_42" for both call orders.
            var id = string.Format("{0}_{1}", uid1, uid2);
            return string.Format(CHAT_ROOM_FORMAT, "x3", "0", id);
        }

        /// <summary>
        /// 产生群组聊天室ID
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public static string GenerateGroupRoomID(long groupId)
        {
            // Same prefix and segments as a private room; only the last segment differs, holding
            // the bare group ID.
            return string.Format(CHAT_ROOM_FORMAT, "x3", "0", groupId);
        }

        /// <summary>
        /// 产生跨服聊天室ID
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public static string GenerateCrossServerRoomID(int serverId, string groupName)
        {
            return string.Format(CHAT_ROOM_FORMAT, "x3", serverId, groupName);
        }

        /// <summary>
        /// 产生聊天帐号
        /// </summary>
        /// <param name="playerID"></param>
        /// <returns></returns>
        public static string GenerateChatAccount(long playerID)
        {
            // Delegates to the string overload so both overloads produce identical account text.
            return GenerateChatAccount(playerID.ToString());
        }

        /// <summary>
        /// 产生聊天帐号
        /// </summary>
        /// <param name="playerID"></param>
        /// <returns></returns>
        public static string GenerateChatAccount(string playerID)
        {
            return string.Format(CHAT_ACCOUNT_FORMAT, "x3", playerID);
        }

        /// <summary>
        /// 解析聊天帐号
        /// </summary>
        /// <param name="chatAccount"></param>
        /// <param name="playerID"></param>
        /// <returns></returns>
        public static bool AnalysisChatAccount(string chatAccount, out int playerID)
        {
            // playerID is set before any exit, so it is zero on every failed parse.
            playerID = 0;
            if (string.IsNullOrEmpty(chatAccount))
            {
                return false;
            }

            // gateway2|x3|playerID@host
            var strs = chatAccount.Split("|", StringSplitOptions.None);
            // Requires exactly three pipe-separated parts with the fixed first part; the middle
            // segment is not checked.
            if (strs.Length == 3 && strs[0] == "gateway2")
            {
                var arr = strs[2].Split("@", StringSplitOptions.None);
                if (arr.Length == 2 && arr[1] == "chat.pf.chathost.example")
                {
                    // The ID is parsed as int, so an account built from a long player ID outside
                    // the int range returns false here.
                    return int.TryParse(arr[0], out playerID);
                }
            }

            return false;
        }

    }
}
