/*
 * Replay battlefield that behaves as ReplayBattleFiled but reports transport attack and defend
 * types, marks the battle as a transport plunder and asks for enemy injury and death numerics on
 * the defending side only.
 */
using alteria;

namespace Map
{
    public class TransportBattleField : ReplayBattleFiled
    {
        public TransportBattleField(ReplayInfos replayInfos) : base(replayInfos)
        {
        }
        public override TroopBattleType AttackBattleType => TroopBattleType.AttackTransport;
        public override TroopBattleType DefendBattleType => TroopBattleType.DefendTransport;
        public override bool IsAttackNeedEnemyInjureAndDeathNumerics => false;
        public override bool IsDefendNeedEnemyInjureAndDeathNumerics => true;
        public override bool IsTransportPlunder => true;
    }
}
