namespace UI
{
    /// <summary>
    /// 解锁图纸，研究界面数据
    /// </summary>
    public class UIBlueprintsResearchData : UIData
    {
        public int BpCfgID;
    }
}
