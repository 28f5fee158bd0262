/*
 * Shows one effect, chosen by display key and created by EffectManager, under a child named
 * EffectRoot, and releases it when the object is disabled or reported invisible. mCanShow records
 * whether showing is allowed: OnEnable and OnBecomeVisible set it, and OnDisable and
 * OnBecomeInvisible clear it. A new DisplayKey recreates the effect only while it is set.
 * mEffectHandler holds the single live effect and is Invalid when there is none. With
 * ExecuteAlways this also runs in edit mode.
 */
using UI;
using UnityEngine;
using GARBEZO;
using GARBEZO.Settings;
using Cysharp.Threading.Tasks;
using System.Threading;
using Services.Effect;
using GameCommon.Const;

namespace Utils
{
    [ExecuteAlways]
    public class EffectDisplay : MonoBehaviour, IChangeVisibilityListener, IDisplayKeyUser
    {
        [SerializeField] private GARBEZO.DisplayKeyRef displayKey = new DisplayKeyRef();
        [SerializeField] private bool fill = true;
        [SerializeField] private Vector3 uiParticleScale = Vector3.zero;

        public string DisplayKey
        {
            get => displayKey.DisplayKey;
            set
            {
                // Setting the same key does nothing; a new key releases the old effect without its
                // finish callback.
                if(displayKey.DisplayKey == value)
                {
                    return;
                }
                displayKey.DisplayKey = value;
                Hide(false);
                if(mCanShow)
                {
                    Show();
                }
            }
        }

        public bool Fill
        {
            get => fill;
            set => fill = value;
        }

        private const string EFFECT_ROOT_NAME = "EffectRoot";
        private Transform mEffectRoot;
        private EffectManager.EffectHandler mEffectHandler = EffectManager.EffectHandler.Invalid;
        private bool mCanShow;

        public float GetDuration()
        {
            if(!string.IsNullOrEmpty(this.DisplayKey))
            {
                return ScriptableObjectSingleton<EffectDurationConfig>.Instance.GetDurationByDisplayKey(this.DisplayKey);
            }

            // No key means no effect, so the duration is 0.
            return 0f;
        }

        public async UniTask<T> GetComponentFromEffectObjectAsync<T>(CancellationToken cancellationToken = default) where T : Component
        {
            return await mEffectHandler.GetComponentAsync<T>(cancellationToken);
        }
        
        public async UniTask<T> GetComponentInChildrenAsync<T>(CancellationToken cancellationToken = default) where T : Component
        {
            return await mEffectHandler.GetComponentInChildrenAsync<T>(false,cancellationToken);
        }

        #region IChangeVisibilityListener

        void IChangeVisibilityListener.OnBecomeVisible()
        {
            mCanShow = true;
            // OnEnable may already have created the effect, so it is shown only when none is live,
            // which avoids a second one.
            if(!mEffectHandler.IsValid)
            {
                Show();
            }
        }

        void IChangeVisibilityListener.OnBecomeInvisible()
        {
            mCanShow = false;
            Hide(true);
        }

        #endregion

        void OnEnable()
        {
            mCanShow = true;
            Show();
        }

        void OnDisable()
        {
            mCanShow = false;
            Hide(true);
        }

        private void EnsureEffectRoot()
        {
            if(mEffectRoot != null)
            {
                return;
            }
            // An existing EffectRoot is reused; leftover children mean the object was copied with
            // an effect inside, so they are destroyed and an error is logged.
            mEffectRoot = transform.Find(EFFECT_ROOT_NAME);
            if(mEffectRoot != null)
            {
                if(mEffectRoot.childCount > 0)
                {
                    for(int i = mEffectRoot.childCount - 1; i >= 0; --i)
                    {
                        Destroy(mEffectRoot.GetChild(i).gameObject);
                    }
                    GARBEZO.D.I?.ErrorFormat("{0}下的节点被清理，检查上层节点是否既作为template又被更新", mEffectRoot.GetHierarchyPath());
                }
                return;
            }
            var rtSelf = transform as RectTransform;
            if(rtSelf != null)
            {
                // A UI parent gets a RectTransform root, so that the root can be stretched over
                // the parent below.
                mEffectRoot = (new GameObject(EFFECT_ROOT_NAME, typeof(RectTransform))).transform;
            }
            else
            {
                mEffectRoot = (new GameObject(EFFECT_ROOT_NAME)).transform;
            }
            mEffectRoot.SetParent(transform, false);
            
            //清理datablock的
            mEffectRoot.localPosition = Vector3.zero;
            mEffectRoot.localRotation = Quaternion.identity;
            mEffectRoot.localScale = Vector3.one;

            var rt = mEffectRoot as RectTransform;
            if(rt != null && rtSelf != null)
            {
                FillToParent(rt, rtSelf);
            }
        }

