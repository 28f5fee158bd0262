/*
 * Panel data wrapping the game-state data used to visit another home.
 */
using GameState;

namespace UI
{
    public class UIPlayerVisitData : UIData
    {
        public GSVisitOtherHomeData visitOtherHomeData;
    }
}
