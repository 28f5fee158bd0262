namespace GameCommon
{
    namespace Const
    {
        // 宝物相关部位定义
        public enum BmItemType
        {
            Headwear = 1,   // 头
            Earring = 2,    // 耳
            Necklace = 3,   // 项
            Face = 4,   // 脸
            Ring = 5,   // 手部
        }
    }
}
