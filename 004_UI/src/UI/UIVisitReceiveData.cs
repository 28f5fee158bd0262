/*
 * Visit reward panel input: the visited NPC's data and the items granted.
 */
using System.Collections.Generic;
using alteria;
using Render.Scene;

namespace UI
{
    public class UIVisitReceiveData : UIData
    {
        public VisitThumbsUpNpcData npcData;
        public List<EndowItemData> endowItemDatas;
    }
}
