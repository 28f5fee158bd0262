namespace GameCommon.Const
{
    /// <summary>
    /// Values start at 1; zero is not a tag.
    /// </summary>
    public static class ItemTag
    {
        public const int Equip = 1; // 装备
        public const int RareMaterial = 2; // 稀有材料
        public const int UseItem=3; //使用道具 包括礼包
    }
}
