/*
 * Input data for a memory view: the current memoryID plus an ordered memoryIDs list that CurIndex
 * steps through, wrapping around at both ends. For the steps to be correct, the caller must set
 * CurIndex to memoryID's position in the list.
 */
using System.Collections.Generic;

namespace UI
{
    public class UIMemoryMainData : UIData
    {
        public int memoryID;
        public List<int> memoryIDs;

        public int CurIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Does nothing when the list is null. Stepping back from 0 wraps to the last entry; with 5
        /// IDs, index 0 becomes 4.
        /// </summary>
        public void ChangePrevious()
        {
            if (null == this.memoryIDs)
            {
                return;
            }
            this.CurIndex--;
            if (this.CurIndex < 0)
            {
                this.CurIndex = this.memoryIDs.Count - 1;
            }
            memoryID = this.memoryIDs[this.CurIndex];
        }

        /// <summary>
        /// Stepping forward past the last entry wraps to 0; with 5 IDs, index 4 becomes 0.
        /// </summary>
        public void ChangeNext()
        {
            if (null == this.memoryIDs)
            {
                return;
            }
            this.CurIndex++;
            if (this.CurIndex >= this.memoryIDs.Count)
            {
                this.CurIndex = 0;
            }
            memoryID = this.memoryIDs[this.CurIndex];
        }
    }
}
