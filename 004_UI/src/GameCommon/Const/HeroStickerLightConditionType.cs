namespace GameCommon.Const
{
    public static class HeroStickerLightConditionType
    {
        /// <summary>
        /// Each value names what lights a sticker; the parameter is a hero id.
        /// </summary>
        public const int HERO_UNLOCK = 1;//1-解锁 英雄ID
        public const int HERO_SKIN = 2;//2-获得皮肤  英雄ID
        public const int HERO_STAR = 3;//3-英雄升星  英雄ID
    }
}
