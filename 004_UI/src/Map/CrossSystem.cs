/*
 * Keeps cross-server map state for the scene: KvK data, invasion data with invading and defending
 * hunter player ID lists, and a merged set of all hunter IDs for quick lookups. InitFromData
 * stores the data and seeds the merged set. OnPostInit then reads the wonder flag set there and
 * passes the wonder's expedition season config ID to UnionSystem. Two map-scoped handlers keep the
 * state current. One rebuilds both hunter lists and the merged set, then fires a change event. The
 * other updates the KvK status and fires an event only when the status differs.
 */
using alteria;
using GameCommon;
using GameEvent;

namespace Map
{
    [Name(nameof(CrossSystem))]
    public sealed class CrossSystem : SceneSystem<MapSceneCrossData>, ICrossSystem
    {
        private MapSceneCrossData mCrossData;

        private MapSceneInvasionData mInvasionData;

        private MapSceneKvkData mKvkData;

        public bool IsKvkWonder { get; private set; }

        protected override async System.Threading.Tasks.Task<bool> InitFromData(MapSceneCrossData crossData)
        {
            if (await base.InitFromData(crossData) == false)
                return false;

            // Null crossData leaves both fields null, so the hunter checks return false and
            // BattleState falls back to Prepare.
            mKvkData = crossData?.kvkData;
            mInvasionData = crossData?.invasionData;
            if (mInvasionData != null)
            {
                // Clearing first stops IDs from earlier data surviving a re-init; a player in both
                // lists is held once in the merged set.
                mAllHunterPlayerIds.Clear();
                mAllHunterPlayerIds.UnionWith(mInvasionData.defendHunterPlayerIds);
                mAllHunterPlayerIds.UnionWith(mInvasionData.invadeHunterPlayerIds);
            }
            mCrossData = crossData;
            // OnPostInit reads mKvkData.kvkWonderData only when this flag is true, so the
            // dereference there depends on this line running first.
            IsKvkWonder = crossData?.kvkData?.kvkWonderData != null;

            return true;
        }

        public override void OnPostInit()
        {
            base.OnPostInit();
            if (IsKvkWonder)
            {
                var unionSystem = GetSystem<UnionSystem>();
                unionSystem.ExpdSeasonCfgID = mKvkData.kvkWonderData.expdSeasonCfgID;
            }
        }

        /// <summary>
        /// AllHunterPlayerIds returns this live instance, not a copy, so callers see later
        /// rebuilds.
        /// </summary>
        private System.Collections.Generic.HashSet<long> mAllHunterPlayerIds = new System.Collections.Generic.HashSet<long>();

        public System.Collections.Generic.HashSet<long> AllHunterPlayerIds
            => mAllHunterPlayerIds;

        public bool IsHunter(long playerId)
            => mAllHunterPlayerIds.Contains(playerId);

        /// <summary>
        /// The null-conditional guards only mInvasionData; with no invasion data the answer is
        /// false.
        /// </summary>
        public bool IsInvadeHunter(long playerId)
            => mInvasionData?.invadeHunterPlayerIds.Contains(playerId) ?? false;

        public bool IsDefendHunter(long playerId)
            => mInvasionData?.defendHunterPlayerIds.Contains(playerId) ?? false;

        [MsgHandler(MsgScopeType.Map)]
        private void OnUpdateHunterInvadePlayerIdsNtf(UpdateHunterInvadePlayerIdsNtf ntf)
        {
            var oldHunterIds = new System.Collections.Generic.HashSet<long>(mAllHunterPlayerIds);
            mAllHunterPlayerIds.Clear();

            // Creates the containers when no invasion data arrived at init, so a later
            // notification is still stored.
            if (mCrossData == null) mCrossData = new MapSceneCrossData();
            mCrossData.invasionData ??= new alteria.MapSceneInvasionData();
            mInvasionData = mCrossData.invasionData;
            mInvasionData.invadeHunterPlayerIds.Clear();
            mInvasionData.invadeHunterPlayerIds.AddRange(ntf.invadeHunterPlayerIds);
            mAllHunterPlayerIds.UnionWith(ntf.invadeHunterPlayerIds);
            mInvasionData.defendHunterPlayerIds.Clear();
            mInvasionData.defendHunterPlayerIds.AddRange(ntf.defendHunterPlayerIds);
            mAllHunterPlayerIds.UnionWith(ntf.defendHunterPlayerIds);

            oldHunterIds.UnionWith(mAllHunterPlayerIds);
            EventMgr.I.FireEvent(TEventType.HunterInvadePlayerIdsChanged, oldHunterIds);
        }

        #region battle state about
        /// <summary>
        /// Without KvK data the state reads as Prepare, so InKvkBattle is false.
        /// </summary>
        public KvkBattleState BattleState
            => mKvkData?.status ?? KvkBattleState.Prepare;
        public bool InKvkBattle
            => BattleState == KvkBattleState.Battle;

        public long KvkBattleOpenTime
            => mKvkData?.openTime ?? 0;


        public long KvkCenterUnitId { get; set; }

        [MsgHandler(MsgScopeType.Map)]
        private void OnUpdateKvkBattleStateNtf(UpdateKvkBattleStateNtf msg)
        {
            Logger.InfoFormat("OnUpdateKvkBattleStateNtf: status={0}", msg.status);
            // With no KvK data the notification is logged and dropped, and BattleState stays at
            // Prepare.
            if (mKvkData == null)
                return;

            // Repeated notifications with the same status fire no event.
            if (msg.status != mKvkData.status)
            {
                mKvkData.status = msg.status;
                EventMgr.I.FireEvent(TEventType.KvKBattleStateChanged);
            }
        }
        #endregion

    }
}
