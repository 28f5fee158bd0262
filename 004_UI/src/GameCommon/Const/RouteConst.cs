/*
 * Route type codes 1 to 4, with ALL as 4, plus the ten levels of a player's route group.
 */
namespace GameCommon.Const
{
    public static class RouteConst
    {
        //航路类型
        public const int ROUTE_TYPE_HERO = 1;
        public const int ROUTE_TYPE_OTHER = 2;
        public const int ROUTE_TYPE_SHIP = 3;
        public const int ROUTE_TYPE_ALL = 4;

        //玩家航路的等级个数
        public const int GROUP_LEVEL_COUNT = 10;
    }
}
