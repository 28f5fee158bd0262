namespace UI
{
    public partial class UIChatPrivatePlayerGroupPanel : UIWidget
    {
        /* Properties begin */
        private System.Collections.Generic.List<Logic.ChatRoomDataPackage> CustomRooms = new System.Collections.Generic.List<Logic.ChatRoomDataPackage>();
        /* Properties end */
    }
}
