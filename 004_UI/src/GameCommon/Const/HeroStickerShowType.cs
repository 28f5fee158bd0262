namespace GameCommon.Const
{
    public static class HeroStickerShowType
    {
        /// <summary>
        /// Zero means no show condition; the other values say what the parameter holds.
        /// </summary>
        public const int NONE = 0;
        public const int TIMECYCLE = 1;//时间周期
        public const int PLAYER_LEVEL = 2;//玩家等级
        public const int PRE_HERO_STICKER = 3;//前置贴纸
        public const int HERO_UNLOCK = 4;//英雄解锁   (参数是英雄id)
        public const int HERO_STAR = 5;//英雄升星      (参数是英雄id和星级)
        public const int ACTIVITY = 6;//活动开启
        /// <summary>
        /// Unlike HERO_UNLOCK, the parameter here is a count of heroes, not an id.
        /// </summary>
        public const int ANY_HERO_UNLOCK = 7;//任意英雄解锁 (参数是数量)
    }
}
