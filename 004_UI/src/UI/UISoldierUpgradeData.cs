/*
 * Declares a per-soldier count record and an init-only UIData payload that holds barrack type,
 * data provider, and soldier id.
 */
namespace UI
{
    /// <summary>
    /// A plain record of a soldier id with its total, curing, and selected counts.
    /// </summary>
    public class SoldierItemData
    {
        public int soldierID;
        
        public int count;

        public int curingCount; //治疗中

        public int selectedCount;
    }
    
    public class UISoldierUpgradeData: UIData
    {
        public UISoldierBarrackType SoldierBarrackType { get; init; }
        
        public UISoldierBarrack.IDataProvider DataProvider { get; init; }
        
        /// <summary>
        /// 与SoldierBarrackType配合使用，进入升级界面时，拿该值对应的兵种
        /// </summary>
        public int SoldierID { get; init; }
    }
}
