/*
 * Shows a construction effect on union trap and pier units until they finish building, then shows
 * a success effect. FinishTime comes from the trap or ship component that matches the unit type.
 * On scene enter, an unfinished building gets a timer for the remaining time plus the construction
 * effect. When the timer fires, OnBuildingFinished swaps the construction effect for the success
 * effect. ExitScene cancels the timer and both effects.
 */
using Cinemachine;
using GameCommon;
using Logic;
using GARBEZO;
using UI;
using UnityEngine;
using GARBEZO.Localization;
using UnitType = alteria.UnitType;

namespace Map
{
    public class BuildingPerformanceComp : UnitComp
    {
        private long mFinishTimer;
        private Services.Effect.EffectIdentifier mBuildingEffectIdentifier;
        private Services.Effect.EffectIdentifier mBuildingSuccessEffectIdentifier;
        public long FinishTime
        {
            get
            {
                switch (Master.UnitType)
                {
                    case (int)UnitType.Trap:
                        return GetComponent<UnionTrapComp>().FinishTime;
                    case (int)UnitType.Pier:
                        return GetComponent<UnionShipComp>().FinishTime;
                    default:
                        // Any other unit type logs an error and returns 0, which EnterScene treats
                        // as already finished.
                        GARBEZO.D.I?.ErrorFormat("BuildingDisplayComp.FinishTime: invalid unit type {0}", Master.UnitType);
                        return 0;
                }
            }
        }

        public override void EnterScene()
        {
            base.EnterScene();
            var now = GameTime.Time;
            // Buildings that are already finished get neither a timer nor the construction effect.
            if (FinishTime > now)
            {
                var time = FinishTime - now;
                mFinishTimer = GetComponent<TimerComp>().AddTimer(time, OnBuildingFinished);
                
                CancelBuildingEffect();
                if (mBuildingEffectIdentifier == default)
                {
                    var radius = Master.UnitConfig.CollideRadius;
                    // The effect is scaled evenly by the unit's collide radius, so a radius of 2
                    // gives a scale of (2, 2, 2).
                    var size = new Vector3(radius, radius, radius);
                    var effectIdentifier = GetComponent<DisplayComp>().CreateMountPointEffect("DK_FX_Building_Construction", "EffectRoot", Vector3.zero, size);
                    mBuildingEffectIdentifier = effectIdentifier;
                }
            }
        }
        
        public override void ExitScene()
        {
            base.ExitScene();
            CancelFinishTimer();
            CancelBuildingEffect();
            CancelBuildingSuccessEffect();
        }

        private void CancelFinishTimer()
        {
            if (mFinishTimer > 0)
            {
                GetComponent<TimerComp>().DelTimer(mFinishTimer);
                mFinishTimer = 0;
            }
        }
        
        private void OnBuildingFinished(float a)
        {
            CancelBuildingEffect();
            
            // The tip is shown only to players in the same union as the building.
            if (Master.UnionID == G.Player?.GetMeta<UnionMeta>().UnionID)
            {
                UIHelper.PopTips( LocalizationMgr.Format("Text_Guild_Trap_building_success_tip", LocalizationMgr.Get(Master.Name)));
            }
            
            // Any previous success effect is cancelled first, so at most one is shown.
            CancelBuildingSuccessEffect();
            var radius = Master.UnitConfig.CollideRadius;
            var size = new Vector3(radius, radius, radius);
            // 创建建造完成效果
            var effectIdentifier = GetComponent<DisplayComp>().CreateMountPointEffect("DK_FX_Building_Success", "EffectRoot", Vector3.zero, size);
            mBuildingSuccessEffectIdentifier = effectIdentifier;
        }
        
        private void CancelBuildingEffect()
        {
            // A default identifier means no effect is active, so calling this again does nothing.
            if (mBuildingEffectIdentifier != default)
            {
                GetComponent<DisplayComp>().CancelEffect(mBuildingEffectIdentifier);
                mBuildingEffectIdentifier = default;
            }
        }
        
        private void CancelBuildingSuccessEffect()
        {
            if (mBuildingSuccessEffectIdentifier != default)
            {
                GetComponent<DisplayComp>().CancelEffect(mBuildingSuccessEffectIdentifier);
                mBuildingSuccessEffectIdentifier = default;
            }
        }
    }
}
