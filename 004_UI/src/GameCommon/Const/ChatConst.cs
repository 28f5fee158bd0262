/*
 * Holds fixed chat values: a player-prefs key name for share time, two NPC ids and a wait interval
 * of 1000.
 */
using alteria;

namespace GameCommon.Const
{
    public class ChatConst
    {
        public const string PLAYERPREFS_SHARE_TIME_KEY = "LastShareTime";
        public const int NPC_CHAT_WONDER_NCP_ID = 2;
        public const int NPC_CHAT_SYSTEM_NCP_ID = 1;
        public const int NPC_CHAT_WONDER_END_WAIT_INTERVAL = 1000;
    }
}
