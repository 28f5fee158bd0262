using GameCommon.Const;

namespace ClientText
{
    /// <summary>
    /// Tech categories as stored in config (TechCategoryType).
    /// </summary>
    public enum TechCategory
    {
        DEVELOP = TechCategoryType.DEVELOP,
        ECONOMIC = TechCategoryType.ECONOMY,
        BATTLE = TechCategoryType.BATTLE,
    }
}
