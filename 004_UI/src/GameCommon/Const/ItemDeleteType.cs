/*
 * Int flags for item deletion: 0 keeps the item, 1 deletes it.
 */
namespace GameCommon.Const
{
    public static class ItemDeleteType
    {
        public const int NODELETE = 0; //不删除
        public const int DELETE = 1; //删除
    }
}
