namespace GameCommon.Const
{
    public enum ShopRefreshType
    {
        /// <summary>
        /// Daily, weekly and monthly refreshes happen at midnight.
        /// </summary>
        Daily = 1, //天刷新(0点）
        Weekly = 2, //每周1刷新(0点）
        Monthly = 3, //1号刷新(0点）
        TimeCycle = 4, //时间周期刷新
        None = 5, //不自动刷新
        ActivityCycle = 6,
        Privilege = 7,
        Unlock = 8, // named by UIHelper's shop countdown; the code gives no value
        TimeLimit = Unlock, // ShopMeta reads these unlock shops' end time under this name
        Other_Guild_Auction = 9, // named by UIItemShop's guild auction countdown; the code gives no value
        Route = 10, // named by UIRouteShop's item filter; the code gives no value
    }
}
