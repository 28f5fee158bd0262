/*
 * Shows a ReciprocalTreaty HUD over an NPC and plays "BunnyDance". It keeps the requested HUD
 * visibility apart from whether the HUD may be shown at all. While the unit is inactive, the HUD
 * is held hidden. On reactivation, the last requested visibility is restored and the dance
 * replays.
 */
using EasyBuildSystem.Features;
using GameCommon.Cfg;
using UI;
using alteria;

namespace Render.Scene
{
    public class HeroSKillReciprocalTreatyComp : NPCCompBase, IHandleActive
    {
        //先存下 解锁隐藏的时候使用
        private bool mDisableInteract;
        /// <summary>
        /// The visibility last requested through SetHUDVisible. It is reapplied when interaction is
        /// restored.
        /// </summary>
        private bool mHUDVisible;

        public override void OnEnterScene()
        {
            // The HUD is shown on enter and remembered in mHUDVisible.
            base.OnEnterScene();
            mHUDVisible = true;
            SetHUDVisibleImpl(true);
            var disPlayComp = this.GetComponent<DisplayComp>();
            disPlayComp.PlayAnim("BunnyDance");
        }

        public override void OnExitScene()
        {
            base.OnExitScene();
            SetHUDVisibleImpl(false);
        }
        void IHandleActive.HandleActive(bool active)
        {
            if (active)
            {
                RestoreInteract();
            }
            else
            {
                DisableInteract();
            }
        }

        private void RestoreInteract()
        {
            mDisableInteract = false;
            SetHUDVisibleImpl(mHUDVisible);
            var disPlayComp = this.GetComponent<DisplayComp>();
            disPlayComp.PlayAnim("BunnyDance");
        }

        private void DisableInteract()
        {
            SetHUDVisibleImpl(false);
            mDisableInteract = true;
        }

        /// <summary>
        /// Always records the request, but only applies it while interaction is enabled. A request
        /// made while disabled therefore takes effect on the next RestoreInteract.
        /// </summary>
        public void SetHUDVisible(bool visible)
        {
            mHUDVisible = visible;
            if (mDisableInteract) return; //拿不到F交互，不显示
            SetHUDVisibleImpl(visible);
        }

        private void SetHUDVisibleImpl(bool visible)
        {
            if (visible)
                UIHUDMapWidgets.ShowUnit(Master.ID, HudTypes.ReciprocalTreaty, (LocalUnitHandle)Master);
            else
                UIHUDMapWidgets.HideUnit(Master.ID);
        }
    }
}
