/*
 * HUD bubble for a function furniture item. It shows an icon and a name from the function-unlock
 * config, plays a shake animation, fades the name label, and can hold one pooled effect under the
 * black-market effect root. AddEffect and OnLoadComplete coordinate through mEffectDK: an async
 * pool load attaches its object only if its key is still current and nothing is attached, and
 * otherwise the object goes back to the pool. ReleaseEffect returns the attached object and clears
 * the key, which also voids any load still in flight.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using Coffee.UIExtensions;
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using Services.Pool.UObjectPool;
using Tween;

namespace UI
{
    /// <summary>
    /// 功能家具
    /// </summary>
    public class UIHUDFunctionFurniture : HUDUIElement
    {
        private GameObject mGoBubble;
        private GameObject mGoBlackMarketEffectRoot;
        private DOTweenAnimation mDOTweenAnimationBubble;
        private GARBEZOImage mGARBEZOImageIcon;
        private TweenAlpha mTweenAlphaName;
        private GARBEZOText mGARBEZOTextName;
        private GameObject mBtnBubble;

        public System.Action OnClick;
        private string mEffectDK;
        private GameObject mEffectObj;

        public UIHUDFunctionFurniture() { }

        public UIHUDFunctionFurniture(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoBubble = mGo.FindByFullPath("Root/Bubble");
            mGoBlackMarketEffectRoot = mGo.FindByFullPath("Root/Bubble/BlackMarketEffect_Root");
            mDOTweenAnimationBubble = mGo.GetComponent<DOTweenAnimation>("Root/Bubble");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Root/Bubble/Icon");
            mTweenAlphaName = mGo.GetComponent<TweenAlpha>("Root/Name");
            mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("Root/Name/Name");
            mBtnBubble = mGo.FindByFullPath("Root/Bubble");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBubble, OnBtnBubbleTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(int functionType)
        {
            var cfg = CFunctionUnlock.I(functionType);
            // An unknown function type leaves the icon and name unchanged.
            if (cfg != null)
            {
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, cfg.ShowIcon);
                mGARBEZOTextName.text = cfg.ShowName;
            }
        }

        public void ShowName()
        {
            // The fade is reset to its start before the label shows, so it never appears at a
            // mid-fade value.
            mTweenAlphaName.ResetToBegin();
            mTweenAlphaName.gameObject.SetActive(true);
        }

        public void HideName(bool instant = false)
        {
            if (instant)
            {
                mTweenAlphaName.gameObject.SetActive(false);
            }
            else
            {
                // A non-instant hide keeps the label active and replays the alpha tween from its
                // start.
                mTweenAlphaName.gameObject.SetActive(true);
                mTweenAlphaName.ResetToBegin();
                mTweenAlphaName.Play();
            }
        }

        public void SetIconActive(bool active)
        {
            mDOTweenAnimationBubble.gameObject.SetActive(active);
        }

        /// <summary>
        /// 播放抖动动画
        /// </summary>
        public void PlayShake()
        {
            // Rewinding first restarts the shake from its first frame, even if it was mid play.
            mDOTweenAnimationBubble.DORewind();
            mDOTweenAnimationBubble.DOPlay();
        }

        /// <summary>
        /// 停止抖动动画
        /// </summary>
        public void StopShake()
        {
            mDOTweenAnimationBubble.DORewind();
        }

        /// <summary>
        /// Requesting the current key is a no-op. If another effect is present, this call
        /// releases it and then loads the new one.
        /// </summary>
        public void AddEffect(string dk)
        {
            if (mEffectDK == dk) return;
            // Both fields are checked because a load can be pending with a key set but no object
            // attached yet.
            if(!string.IsNullOrEmpty(mEffectDK) || mEffectObj != null)
            {
                ReleaseEffect();
            }
            mEffectDK = dk;
            GameObjectPool.Instance
            .GetWithDisplayKeyAsync(dk)
            .ContinueWith(obj =>
            {
                // Another key may have been requested, or the effect released, before the load
                // finished. Only a load whose key still matches may attach.
                if (mEffectDK == dk) OnLoadComplete(obj);
                else if (obj != null) GameObjectPool.Instance.Release(obj);
            })
            .Forget();
        }

        /// <summary>
        /// If ReleaseEffect ran while the load was pending, mEffectDK is null and the freshly
        /// loaded object is not attached; obj is returned to the pool instead.
        /// </summary>
        private void OnLoadComplete(GameObject obj)
        {
            // A non-null mEffectObj means an effect is already attached, so a second object is
            // released rather than stacked.
            if (string.IsNullOrEmpty(mEffectDK) || mEffectObj != null)
            {
                if (obj != null) GameObjectPool.Instance.Release(obj);
                return;
            }
            
            mEffectObj = obj;

            var t = mEffectObj.transform;
            // Parenting with worldPositionStays false and resetting the local transform puts the
            // effect at the root's origin, whatever state the pooled object came back in.
            t.SetParent(mGoBlackMarketEffectRoot.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;

            mEffectObj.SetActive(true);
            
            var particle = mEffectObj.GetComponent<UIParticle>();
            // Stop followed by Play restarts the particles of a reused pooled object from the
            // beginning.
            particle?.Stop();
            particle?.Play();

            // The widget's ChangeMaterialDepth is reset and re-applied once the effect is in the
            // hierarchy. On release, only the reset runs.
            var changeRanderer = GameObject.GetComponent<ChangeMaterialDepth>();
            changeRanderer?.ResetComponents();
            changeRanderer?.ChangeRendering();
        }

        public void ReleaseEffect()
        {
            if(mEffectObj != null)
            {
                GameObjectPool.Instance.Release(mEffectObj);
                GameObject.GetComponent<ChangeMaterialDepth>()?.ResetComponents();
                mEffectObj = null;
            }
            mEffectDK = null;
        }

        private void OnBtnBubbleTrigger(GameObject arg0, PointerEventData arg1)
        {
            OnClick?.Invoke();
        }
    }
}
