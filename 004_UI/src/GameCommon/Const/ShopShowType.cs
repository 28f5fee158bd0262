/*
 * Shop display kinds numbered 0 to 4, with None at 0 as the enum default.
 */
namespace GameCommon.Const
{
    public enum ShopShowType
    {
        None = 0,
        Arena = 1,
        Activity = 2,
        Privilege = 3,
        ActivityNoEnd = 4, //活动结束后不停止
    }
}
