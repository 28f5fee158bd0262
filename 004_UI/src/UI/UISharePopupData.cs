/*
 * Carries the callback that receives the name of each room chosen for sharing.
 */
namespace UI
{
    public class UISharePopupData : UIData
    {
        public System.Action<Logic.ChatRoomName> onClick;
    }
}
