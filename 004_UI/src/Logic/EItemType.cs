namespace Logic
{
    /// <summary>
    /// Item kinds (CItem's Type) that ResMeta and the warehouse compare with. The code gives no
    /// values and nothing declares a counterpart; they are distinct, in order.
    /// </summary>
    public enum EItemType
    {
        UnionContribute = 1,
        ChestKey,
        EquipFragment,
        QualityUp_All,
    }
}
