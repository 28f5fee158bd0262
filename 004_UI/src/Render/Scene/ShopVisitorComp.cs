/*
 * Keeps a shop visitor's customer data and controls its Visitor HUD widget. Two flags work
 * together: mHUDVisible holds the visibility last requested through SetHUDVisible, and
 * mDisableInteract blocks it from being applied. DisableInteract hides the widget and
 * RestoreInteract shows it again in its last requested state. HandleActive maps the active state
 * onto these two calls, and leaving the scene always hides the widget.
 */
using Render.Anim;
using UI;

namespace Render.Scene
{
    /// <summary>
    /// 店铺客人
    /// </summary>
    public class ShopVisitorComp : UnitComp, IHandleActive
    {
        public ShopVisitorComp(alteria.CustomerData customerData)
        {
            CustomerData = customerData;
        }

        public long CustomerID => CustomerData.ID;

        public bool CheckBuyData { get; init; }

        public alteria.CustomerData CustomerData { get; }

        /// <summary>
        /// 立刻Act
        /// </summary>
        public bool IsActImmediately
        {
            // Reading returns the initial value once and then resets it: after init with true, the
            // first read gives true and every later read gives false.
            get
            {
                var res = mIsActImmediately;
                mIsActImmediately = false;
                return res;
            }

            init
            {
                mIsActImmediately = value;
            }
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
                return;
            }

            DisableInteract();
        }

        public void RestoreInteract()
        {
            mDisableInteract = false;
            // Re-applies the stored request, which may have changed through SetHUDVisible while
            // interaction was disabled.
            SetHUDVisibleImpl(mHUDVisible);
        }
        public void DisableInteract()
        {
            // The widget is hidden before the flag is set, because SetHUDVisibleImpl ignores the
            // flag.
            SetHUDVisibleImpl(false);
            mDisableInteract = true;
        }

        /// <summary>
        /// 如果DisableInteract，此方法会无效果
        /// </summary>
        public void SetHUDVisible(bool visible)
        {
            // The request is stored even while disabled, so RestoreInteract can apply it later.
            mHUDVisible = visible;
            if (mDisableInteract)
            {
                return;
            }
            
            SetHUDVisibleImpl(visible);
        }

        void SetHUDVisibleImpl(bool visible)
        {
            if (visible)
            {
                UIHUDMapWidgets.ShowUnit<LocalUnitHandle>(Master.ID, HudTypes.Visitor, (LocalUnitHandle)Master);
            }
            else
            {
                UIHUDMapWidgets.HideUnit(Master.ID);
            }
        }

        /// <summary>
        /// Both start false, so the HUD stays hidden until SetHUDVisible(true) is called.
        /// </summary>
        private bool mDisableInteract, mHUDVisible;
        private bool mIsActImmediately;
    }
}
