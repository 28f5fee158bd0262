namespace GameCommon.Const
{
    public enum ShopItemShowType
    {
        /// <summary>
        /// Values start at 1; there is no zero case.
        /// </summary>
        PreBuy = 1, //提前<n>次购买
        FinishTask = 2, //完成<n>次任务
        TimeCycle = 3, //经过<n>个时间周期
        KvkSeasonSequence=4,//跨服赛季内
    }
}
