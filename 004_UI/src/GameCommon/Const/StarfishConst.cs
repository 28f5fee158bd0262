/*
 * Named IDs and codes for the starfish feature: item and time-cycle config IDs, plus NPC show-type
 * and NPC-type codes.
 */
namespace GameCommon.Const
{
    public static class StarfishConst
    {
        public const int SUNDAY_STARFISH_ITEM_CFG_ID = 13000;
        public const int NORMAL_STARFISH_ITEM_CFG_ID = 13001;
        public const int STARFISH_ACQUIRER_TIME_CYCLE_ID = 30001;
        public const int STARFISH_FISHERMAN_TIME_CYCLE_ID = 30002;
        /// <summary>
        /// Show-type and NPC-type codes are separate sets, so the value 1 means buy here and
        /// acquirer below.
        /// </summary>
        public const int STARFISH_NPC_SHOW_TYPE_BUY = 1;
        public const int STARFISH_NPC_SHOW_TYPE_BUY_PRICE_UP = 2;
        public const int STARFISH_NPC_SHOW_TYPE_SELL = 3;
        public const int STARFISH_NPC_TYPE_ACQUIRER = 1;
        public const int STARFISH_NPC_TYPE_FISHERMAN = 2;
    }
}
