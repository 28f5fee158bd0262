namespace GameCommon.Const
{
    public class MarqueeConst
    {
        /// <summary>
        /// Push source types; the chat values are kept apart from the UI display types below even
        /// where the numbers overlap.
        /// </summary>
        public const int PUSH_TYPE_GAME_MSG = 1;
        public const int PUSH_TYPE_CHAT = 2;
        public const int PUSH_TYPE_PUSH = 3;
        public const int PUSH_TYPE_CROSS_CHAT = 4;

        /// <summary>
        /// Display styles share the numbers 1 and 2 with the push types, so the two sets must not
        /// be compared with each other.
        /// </summary>
        public const int MARQUEE_UI_TYPE_RUN_TIP = 1;
        public const int MARQUEE_UI_TYPE_WONDER = 2;
        
        // 内容类型为外接单元
        public const int CHAT_CONTENT_SYSTEM_UNIT = 3;
        
        ///<summary> 世界定点 </summary>
        public const int JUMP_TYPE_WORLD_POS = 1;
        ///<summary> 联盟火炉 </summary>
        public const int JUMP_TYPE_UNION_TRAP = 2;
        ///<summary> 联盟舰队 </summary>
        public const int JUMP_TYPE_UNION_SHIP = 3;
        ///<summary> KVK 奇观 </summary>
        public const int JUMP_TYPE_KVK_WONDER = 4;
        ///<summary> 大地图探索-打开据点详情 </summary>
        public const int JUMP_TYPE_EXPD_TILE = 5;
        ///<summary> 打开大地图探索场景 </summary>
        public const int JUMP_TYPE_EXPD_SCENE = 6;
    }
}
