/*
 * Date memory constants: the top star level (7), three consecutive pack ids from 110001, the sort
 * mode codes 0 to 2 and a red point key string for upgrades. The sort modes are plain ints rather
 * than an enum.
 */
using alteria;

namespace GameCommon.Const
{
    public static class DateMemoryConst
    {
        // 最大晋升等级
        public const int DATE_MEMORY_MAX_STAR = 7;

        // 团建记忆包的ID
        public const int DATE_MEMORY_PACK1 = 110001;
        public const int DATE_MEMORY_PACK2 = 110002;
        public const int DATE_MEMORY_PACK3 = 110003;

        /// <summary>
        /// 默认排序
        /// </summary>
        public const int DATE_MEMORY_SORT_DEFAULT = 0;

        /// <summary>
        /// 品质排序
        /// </summary>
        public const int DATE_MEMORY_SORT_QUALITY = 1;

        /// <summary>
        /// 道具升级排序
        /// </summary>
        public const int DATE_MEMORY_SORT_LEVEL = 2;

        /// <summary>
        /// 团队记忆红点升级Key
        /// </summary>
        public const string UPGRADE_HINT = "upgrade_hint";
    }
}
