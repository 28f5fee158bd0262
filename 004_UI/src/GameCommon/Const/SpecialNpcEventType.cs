namespace GameCommon.Const
{
    public enum SpecialNpcEventType
    {
        /// <summary>
        /// Values start at 1.
        /// </summary>
        Sell = 1, //贩卖
        Dialogue = 2, //对话
        HeroSell = 3, //英雄贩卖
    }
}
