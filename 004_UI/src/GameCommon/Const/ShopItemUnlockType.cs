/*
 * Shop item unlock conditions. None and FinishTask take 0 and 1 implicitly, and no entry is 2.
 */
namespace GameCommon.Const
{
    public enum ShopItemUnlockType
    {
        None,
        FinishTask, //完成<n>次任务
        FlagShipLevel = 3,
        ShopPayPoint = 4, //需要购买商店点数量
    }
}
