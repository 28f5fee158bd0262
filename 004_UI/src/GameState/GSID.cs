/*
 * Game state ids: the home-side states use 102 to 105, and the world map uses 1001.
 */
namespace GameState
{
    public static class GSID
    {
        public const int GS_HOME = 102; //基地
        public const int GS_VISIT_OTHER_HOME = 103; //访问玩家
        public const int GS_FISHING = 104; //钓鱼
        public const int GS_TOWN = 105; //游览城镇
        public const int GS_WORLD_MAP = 1001;//世界地图
    }
}
