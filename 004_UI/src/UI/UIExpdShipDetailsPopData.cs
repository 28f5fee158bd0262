/*
 * Window data holding an activity id and one transport troop's info.
 */
using UI;
using alteria;

namespace UI
{
public class UIExpdShipDetailsPopData : UIData
{
    public long activityId;
    public ServerActivityTransportPlayerTroopInfo troopInfo;
};
}
