/*
 * Optional preselection for the manufacture screen; each field is nullable so it can stay unset.
 */
using GameCommon;
using alteria;

namespace UI
{
    /// <summary>
    /// 主界面的数据
    /// </summary>
    public class UIManufactureData : UIData
    {
        public int? selectBlueprintCfgID;
        public int? bigIndex;
        public int? midIndex;
    }


}
