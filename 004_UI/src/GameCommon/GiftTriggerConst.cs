/*
 * Gift trigger type ids as plain int constants from 1 to 12, each with its condition in a trailing
 * comment. No constant takes 4, so the numbers are not contiguous.
 */
namespace GameCommon
{
    namespace Const
    {
        public static class GiftTriggerConst
        {
            public const int TRIGGER_TYPE_TIME_POINT = 1; // 到达某一时间点
            public const int TRIGGER_TYPE_LEVEL = 2; // 到达某一等级
            public const int TRIGGER_TYPE_UNLOCK_BLUEPRINT = 3; // 解锁图纸
            public const int TRIGGER_TYPE_BUY_GIFT = 5; // 购买某个礼包
            public const int TRIGGER_TYPE_ONLINE_TIME = 6; // 在线时间
            public const int TRIGGER_TYPE_OFFLINE_TIME = 7; // 离线时间
            public const int TRIGGER_TYPE_FUNCTION_UNLOCK = 8; // 功能开启
            public const int TRIGGER_TYPE_GAIN_HERO = 9; // 获得某个冒险者
            public const int TRIGGER_TYPE_HERO_STAR_UP = 10; // 冒险者晋升指定星级
            public const int TRIGGER_TYPE_FINISH_TECH = 11; // 完成某个科技
            public const int TRIGGER_TYPE_TASK = 12; // 完成某个任务

        }
    }
}
