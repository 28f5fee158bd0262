using System;
using GameCommon.Cfg;
using alteria;

namespace GameCommon.Const
{
    /// <summary>
    /// 资源通用常量
    /// </summary>
    public static class ResCommonConst
    {
        /// <summary>
        /// 普通资源的最大值
        /// </summary>
        public const long NORMAL_RES_MAX_VALUE = long.MaxValue;

        /// <summary>
        /// 判断一个道具是不是材料
        /// </summary>
        /// <param name="resID">道具id</param>
        /// <returns>是否为材料</returns>
        public static bool IsMaterial(int resID)
        {
            var itemCfg = CItem.I(resID);
            // Item type 3 marks a material; unknown ids count as not material.
            return itemCfg != null && itemCfg.Type == 3;
        }
    }
}
