/*
 * Shows or hides this unit's HUD bubble, keeping the requested visibility separate from whether
 * interaction is active. While deactivated, SetHUDVisible only records the request, and
 * reactivation applies it. Leaving the scene or calling UpHeroLeave hides the bubble.
 */
using UI;

namespace Render.Scene
{
    public class UpHeroComp : NPCCompBase, IHandleActive
    {
        public bool IsTimeOut { get; set; }
        private bool mDisableInteract = false;
        private bool mHUDVisible;

        public override void OnExitScene()
        {
            base.OnExitScene();
            SetHUDVisibleImpl(false);
        }

        /// <summary>
        /// Hides the bubble but leaves mHUDVisible as it was, so a later reactivation shows the
        /// bubble again if it was last requested visible.
        /// </summary>
        public void UpHeroLeave()
        {
            IsTimeOut = true;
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
        }

        /// <summary>
        /// Hides first, then sets the flag, so visibility requests made while disabled are only
        /// stored.
        /// </summary>
        private void DisableInteract()
        {
            SetHUDVisibleImpl(false);
            mDisableInteract = true;
        }

        public void SetHUDVisible(bool visible)
        {
            mHUDVisible = visible;
            if (mDisableInteract)
            {
                return;
            }
            SetHUDVisibleImpl(visible);
        }

        private void SetHUDVisibleImpl(bool visible)
        {
            if (visible)
            {
                UIHUDMapWidgets.ShowUnit<LocalUnitHandle>(Master.ID, HudTypes.UpHeroBubble, Master);
            }
            else
            {
                UIHUDMapWidgets.HideUnit(Master.ID);
            }
        }
    }
}
