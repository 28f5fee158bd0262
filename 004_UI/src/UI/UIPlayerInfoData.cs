/*
 * Player info panel input: a target player ID and a visit-display flag.
 */
namespace UI
{
    public class UIPlayerInfoData : UIData
    {
        public long PlayerID;
        public bool isVisitShow;
    }
}
