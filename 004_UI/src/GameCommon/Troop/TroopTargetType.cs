namespace GameCommon.Troop
{
    public enum TroopTargetType
    {
        /// <summary>
        /// None is zero, meaning no target.
        /// </summary>
        None = 0,
        Back=1,//返程
        Rally =2,//集结
        Assiance = 3,//驻防
        Gather = 4,//采集
        AttackCity = 5,//攻击城市
        Monster = 6,//攻击怪物
        Wonder = 7,//祭坛
    }

}
