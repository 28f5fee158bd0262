/*
 * Fixed config ids for neutral, friend and enemy map marks, plus a maximum id of 10000.
 */
namespace GameCommon.Const
{
    public class MapMarkConst
    {
        public const int MARK_NEUTRAL_CONFIG_ID = 101;
        public const int MARK_FRIEND_CONFIG_ID = 102;
        public const int MARK_ENEMY_CONFIG_ID = 103;
        
        public const int MARK_CONFIG_MAX_ID = 10000;
    }
}
