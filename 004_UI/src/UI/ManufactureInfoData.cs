/*
 * Info screen data that moves BpCfgID through BpCfgIDs by CurIndex, wrapping at both ends; with a
 * null or empty list the current BpCfgID is returned unchanged.
 */
using System.Collections.Generic;

namespace UI
{
    /// <summary>
    /// info界面的数据
    /// </summary>
    public class ManufactureInfoData : UIData
    {
        public int HeroCfgID;
        public int BpCfgID;
        public int CurIndex { get; set; }
        public List<int> BpCfgIDs;
        public bool isShare;

        public long ChangePreCfgID()
        {
            if(BpCfgIDs == null || BpCfgIDs.Count == 0)
            {
                return BpCfgID;
            }
            // Example with three IDs: stepping back from index 0 wraps to 2, and stepping forward
            // from 2 wraps to 0.
            CurIndex--;
            if (CurIndex < 0)
                CurIndex = BpCfgIDs.Count - 1;
            BpCfgID = BpCfgIDs[CurIndex];
            return BpCfgID;
        }

        public long ChangeNextCfgID()
        {
            if (BpCfgIDs == null || BpCfgIDs.Count == 0)
            {
                return BpCfgID;
            }
            CurIndex++;
            if (CurIndex >= BpCfgIDs.Count)
                CurIndex = 0;
            BpCfgID = BpCfgIDs[CurIndex];
            return BpCfgID;
        }
    }

}
