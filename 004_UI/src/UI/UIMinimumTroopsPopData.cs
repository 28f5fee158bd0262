/*
 * Popup payload with two int-to-int soldier dictionaries, addSolderDict and soldierNumDict.
 */
using System.Collections.Generic;

namespace UI
{
    public class UIMinimumTroopsPopData : UIData
    {
        public Dictionary<int, int> addSolderDict;
        public Dictionary<int, int> soldierNumDict;
    }
}
