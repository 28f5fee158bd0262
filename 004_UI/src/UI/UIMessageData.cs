/*
 * Panel payload holding one MapUnitHandle.
 */
using Map;

namespace UI
{
    public class UIMessageData : UIData
    {
        public MapUnitHandle unitHandle;
    }
}
