/*
 * Manages two visuals for this unit from cross-server battle state. A protective effect is shown
 * outside the Battle state, and each temple has an attack marker on a mount point named after it.
 * Both are refreshed on scene entry, and defend-union changes refresh the markers. The
 * KvKBattleStateChanged event, registered on entry and dropped on exit, refreshes the effect.
 */
using GameCommon;
using GameEvent;
using GARBEZO;
using Services.Effect;
using UnityEngine;

namespace Map
{
    public sealed partial class KvkActivityComp
    {
        private EffectIdentifier mProtectEffect = default;
        private const string EFFECT__ROOT_NAME = "EffectRoot";

        private alteria.KvkActivityUnitInfo mKvkActivityUnitInfo;

        private void KvKBattleStateChanged()
        {
            CheckProtectEffect();
        }

        private void CancelProtectEffect()
        {
            GetComponent<DisplayComp>().CancelEffect(mProtectEffect);   
        }

        /// <summary>
        /// Cancels any previous effect first, so repeated calls keep at most one effect alive. No
        /// effect is created while the state is Battle.
        /// </summary>
        private void CheckProtectEffect()
        {
            CancelProtectEffect();
            // 在进攻时不显示保护罩资源
            if (GetSystem<CrossSystem>().BattleState == alteria.KvkBattleState.Battle)
            {
                return;
            }
            mProtectEffect = GetComponent<DisplayComp>().CreateMountPointEffect("DK_FX_idle_sculpture_Tornado",EFFECT__ROOT_NAME);
        }

        /// <summary>
        /// For each temple, the mount point named after the temple ID modulo 1000000000 is switched
        /// on only in the Battle state and when both unions are nonzero and differ. Example: ID
        /// 5000000123 gives key "123". A missing mount point or a name mismatch skips that temple.
        /// </summary>
        public void CheckAttackSign()
        {
            var defendUnionId = GetComponent<BuildingBattleTroopComp>().DefendUnionId;
            var templs = GetSystem<UnitSystem>().GetUnitsByUnitType(GameCommon.Const.CUnitType.KVK_TEMPLE);
            var isInKvK = GetSystem<CrossSystem>().BattleState == alteria.KvkBattleState.Battle;
            var displayComp = GetComponent<DisplayComp>();
            foreach (var templ in templs)
            {
                var key = (templ.ID % 1000000000L).ToString();
                var transform = displayComp.GetMountPoint(key);
                if (transform == null || key != transform.name)
                {
                    continue;
                }
                var unionId = templ.GetComponent<BuildingBattleTroopComp>().DefendUnionId;
                transform.gameObject.SetActive(unionId != 0 && defendUnionId != 0 && unionId != defendUnionId && isInKvK);
            }
        }

        public long BattleEndTime => mKvkActivityUnitInfo.battleEndTime;
        
        /// <summary>
        /// Passes the change to every temple's KvkTowerComp, then refreshes the attack markers so
        /// they use the new union ids.
        /// </summary>
        public void OnDefendUnionChanged(long defendUnionId, long defendStartTime)
        {
            var templs = GetSystem<UnitSystem>().GetUnitsByUnitType(GameCommon.Const.CUnitType.KVK_TEMPLE);
            foreach (var templ in templs)
            {
                var templComp = templ?.GetComponent<KvkTowerComp>();
                templComp?.OnTempleDefendUnionChanged(defendUnionId, defendStartTime);
            }
            CheckAttackSign();
        }

        /// <summary>
        /// Registers this unit with CrossSystem as the KvkCenterUnitId.
        /// </summary>
        public override void InitFromData(alteria.UnitInfo unitInfo)
        {
            mKvkActivityUnitInfo = unitInfo.kvkActivityUnitInfo ?? new alteria.KvkActivityUnitInfo();
            GetSystem<CrossSystem>().KvkCenterUnitId = Master.ID;
        }

        public override void GetUnitInfo(alteria.UnitInfo unitInfo, bool isPersistent = false)
        {
            unitInfo.kvkActivityUnitInfo = mKvkActivityUnitInfo;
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
        
        private void OnEnterScene()
        {
            CheckAttackSign();
            CheckProtectEffect();
            EventMgr.I.RegisterEvent(TEventType.KvKBattleStateChanged, KvKBattleStateChanged, this);
        }
        
        private void OnExitScene()
        {
            CancelProtectEffect();
            // Removes every event registration owned by this component.
            EventMgr.I.UnregisterEvent(this);
        }
    }
}
