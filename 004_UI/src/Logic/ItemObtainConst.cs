/*
 * Holds one integer constant used when item obtain panels delay closing.
 */
namespace Logic
{
    public class ItemObtainConst
    {
        public const int KEEP_OPEN_PANEL_NEED_COUNT = 0; // 延迟关闭 需要等待的数量
    }
}
