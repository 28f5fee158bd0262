/*
 * Derives route behaviour from the CRoute config's Type, and builds composite config IDs for maps
 * and levels by scaling a group number and adding an index; the level ID and its decoder use the
 * same factor of 100000.
 */
using GameCommon.Cfg;

namespace Utils;

public static class RouteUtils
{
    public static int GetRouteMaxLevel(int routeCfgID)
    {
        var cfg = CRoute.I(routeCfgID);
        return CRouteLevels.Instance.Group2MaxLevel[cfg.LevelsGroup];
    }

    public static int GetRouteHeroNum(int routeCfgID, int shipId)
    {
        var routeType = CRoute.I(routeCfgID).Type;
        // Only normal and hero routes take heroes, capped by the ship's MaxHeroNum; other types
        // return 0.
        return routeType switch
        {
            (int)RouteType.NormalRoute => ((ShipID)shipId).MaxHeroNum,
            (int)RouteType.HeroRoute => ((ShipID)shipId).MaxHeroNum,
            _ => 0 //不使用英雄的可以传0
        };
    }

    public static int LimitHeroSoldierType(int routeCfgID)
    {
        var cfg = CRoute.I(routeCfgID);
        return cfg.Type == (int)RouteType.NormalRoute ? cfg.SoldierType : 0;
    }

    public static bool UseTroopCapacity(int routeCfgID)
    {
        var cfg = CRoute.I(routeCfgID);
        return cfg.Type == (int)RouteType.ShipRoute;
    }

    public static bool GetUseOtherNumeric(int routeCfgID)
    {
        var cfg = CRoute.I(routeCfgID);
        return cfg.Type is (int)RouteType.NumericRoute or (int)RouteType.HeroRoute;
    }

    /// <summary>
    /// Free attempts plus one per entry in the gem-priced attempt list.
    /// </summary>
    public static int MaxChallengeCount => CConstCfg.Instance.RouteFreeChallengeTimes +
                                           CConstCfg.Instance.RouteGemsChallengeTimes.Count;

    public static int GetRouteShipCount(int routeCfgID)
    {
        var cfg = CRoute.I(routeCfgID);
        return cfg.Type is (int)RouteType.ShipRoute or (int)RouteType.HeroRoute ? 1 : 0;
    }

    public static bool IncludeOtherNumericData(int routeCfgID)
    {
        var cfg = CRoute.I(routeCfgID);
        return cfg.Type is (int)RouteType.NumericRoute or (int)RouteType.HeroRoute;
    }

    public static int GetRouteMapCfgId(int routeCfgID, int level)
    {
        var cfg = CRoute.I(routeCfgID);
        var mapGroup = cfg.MapGroup;

        // Maps change every 10 levels: levels 1-10 use index 0 and 11-20 index 1, so level 10
        // gives 10 / 10 = 1 and is pulled back to 0; the index then wraps by the group's map
        // count, so group 3 with 2 maps at level 25 gives 2 % 2 = 0 and ID 3000.
        var mapIndex = level / 10;
        if (level <= 0)
            mapIndex = 0;
        else if (level % 10 == 0)
            mapIndex -= 1; // 每10关切换地图，不满10关不切换，单看10的倍数关卡会切换到下一张地图，需要进行调整

        var maxMapCount = CRouteMap.Instance.Group2MaxCount[mapGroup]; // 为0肯定出现除0，数据问题
        mapIndex %= maxMapCount;

        return mapGroup * 1000 + mapIndex;
    }

    public static int GetRouteLevelCfgId(int routeCfgID, int level)
    {
        var cfg = CRoute.I(routeCfgID);
        // The level must stay below 100000 for GetRouteLevelByRouteLevelCfgId to recover it.
        return cfg.LevelsGroup * 100000 + level;
    }

    public static int GetRouteLevelByRouteLevelCfgId(int routeLevelCfgId)
    {
        return routeLevelCfgId % 100000;
    }

    public static int GetRoutePackGroupID(int routeCfgID, long totalPay)
    {
        var packGroupID = 0;
        var cfg = CRoute.I(routeCfgID);
        if (cfg != null)
        {
            // Scans tiers from the last down and takes the first whose RechargeAmount is at most
            // totalPay; with amounts [0, 100, 500] and pay 300 this picks index 1. RechargeAmount
            // needs at least as many entries as PackGroup.
            for (var i = cfg.PackGroup.Count - 1; i >= 0; i--)
            {
                if (totalPay >= cfg.RechargeAmount[i])
                {
                    packGroupID = cfg.PackGroup[i];
                    break;
                }
            }
        }

        return packGroupID;
    }
}
