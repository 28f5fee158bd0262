/*
 * Base for two-sided replay battlefields, holding the replay data, the replay scene, the attacker
 * and defender units and their view positions. InitAsync fetches the replay scene and lets the
 * subclass create units; BattleStart then seeds both units and cross-applies their soldier
 * percentages; RoundBattle is called repeatedly until it returns true; Destroy removes the created
 * units and releases the camera. BattleStart and BattleEnd each run once per battle through their
 * guards. Subclasses plug in through OnInitBattleField, OnRoundBattle and the start, end and
 * destroy hooks, and map list positions to display slots through GetShowIndexByIndex.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using alteria;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using UnityEngine;

namespace Map
{
    public abstract class BattleFieldBase : IBattleField
    {
        protected ReplayInfos mReplayInfos;
        protected List<long> mReplayUnitIds = new List<long>();
        protected int mSeed;
        protected GameCommon.Const.HeroRecommendSceneType mRecommendSceneType;
        protected Scene mReplayScene;
        protected Unit mAttackerUnit, mDefenderUnit;
        protected int mRoundCount;
        protected bool mBattleStart;
        /// <summary>
        /// Keyed by display slot and holding view-space positions; GetPosition converts them to
        /// world positions.
        /// </summary>
        protected Dictionary<int, Vector3> mUnitPositions = new Dictionary<int, Vector3>();
        /// <summary>
        /// Reads the attacker unit directly, so it fails if called before the subclass has created
        /// it.
        /// </summary>
        public long AttackerUnitID => mAttackerUnit.ID;
        public bool BattleFinished { get; private set; }
        public List<long> ReplayUnitIds => mReplayUnitIds;

        public long AttackerBaseDamage { get; protected set; }
        public BattleResult BattleResult { get; protected set; }
        public long DefenderBaseDamage { get; protected set; }

        public int MaxRoundCount => mReplayInfos.maxRoundCount;

        /// <summary>
        /// A recorded round count of 0 falls back to the maximum, otherwise it is capped by it;
        /// with a maximum of 10, a count of 12 gives 10 and a count of 0 also gives 10.
        /// </summary>
        public int RoundCount =>
            mReplayInfos.roundCount == 0 ? mReplayInfos.maxRoundCount : Mathf.Min(mReplayInfos.roundCount, mReplayInfos.maxRoundCount);


        public virtual ReplayFightBattleResultInfo AttackerBattleResultInfos { get; protected set; }
        public virtual ReplayFightBattleResultInfo DefenderBattleResultInfos { get; protected set; }

        protected BattleFieldBase(ReplayInfos replayInfos)
        {
            mReplayInfos = replayInfos;
        }

        protected abstract void OnInitBattleField();

        public Task InitAsync()
        {
            return InitBattleFieldAsync();
        }

        protected async Task InitBattleFieldAsync()
        {
            // Reset before awaiting, so a reused battlefield does not report finished while it is
            // being set up again.
            BattleFinished = false;
            
            mReplayScene = await GameApp.I.GetModule<Logic.MapSceneModule>().GetReplaySceneAsync();
            OnInitBattleField();

            // The camera is pushed with 100 when the first fight entry is a Boss and with 0
            // otherwise.
            var isPlayShipGSEnter = mReplayInfos.fightInfos[0].unitType == (int)UnitType.Boss;
            mReplayScene.GetSystem<ReplayPerformSystem>()?.PushCamera(isPlayShipGSEnter ? 100 : 0);
        }

        public void BattleStart()
        {
            // A second call is ignored, so the units are not seeded twice.
            if (mBattleStart)
                return;

            mBattleStart = true;

            BattleFinished = false;
            mSeed = mReplayInfos.seed;
            mRecommendSceneType =
                (GameCommon.Const.HeroRecommendSceneType)mReplayInfos.skillRecommendSceneType;

            // Each side is told its opponent's ID and both receive the same seed and scene type.
            mAttackerUnit.GetComponent<ReplayComp>().BattleStart(mRecommendSceneType, mDefenderUnit.ID,
                mSeed);
            mDefenderUnit.GetComponent<ReplayComp>().BattleStart(mRecommendSceneType, mAttackerUnit.ID, mSeed);
            var attacker = mAttackerUnit.GetComponent<FormulaAdapterComp>();
            var defender = mDefenderUnit.GetComponent<FormulaAdapterComp>();
            // Each side's damage-taken figure comes from the opponent's soldier percentages, so
            // both units must exist before this runs.
            attacker.CalcDamageTakenPctAddToNumerics(defender.SoldierNumPercents);
            defender.CalcDamageTakenPctAddToNumerics(attacker.SoldierNumPercents);
            mRoundCount = 0;

            OnBattleStart();
            EventMgr.I.FireEvent(TEventType.OnReplayBattleStart);
        }
        
        protected virtual void OnBattleStart()
        {
        }

        public void BattleEnd()
        {
            // Guard so the end hook and event fire once, even when Destroy calls this after the
            // battle already ended.
            if (BattleFinished)
                return;

            BattleFinished = true;
            OnBattleEnd();
            EventMgr.I.FireEvent(TEventType.OnReplayBattleEnd);
        }

        protected virtual void OnBattleEnd()
        {
        }

        public bool RoundBattle()
        {
            // Once finished, further rounds are not run and true is returned straight away.
            if (BattleFinished)
                return true;

            return OnRoundBattle();
        }

        /// <summary>
        /// 洗掉战场和场景上的所有单位
        /// </summary>
        public void Destroy()
        {
            // Subclass cleanup runs first, then both units' replay components end, then BattleEnd
            // fires its event if it has not yet, and only after that are the units removed from
            // the scene.
            OnDestroy();
            mAttackerUnit?.GetComponent<ReplayComp>().BattleEnd();
            mDefenderUnit?.GetComponent<ReplayComp>().BattleEnd();
            BattleEnd();
            

            var unitSys = mReplayScene?.GetSystem<UnitSystem>();
            // Removes every unit recorded during initialisation; the list is cleared afterwards so
            // a second Destroy removes nothing.
            foreach (var unitId in mReplayUnitIds)
            {
                unitSys?.RemoveUnit(unitId);
            }
            mReplayUnitIds.Clear();
            
            mReplayScene?.GetSystem<ReplayPerformSystem>()?.ReleaseCamera();
            // With the scene cleared, GetUnit returns null from here on.
            mReplayScene = null;
        }

        protected virtual void OnDestroy()
        {
        }

        protected abstract bool OnRoundBattle();

        public Unit GetUnit(long id)
        {
            return mReplayScene?.GetSystem<UnitSystem>()?.GetUnit(id);
        }

        private int GetIndex(long unitID)
        {
            // Gives -1 for an ID not created by this battlefield.
            return mReplayUnitIds.IndexOf(unitID);
        }

        public int GetShowIndex(long unitID)
        {
            int index = GetIndex(unitID);
            // An unknown unit's -1 is passed on, and the overrides return out-of-range indices
            // unchanged.
            return GetShowIndexByIndex(index);
        }

        public virtual int GetShowIndexByIndex(int index)
        {
            return index;
        }

        public virtual int GetBattleIndex(long unitID)
        {
            // Any ID other than the attacker's counts as side 1.
            return unitID == mAttackerUnit.ID ? 0 : 1;
        }

        public long BaseDamage(long unitId)
        {
            // Any ID other than the attacker's gets the defender's damage.
            return unitId != mAttackerUnit.ID ? DefenderBaseDamage : AttackerBaseDamage;
        }

        public void UpdatePosition(int index, Vector3 viewPos)
        {
            // The position is stored before the range check, so a slot can be set before its unit
            // exists and is used when the unit is created. The loop then finds the unit whose
            // display slot equals the index: if slots are swapped so that list index 1 shows at
            // slot 0, UpdatePosition(0, p) moves the unit at list index 1.
            mUnitPositions[index] = viewPos;
            if (index < 0 || index >= mReplayUnitIds.Count)
                return;
            for (int loopIndex = 0; loopIndex < mReplayUnitIds.Count; loopIndex++)
            {
                int showIndex = GetShowIndexByIndex(loopIndex);
                if (showIndex == index)
                {
                    var unit = GetUnit(mReplayUnitIds[loopIndex]);
                    if (unit == null)
                        break;
                    unit.Position = GetPosition(showIndex);
                    return;
                }
            }
            

        }

        protected Vector3 GetPosition(int index)
        {
            if (mUnitPositions.TryGetValue(index, out var pos))
            {
                // Needs the replay scene; a slot with no recorded position gives Vector3.zero.
                return mReplayScene.GetSystem<ReplayPerformSystem>().ViewPosToWorldPos(pos);
            }

            return Vector3.zero;

        }

        public ReplayFightBattleResultInfo GetResultInfo(long unitId)
        {
            // Any ID other than the attacker's gets the defender's result.
            return unitId == mAttackerUnit.ID ? AttackerBattleResultInfos : DefenderBattleResultInfos;
        }

        /// <summary>
        /// Counts as a win when the defender is shown in slot 0; false before a defender exists.
        /// </summary>
        public virtual bool IsWin => mDefenderUnit == null ? false : GetShowIndex(mDefenderUnit.ID) == 0;

        public int MemberCount()
        {
            // Counts fight entries in the replay data, not created units.
            return mReplayInfos.fightInfos.Count;
        }
    }
}
