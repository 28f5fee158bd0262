/*
 * Window parameters for an exercise battle replay, showing total damage unless turned off.
 */
using alteria;

namespace UI
{
    public class UIExerciseBattleReplayData : UIData
    {
        public ReplayInfos replayInfos;
        public bool includeTryOut;
        public bool isShipEquipBattle;
        public bool showTotalDamage = true;
    }
}
