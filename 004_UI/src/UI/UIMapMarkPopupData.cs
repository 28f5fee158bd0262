/*
 * Panel payload with a unit short summary plus scene and server IDs.
 */
using alteria;

namespace UI
{
    public class UIMapMarkPopupData : UIData
    {
        public UnitShortSummary unitSummary;
        public long sceneID;
        public int serverID;
    }
}
