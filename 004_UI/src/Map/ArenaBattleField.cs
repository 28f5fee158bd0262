/*
 * Arena replay that, after the base battle-end handling, announces the arena result using the
 * first fight entry's result flag and obtained score.
 */
using alteria;

namespace Map
{
    public class ArenaBattleField : ReplayBattleFiled
    {
        public ArenaBattleField(ReplayInfos replayInfos) : base(replayInfos)
        {
        }

        public override bool IsArena => true;

        protected override void OnBattleEnd()
        {
            base.OnBattleEnd();
            // Only the first fight entry is read; its flag and score are sent as the attacker
            // side's outcome.
            bool isAttackerWin = mReplayInfos.fightInfos[0].battleResult;
            var arenaObtainScore = mReplayInfos.fightInfos[0].arenaObtainScore;
            GameEvent.EventMgr.I.FireEvent<bool /*isAttackerWin*/, long /*AttackerSideArenaObtainScore*/>(GameEvent.TEventType.OnArenaBattleFinished, isAttackerWin, arenaObtainScore);

        }
    }
}
