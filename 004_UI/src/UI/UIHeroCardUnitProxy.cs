/*
 * Stands in for a hero card inside a scroll list and loads the real card from the GameObject pool
 * only on the first Refresh. A state field orders the steps: none, loading, loaded, destroyed.
 * Refresh stores its values on every call; they are applied at once when loaded, or by OnLoaded
 * when the load finishes.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Framework;
using Services.Pool.UObjectPool;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// UIHeroCardTemplate的代理
    /// 用SROLL/LoopScorllRect展示时，提高UIHeroCardTemplate的加载效率 
    /// </summary>
    public class UIHeroCardUnitProxy : UIWidget
    {
        private Transform mTransform;
        private UIHeroCardUnit mHeroCardUnit;
        private int mHeroCfgID;
        private bool mShowRed;
        private List<int> mAllHeroCfgIDs;

        /// <summary>
        /// None becomes loading on the first Refresh, loading becomes loaded in OnLoaded, and
        /// OnDestroyed sets destroyed from any state.
        /// </summary>
        private int mState = STATE_NONE;
        private const int STATE_NONE = 0;
        private const int STATE_LOADING = 1;
        private const int STATE_LOADED = 2;
        private const int STATE_DESTROYED = 3;

        /// <summary>
        /// Layouts of the proxied cards; UIRole passes HERO_LIST as its cards per row. The code
        /// gives no value.
        /// </summary>
        public enum DisplayType
        {
            HERO_LIST = 1,
        }

        public UIHeroCardUnitProxy() { }
        public UIHeroCardUnitProxy(GameObject go) { GameObject = go; }

        protected override void OnLoad()
        {
            mTransform = mGo.transform;
        }

        public void Refresh(int heroCfgID, bool showRed, List<int> allHeroCfgIDs)
        {
            mHeroCfgID = heroCfgID;
            mShowRed = showRed;
            mAllHeroCfgIDs = allHeroCfgIDs;
            // While loading only the stored values change, so OnLoaded shows whichever values came
            // last.
            if (mState == STATE_NONE)
            {
                mState = STATE_LOADING;
                GameObjectPool.Instance.GetWithDisplayKeyAsync("DK_UIHeroTemplate").ContinueWith(OnLoaded);
            }
            else if (mState == STATE_LOADED)
            {
                mHeroCardUnit.Show(mHeroCfgID, mShowRed, mAllHeroCfgIDs, true);
            }
        }

        protected override void OnHide()
        {
            base.OnHide();
            // The card is hidden only when the widget has actually reached the hidden state after
            // the base handling.
            if (GetState() == State.Hidden)
            {
                mHeroCardUnit?.Hide();
            }
        }

        protected override void OnDestroyed()
        {
            mState = STATE_DESTROYED;
            mHeroCardUnit?.Destroy();
            base.OnDestroyed();
        }

        private void OnLoaded(GameObject go)
        {
            // A null result leaves the state at loading, so later Refresh calls only store values.
            if (go == null) { return; }

            // If the proxy was destroyed while loading, the late object is destroyed instead of
            // being shown.
            if (mState == STATE_DESTROYED)
            {
                Object.Destroy(go);
                return;
            }

            mState = STATE_LOADED;
            mHeroCardUnit = new UIHeroCardUnit(go);
            var rt = (RectTransform)go.transform;
            rt.SetParent(mTransform, false);
            // Anchors spanning 0 to 1 with zero offsets stretch the card to fill the proxy's rect
            // exactly.
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;

            // Shown only if the proxy is active now; otherwise the stored values wait for the next
            // Refresh.
            if (IsActive)
            {
                mHeroCardUnit.Show(mHeroCfgID, mShowRed, mAllHeroCfgIDs, true);
            }
        }
    }
}
