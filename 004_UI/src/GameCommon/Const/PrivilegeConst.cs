/*
 * Defines privilege type ids 1–5, the two ways a duration is applied (set or add), and the set of
 * types counted apart from VIP benefits.
 */
using System.Collections.Generic;

namespace GameCommon.Const
{
public static class PrivilegeConst
{
    public const int PRIVILEGE_TYPE_BUFF                        = 1; //奇迹特权
    public const int PRIVILEGE_TYPE_SHOP                        = 2; //商人特权
    public const int PRIVILEGE_TYPE_ARENA_SKIP                  = 3; //进击特权
    public const int PRIVILEGE_TYPE_BLACKMARKET_AUTO_IDENTIFY   = 4; //黑商鉴定
    public const int PRIVILEGE_TYPE_AUTO_INTELLIGENCE           = 5; //智囊指令

    public const int DURATION_TYPE_SET                          = 1; //在原时间上设置(不叠加)时间
    public const int DURATION_TYPE_ADD                          = 2; //在原时间增加时间(叠加)

    /// <summary>
    /// Holds types 1 and 2 only; readonly fixes the reference, not the set's contents.
    /// </summary>
    public static readonly HashSet<int> ALONE_PRIVILEGE_TYPE    = new HashSet<int>() { PRIVILEGE_TYPE_BUFF, PRIVILEGE_TYPE_SHOP, }; //与VIP权益独立计算的特权 
}
}