        private void Show()
        {
            if(string.IsNullOrEmpty(this.displayKey.DisplayKey))
            {
                return;
            }
            EnsureEffectRoot();
            float stopTime = -1;
            System.Action<EffectManager.EffectHandler> onFinish = null;
            // A zero uiParticleScale means no custom scale, and only with a custom scale is a
            // configured stop time of 0 or more applied, with OnFinish called at the end. For
            // example, a scale of (0,0,0) keeps stopTime at -1 even when the config has one.
            var hasCustomScale = this.uiParticleScale != Vector3.zero;
            if(hasCustomScale && ScriptableObjectSingleton<EffectDurationConfig>.Instance.TryGetProperties(displayKey.AssetPath, out var configStopTime, out var _) && configStopTime >= 0)
            {
                stopTime = configStopTime;
                onFinish = this.OnFinish;
            }
            mEffectHandler = EffectManager.Instance.CreateEffect(displayKey.DisplayKey, mEffectRoot, Vector3.one, stopTime, null, true, onFinish);
            mEffectHandler.LocalPosition = Vector3.zero;
            mEffectHandler.LocalRotation = Quaternion.identity;

            // The nearest VisibleCtrl above sets the effect's render layer, if it gives one.
            var layer = GetComponentInParent<VisibleCtrl>()?.GetEffectLayer();
            if(layer != null)
            {
                mEffectHandler.SetLayer(layer.Value);
            }

            if(fill)
            {
                // The effect's RectTransform may arrive later, so the stretching waits for it and
                // then fits it to EffectRoot.
                mEffectHandler.GetComponentAsync<RectTransform>().ContinueWith(rt =>
                {
                    var rtParent = mEffectRoot as RectTransform;
                    if(rt != null && rtParent != null)
                    {
                        FillToParent(rt, rtParent);
                    }
                });
            }
            if(hasCustomScale)
            {
                // The scale is set once the UIParticle is available, and Play is called
                // afterwards.
                mEffectHandler.GetComponentAsync<Coffee.UIExtensions.UIParticle>().ContinueWith(uiParticle =>
                {
                    if(uiParticle != null)
                    {
                        uiParticle.scale3D = this.uiParticleScale;
                        uiParticle.Play();
                    }
                });
            }
        }

        public void ApplyEffectLayer(int layer)
        {
            if (mEffectHandler.IsValid)
            {
                mEffectHandler.SetLayer(layer);
            }
        }

        private void Hide(bool invokeFinish)
        {
            // The release is skipped when no effect is live; invokeFinish is true for disable and
            // invisibility and false when the key changes.
            if(mEffectHandler != EffectManager.EffectHandler.Invalid)
            {
                mEffectHandler.Release(invokeFinish);
                mEffectHandler = EffectManager.EffectHandler.Invalid;
            }
        }

        private void OnFinish(EffectManager.EffectHandler handler)
        {
            // Runs when a configured stop time ends the effect, and deactivates the whole object.
            this.gameObject.TrySetActive(false);
        }

        public static void FillToParent(RectTransform rt1, RectTransform parent)
        {
            // Anchors at the parent's corners with zero offsets make rt1 follow the parent's rect
            // as it resizes; the pivot is copied from the parent.
            rt1.sizeDelta = parent.sizeDelta;
            rt1.pivot = parent.pivot;
            rt1.anchorMin = Vector2.zero;
            rt1.anchorMax = Vector2.one;
            rt1.offsetMin = Vector2.zero;
            rt1.offsetMax = Vector2.zero;
        }
    }
}
