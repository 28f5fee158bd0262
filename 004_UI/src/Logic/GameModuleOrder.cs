/*
 * Order ranks for the game's modules, from performance at 1 to function jump at 9. The ranks have
 * no gaps, so placing a new module between two existing ones means renumbering the ones after it.
 */
using alteria;
using GameEvent;
namespace Logic
{
    public static class GameModuleOrder
    {
        public const int ORDER_PERFORMANCE_MODULE = 1;
        public const int ORDER_LOGIN_MODULE = 2;
        public const int ORDER_ENTITY_MANAGER = 3;
        public const int ORDER_UI_MODULE = 4;
        public const int ORDER_LOCAL_SCENE_MODULE = 5;
        public const int ORDER_MAP_SCENE_MODULE = 6;
        public const int ORDER_GAME_STATE_MODULE = 7;
        public const int ORDER_GUIDE_MODULE = 8;
        public const int ORDER_FUNCTION_JUMP = 9;
    }
}
