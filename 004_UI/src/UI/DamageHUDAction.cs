/*
 * Turns one hit's damage from a shared RoundBattleUIData into floating numbers over the hit unit,
 * sent to HUDEventMonitor in one PopDamage call. Each successful Start handles the damage entry at
 * the next index, so repeated starts walk the round's damage list in order. The first call may
 * also write baseDamage into the shared round data, and later calls compare against it.
 */
using System;
using System.Collections.Generic;
using Map;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 血弹飘字ui表现
    /// 仅专用于血弹飘字表现
    /// </summary>
    public class DamageHUDAction : DamageHUDActionBase
    {
        /// <summary>
        /// Share of baseDamage added to both tips when reduction and bonus apply together; base 100
        /// gives CeilToInt(33.33) = 34.
        /// </summary>
        private const float DAMAGE_BASE_FLOAT_TIPS_FACTOR = 1 / 3f;
        private List<float> RandomDamageFactor = new() { 0.21f, 0.29f, 0.23f, 0.27f };
        
        private RoundBattleUIData mRoundData;
        /// <summary>
        /// 战斗表现管理器
        /// </summary>
        private IBattleField mBattleField;
        private List<BattleDamageData> mDamageDatas = new List<BattleDamageData>();
        /// <summary>
        /// Index of the next damage entry to show; advances only when Start gets past the unit
        /// check.
        /// </summary>
        private int mCurrentIndex;

        /// <summary>
        /// 血弹飘字头顶ui表现
        /// </summary>
        /// <param name="mgr">战斗表现管理器</param>
        /// <param name="end">表现结束回调</param>
        public DamageHUDAction(IBattleField mgr, RoundBattleUIData roundData, Action end = null, int sort = 0)
            : base(end, sort)
        {
            mBattleField = mgr;
            mRoundData = roundData;
        }

        protected override bool OnStart<T>(out bool needImmediateEnd)
        {
            // 受击者为空 直接结束
            var hitUnit = mBattleField?.GetUnit(mRoundData.hitID);
            // Without a hit unit nothing is queued and the index stays put, so the same entry is
            // tried on the next Start.
            if (hitUnit == null)
            {
                needImmediateEnd = true;
                return false;
            }
            
            var damage = mRoundData.Damage(mCurrentIndex);
            mDamageDatas.Clear();

            // The first damage seen becomes the reference when none is set, so that call's diff is
            // 0.
            if (mRoundData.baseDamage <= 0)
            {
                mRoundData.baseDamage = damage;
            }
            var diff = damage - mRoundData.baseDamage;
            // With both effects, each tip gets at least this Factor even when damage equals base,
            // e.g. base 100 and damage 100 show 34 for each.
            var Factor = mRoundData.DamageReduced && mRoundData.DamageBonus ? Mathf.CeilToInt(mRoundData.baseDamage * DAMAGE_BASE_FLOAT_TIPS_FACTOR): 0;
            if (mRoundData.DamageReduced)
            {
                // Reduction shows how far damage fell below base: base 100 and damage 70 give diff
                // -30 and a Defense tip of 30 (stored as -30), while the bonus branch mirrors this
                // for damage above base.
                var max = Math.Max(0, -diff) + Factor;
                if (max > 0)
                {
                    mDamageDatas.Add(new BattleDamageData()
                    {
                        damage = -max, typ = DamageType.Defense, followUnit = hitUnit, isOwn = false   
                    });
                }
            }

            if (mRoundData.DamageBonus)
            {
                var max = Math.Max(0, diff) + Factor;
                if (max > 0)
                {
                    mDamageDatas.Add(new BattleDamageData()
                    {
                        damage = -max, typ =  DamageType.Attack, followUnit = hitUnit, isOwn = false
                    });
                }
            }

            var bulletDamage = damage;
            if (mRoundData.DamageBonus || mRoundData.DamageReduced)
            {
                // With either effect the chunks show the smaller of damage and base, so base 100
                // and damage 130 still splits 100.
                bulletDamage = damage < mRoundData.baseDamage ? damage : mRoundData.baseDamage;
            }
            
            
            long baseDamage = 0;
            
            for (int i = 0; i < RandomDamageFactor.Count; i++)
            {
                long randomBaseDamage = 0;
                // The last chunk takes the remainder so rounding cannot change the total: 100
                // splits as 21, 29, 23, then 100 - 73 = 27.
                if (i == RandomDamageFactor.Count-1)
                {
                    randomBaseDamage = bulletDamage - baseDamage;
                }
                else
                {
                    randomBaseDamage = Mathf.RoundToInt(bulletDamage * RandomDamageFactor[i]);
                }
                baseDamage += randomBaseDamage;
                // A zero chunk is labelled miss; a bullet damage of 1 gives 0, 0, 0 then 1.
                mDamageDatas.Add(new BattleDamageData()
                {
                    damage = -randomBaseDamage, typ =  DamageType.Normal, followUnit = hitUnit, isOwn = false, damageShowStr = randomBaseDamage == 0 ? "miss" : "",
                    randomType = BattleFloatRandomType.MaxXMaxY
                });
            }

            if (mDamageDatas.Count > 0)
            {
                Singleton<HUDEventMonitor>.Instance.PopDamage<T>(mDamageDatas, false);
            }
           
            mCurrentIndex++;
            needImmediateEnd = true;
            return true;
        }

        public override void Stop(bool bClear)
        {
            mDamageDatas.Clear();
            WndMgr.Hide<UIMapBattleDamage>();
            WndMgr.Hide<UIMapBattleWorldDamage>();
        }

        public long HitID => mRoundData.hitID;

    }
}
