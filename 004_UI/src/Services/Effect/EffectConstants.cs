using System;

namespace Services.Effect
{
    /// <summary>
    /// Groups are a thousand apart, and related kinds sit close together inside a group, such as
    /// 2000 and 2100 for the shop or 3000 to 3002 for battle.
    /// </summary>
    public enum EffectCategory
    {
        /// <summary>
        /// 未定义的类型
        /// </summary>
        UNDEFINED = 0,

        /// <summary>
        /// UI
        /// </summary>
        UI = 1000,

        /// <summary>
        /// 商店装饰
        /// </summary>
        SHOP_SCENE_DECORATION = 2000,

        /// <summary>
        /// 商店家具
        /// </summary>
        SHOP_FURNITURE = 2100,

        /// <summary>
        /// 战斗_攻击
        /// </summary>
        BATTLE_ATTACK = 3000,

        /// <summary>
        /// 战斗_受击
        /// </summary>
        BATTLE_HIT = 3001,

        /// <summary>
        /// 战斗_buff
        /// </summary>
        BATTLE_BUFF = 3002
    }

    /// <summary>
    /// 特效类型数据
    /// </summary>
    [Serializable]
    public struct EffectCategoryData
    {
        /// <summary>
        /// 数量上限
        /// </summary>
        public int limitCount;

        /// <summary>
        /// 优先级
        /// </summary>
        public int priority;
    }
}
