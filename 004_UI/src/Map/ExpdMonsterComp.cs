/*
 * Tracks an expedition monster's server-sent state: InitFromData stores the monster info that
 * every public property reads, entering the scene shows the monster HUD and exiting hides it, and
 * each death reported through IBattleUnitDead adds one to the local kill count and announces the
 * change.
 */
using GameCommon;
using GameEvent;
using UI;


namespace Map
{
    public sealed class ExpdMonsterComp : UnitComp, IBattleUnitDead
    {
        private alteria.ExpdMonsterUnitInfo mExpdMonsterUnitInfo;

        public override void InitFromData(alteria.UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            mExpdMonsterUnitInfo = unitInfo.expdMonsterInfo;
        }

        public override void EnterScene()
        {
            base.EnterScene();
            OnEnterScene();
        }

        public override void ExitScene()
        {
            OnExitScene();
            base.ExitScene();
        }
        
        public void OnUnitDead()
        {
            OnHandleUnitDie(Master.ID);
        }
        
        private void OnHandleUnitDie(long unitId)
        {
            // The count is raised locally, so LeftChallengeCount drops by one at once; the change
            // event is skipped if the unit is already destroyed.
            mExpdMonsterUnitInfo.killedCount += 1;
            Logger.InfoFormat("ExpdMonster killedCount change: {0}", mExpdMonsterUnitInfo.killedCount);
            if (!Master.IsDestroyed)
            {
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.ExpdMonsterKilledCountChange, Master.ID);
            }
        }

        private void OnEnterScene()
        {
            GetComponent<DisplayComp>().ShowHUD(HudTypes.KVKEchoMonster);
        }

        private void OnExitScene()
        {
            GetComponent<DisplayComp>().HideHUD();
        }

        #region PublicAPI

        public int Level => mExpdMonsterUnitInfo.level;
        public bool IsCrowd => mExpdMonsterUnitInfo.isCrowd;
        public long CombatPower => mExpdMonsterUnitInfo.combatPower;
        public long PlayerID => mExpdMonsterUnitInfo.playerID;

        /// <summary>
        /// Empty string when no tile matches tileID.
        /// </summary>
        public string ShowPos => GetSystem<ExpdSystem>().ExpdTileConfig.GetTile(mExpdMonsterUnitInfo.tileID)?.ShowPos ?? "";
        public alteria.TroopInfoData TroopInfo => mExpdMonsterUnitInfo.troopInfo;

        /// <summary>
        /// Not clamped: with 3 challenge times and 1 kill this gives 2, and kills past the limit
        /// give a negative value.
        /// </summary>
        public int LeftChallengeCount => mExpdMonsterUnitInfo.challengeTimes - mExpdMonsterUnitInfo.killedCount;
        public int ChallengeTimes => mExpdMonsterUnitInfo.challengeTimes;
        public long DestroyTime => mExpdMonsterUnitInfo.destroyTime;
        #endregion
    }


}
