using GameCommon.Const;

namespace Red
{
    /// <summary>
    /// Privilege group ids that PrivilegeMeta.CheckPrivilege takes, under the names the metas and
    /// screens give them; the values are PrivilegeConst's PRIVILEGE_TYPE_ numbers.
    /// </summary>
    public static class PrivilegeType
    {
        public const int FastReplaceGoods = PrivilegeConst.PRIVILEGE_TYPE_BLACKMARKET_AUTO_IDENTIFY; //黑商鉴定
        public const int UseAutoComplete = PrivilegeConst.PRIVILEGE_TYPE_AUTO_INTELLIGENCE; //智囊指令
        public const int IntelligenceAuto = PrivilegeConst.PRIVILEGE_TYPE_AUTO_INTELLIGENCE;
    }
}
