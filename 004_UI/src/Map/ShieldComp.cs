/*
 * Tracks a unit's protection stage and shows a shield effect while that stage lasts. The state
 * lives in a ShieldUnitInfo that is read from and written back to unit data, and server
 * notifications update it and refresh the effect. ShowEffectInfo creates the effect only when none
 * is held, and CancelProtectedEffect removes it, which happens on leaving the scene or when
 * protection has ended.
 */
using alteria;
using GameCommon;
using GameEvent;
using Services.Effect;
using UnityEngine;

namespace Map
{
    /// <summary>
    /// 列坐标新手保护
    /// </summary>
    public sealed class ShieldComp : UnitComp
    {
        private ShieldUnitInfo mShieldUnitInfo;

        /// <summary>
        /// The default value means no shield effect is currently shown.
        /// </summary>
        private EffectIdentifier mProtectedEffectIdentifier = default(EffectIdentifier);

        public override void InitFromData(UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            // Missing shield info is replaced by an empty object, so the getters never dereference
            // null.
            mShieldUnitInfo = unitInfo.shieldInfo ?? new ShieldUnitInfo();
        }

        public override void GetUnitInfo(UnitInfo unitInfo, bool isPersistent = false)
        {
            unitInfo.shieldInfo = mShieldUnitInfo;
        }

        public override void EnterScene()
        {
            base.EnterScene();
            ShowEffectInfo();
        }

        public override void ExitScene()
        {
            base.ExitScene();
            CancelProtectedEffect();
        }

        public bool IsNew => mShieldUnitInfo.isNew;

        public bool InProtectStage
        {
            get => mShieldUnitInfo.inProtectStage;
            set
            {
                // Unchanged values are ignored; leaving protection also clears isNew.
                if (mShieldUnitInfo.inProtectStage == value)
                    return;
                mShieldUnitInfo.inProtectStage = value;
                if (value == false)
                {
                    mShieldUnitInfo.isNew = false; //失去保护状态后隐藏建筑提示
                }
            }
        }

        public long ProtectStageFinishTime
        {
            get => mShieldUnitInfo.protectStageFinishTime;
            set
            {
                mShieldUnitInfo.protectStageFinishTime = value;
                // Fires on every assignment, even when the value is unchanged.
                EventMgr.I.FireEvent(TEventType.ProtectStageEndTimeChanged, Master.ID, value);
            }
        }

        //开始保护状态
        [MsgHandler(MsgScopeType.Logic)]
        private void OnUpdateUnitProtectNtf(UpdateUnitProtectNtf ntf)
        {
            InProtectStage = ntf.inProtectStage;
            ProtectStageFinishTime = ntf.protectStageFinishTime;
            ShowEffectInfo();
        }

        public void ShowEffectInfo()
        {
            if (!InProtectStage)
            {
                CancelProtectedEffect();
                return;
            }

            // Created only when no effect is held, so repeated calls do not stack effects.
            if (mProtectedEffectIdentifier == default(EffectIdentifier))
            {
                CancelProtectedEffect();
                var radius = Master.UnitConfig.CollideRadius;
                var scale = Master.Scale;
                // Radius is divided by the unit's scale on x and z, e.g. radius 6 with scale x 2
                // gives 3.
                var size = new Vector3(radius / scale.x, 1f, radius / scale.z);
                mProtectedEffectIdentifier = GetComponent<DisplayComp>().CreateMountPointEffect("DK_Shield_01", "EffectRoot", Vector3.zero, size);
            }
        }

        private void CancelProtectedEffect()
        {
            var displayComp = GetComponent<DisplayComp>();
            displayComp.CancelEffect(mProtectedEffectIdentifier);
            // Reset so the next ShowEffectInfo creates a fresh effect.
            mProtectedEffectIdentifier = default(EffectIdentifier);
        }
    }
}
