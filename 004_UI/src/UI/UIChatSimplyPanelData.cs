/*
 * Options for the compact chat panel: the room type to show and a flag for the switch control.
 */
using Logic;

namespace UI
{
    public class UIChatSimplyPanelData : UIData
    {
        public ChatRoomType chatRoomType = "";
        public bool showSwitch = true;
    }
}
