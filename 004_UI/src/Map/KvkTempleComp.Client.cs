/*
 * Temple unit component that shows the KvkTemplate HUD while the unit is in the scene and hides it
 * on exit. It forwards defend-union changes to the KvkActivityComp on the same unit.
 */
using GameCommon;
using GameEvent;
using GARBEZO;
using UI;
using UnityEngine;
using alteria;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

namespace Map
{

    public sealed class KvkTempleComp : UnitComp
    {
        public override void InitFromData(alteria.UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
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

        /// <summary>
        /// KvkActivityComp then notifies every temple's KvkTowerComp and refreshes the attack
        /// markers.
        /// </summary>
        public void OnDefendUnionChanged(long defendUnionId, long defendStartTime)
        {
            GetComponent<KvkActivityComp>().OnDefendUnionChanged(defendUnionId, defendStartTime);
        }

        private void OnEnterScene()
        {
            GetComponent<DisplayComp>().ShowHUD(HudTypes.KvkTemplate);
        }
        private void OnExitScene()
        {
            GetComponent<DisplayComp>().HideHUD();
        }
    }
}
