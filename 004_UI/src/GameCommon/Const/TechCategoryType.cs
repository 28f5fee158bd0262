/*
 * Names the three tech category codes, 1 to 3.
 */
namespace GameCommon.Const
{
    public class TechCategoryType
    {
        public const int DEVELOP = 1; // 发展
        public const int ECONOMY = 2; // 经济
        public const int BATTLE = 3; // 战斗
    }
}
