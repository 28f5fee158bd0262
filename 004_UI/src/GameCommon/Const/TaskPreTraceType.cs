/*
 * Two pre-trace codes for tasks; 0 matches an int's default value.
 */
namespace GameCommon.Const
{
    public static class TaskPreTraceType
    {
        public const int USE_CURRENT = 0;//以当前值为默认值
        public const int AFRESH = 1;//重新开始
    }
}
