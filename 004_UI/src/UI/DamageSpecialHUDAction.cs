/*
 * Pops a single floating number of a given value and DamageType over one unit. Unlike
 * DamageHUDAction, the value goes out as given, without negation or splitting into chunks; Stop
 * hides the same two damage windows.
 */
using System;
using Map;

namespace UI
{
    public class DamageSpecialHUDAction : DamageHUDActionBase
    {
        private IBattleField mBattleField;
        private long mUnitID;
       
        private long mVal;
        private DamageType mDamageType;

        public DamageSpecialHUDAction(IBattleField mgr, long unitID, long val, DamageType damageType, Action end = null, int sort = 0)
            : base(end, sort)
        {
            mBattleField = mgr;
            mUnitID = unitID;
            mVal = val;
            mDamageType = damageType;
        }
        
        protected override bool OnStart<T>(out bool needImmediateEnd)
        {
            // 受击者为空 直接结束
            var unit = mBattleField?.GetUnit(mUnitID);
            // A missing unit means nothing is shown; Start reports failure while still asking to
            // end.
            if (unit == null)
            {
                needImmediateEnd = true;
                return false;
            }
            
            var damageData = new BattleDamageData()
            {
                damage = mVal, typ = mDamageType, followUnit = unit, isOwn = false, randomType = BattleFloatRandomType.MaxXMaxY
            };
            Singleton<HUDEventMonitor>.Instance.PopDamage<T>(damageData, false);
            needImmediateEnd = true;
            return true;
        }

        public override void Stop(bool bClear)
        {
            WndMgr.Hide<UIMapBattleDamage>();
            WndMgr.Hide<UIMapBattleWorldDamage>();
        }
    }
}
