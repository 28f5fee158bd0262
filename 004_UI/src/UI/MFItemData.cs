/*
 * Holds one blueprint config ID, its BlueprintState and a list of blueprint config IDs.
 */
using System.Collections.Generic;
using GameCommon;
using alteria;

namespace UI
{
    /// <summary>
    /// 蓝图制造数据结构
    /// </summary>
    public class MFItemData
    {
        public int bpCfgID;
        public BlueprintState status;
        public List<int> BpCfgIDs;
    }
}
