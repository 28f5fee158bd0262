/*
 * Shared client-side constants for the Logic namespace: heartbeat intervals, timeout limits and
 * ping tags for the gate, game and map connections, login storage keys, connect-retry settings,
 * effect mount names and key prefixes; two members are mutable static switches.
 */
namespace Logic
{
    public static class ClientConst
    {
        public const int Client2GateHBInterval = 20000; //心跳发送间隔
        public const int Client2GameHBInterval = 10000;
        public const int Client2MapHBInterval = 1000;

        public const int Client2GateTimeoutLimit = 5; //心跳超时
        public const int Client2GameTimeoutLimit = 3;
        public const int Client2MapTimeoutLimit = 3;

        public const string GatePingTag = "gate_ping";
        public const string GamePingTag = "game_ping";
        public const string MapPingTag = "map_ping";

        /// <summary>
        /// Unlike the const members around it, this is a static field, so it can be changed at
        /// runtime and every reader sees the current value.
        /// </summary>
        public static bool HBEnabled = true; //是否启用心跳

        public const string LOGIN_ACCOUNT_NAME = "LOGIN_ACCOUNT_NAME"; //登录帐号
        public const string LOGIN_ACCOUNT_PWD = "LOGIN_ACCOUNT_PWD"; //登录密码
        public const int RETRY_CONNECT_GAME_TIMES = 5;
        public const int RETRY_CONNECT_INTERVAL = 5000;

        /// <summary>
        /// Also a mutable static field rather than a const, so it can be switched at runtime.
        /// </summary>
        public static bool ENABLE_SENSITIVE_FILTER = true;


        public const string CITY_EFFECT_MOUNT = "EffectRoot";
        public const string EFFECT_SPEED_UP_MOUNT = "SpeedUpEffectRoot";
        public const string EFFECT_MOVE_MOUNT = "MoveEffectRoot";

        public const string GLOBAL_FLAG_ROOT = "GlobalFlagRoot";

        public const string RANK_TOP1_KEY = "RankTop1_";
        public const string ACTIVITY_KEY = "Activity_";
        public const string SEE_WORLD_TREND_STAGE_KEY = "SeeWorldTrendStage_";
    }
}
