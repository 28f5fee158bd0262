using alteria;
using UnityEngine;

namespace Map
{
    public class GvGTroopBattleBattleField : ReplayBattleFiled
    {
        public GvGTroopBattleBattleField(ReplayInfos replayInfos) : base(replayInfos)
        {
        }

        /// <summary>
        /// GvG fights only change the troop battle types; setup and round rules are inherited.
        /// </summary>
        public override TroopBattleType AttackBattleType => TroopBattleType.GvGAttack;
        public override TroopBattleType DefendBattleType => TroopBattleType.GvGDefend;
    }
}
