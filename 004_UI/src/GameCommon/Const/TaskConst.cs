/*
 * Names task target and page types and maps a page type to its position in PageTypes.
 */
namespace GameCommon.Const
{
    public static class TaskConst
    {
        public const int TASK_TARGET_PLAYER = 0;
        public const int TASK_TARGET_GUIDE = 1;

        public const int TASK_PAGE_DAILY_TASK = 0;
        public const int TASK_PAGE_GUIDE_TASK = 1;

        public static readonly int[] PageTypes = { TASK_PAGE_DAILY_TASK, TASK_PAGE_GUIDE_TASK };

        /// <summary>
        /// Returns the page type's index in PageTypes, or -1 if it isn't there; with values 0 and 1
        /// in that order, each currently maps to itself.
        /// </summary>
        public static int GetPageTypeIndex(int pageType)
        {
            int index = 0;
            foreach (var type in PageTypes)
            {
                if (type == pageType) return index;
                index++;
            }

            return -1;
        }
    }
}
