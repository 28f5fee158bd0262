/*
 * Rally bubble button data: click area GameObject, arrow direction, union ID, rally info,
 * operating player ID and mailbox.
 */
namespace UI
{
    public class UIRallyBubbleBtnData : UIData
    {
        public UnityEngine.GameObject clickRect;
        public ArrowDir arrowDir;
        public long unionID;
        public alteria.SpecialUnionWarRallyInfo rallyInfo;
        public long operatePlayerID;
        public alteria.EntityUnitMailBox mailbox;
    }
}
