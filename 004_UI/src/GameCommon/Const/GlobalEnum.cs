namespace GameCommon.Const
{
    public static class GlobalEnum
    {
        /// <summary>
        /// 钓鱼武器ID; the blunt rod is 0 and the auto weapons follow from 1.
        /// </summary>
        public enum CFishingWeaponID
        {
            FISHING_WEAPON_BLUNT = 0, // 磨尖鱼竿
            FISHING_WEAPON_ARROW = 1, // 修理弓箭
            FISHING_WEAPON_GUN = 2, // 青铜左轮
            FISHING_WEAPON_RIFLE = 3, // 加特林
            FISHING_WEAPON_MACHINE_GUN = 4, // 加特林炮
            FISHING_WEAPON_AUTO_MACHINE_GUN = 5, // 反重力加特林炮
        }
    }
}
