/*
 * Panel payload for troop info: show ID, combat power, display type, troop and replay fight data,
 * player name and the map scene handle.
 */
using alteria;
using Map;

namespace UI
{
    public class UIMapTroopInfoData : UIData
    {
        public long showID;
        public long combatPower;
        public TroopInfoShowType showType;
        public TroopInfoData troopInfo;
        public ReplayFightInfo fightInfo;
        public string playerName;

        public MapSceneHandle sceneHandler;
    }
}
