namespace GameCommon.Cfg
{
    /// <summary>
    /// Route kinds (CRouteCfg.Type). The table gives 0 for the normal route; the code gives the
    /// others no values, so they follow in order.
    /// </summary>
    public enum RouteType
    {
        NormalRoute = 0,
        HeroRoute = 1,
        ShipRoute = 2,
        NumericRoute = 3,
        RouteTypeEnergy = 4,
        RouteTypkRelic = 5,
    }
}
