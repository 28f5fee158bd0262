/*
 * Panel payload with a server ID, a scene ID and one MapMarkData.
 */
using alteria;

namespace UI
{
    public class UIMapMarkModifyPopupData : UIData
    {
        public int serverId;
        public long sceneId;
        public MapMarkData markData;
    }
}
