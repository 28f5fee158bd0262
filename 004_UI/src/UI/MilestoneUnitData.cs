/*
 * Pairs a blueprint config ID with an index for one milestone unit.
 */
namespace UI
{
    /// <summary>
    /// 单元数据
    /// </summary>
    public class MilestoneUnitData
    {
        public int BpCfgID;
        public int Index;
    }
}
