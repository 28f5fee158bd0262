/*
 * Toggles a hand-picked set of GameObjects, Graphics and UIParticles together. While enabled it
 * registers with the nearest IElementActiveManager on this object or its parents, so that manager
 * can reach it.
 */
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// UI元素激活状态处理器
    /// 用于UI预制体的状态切换，需要手动指定元数
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class ElementActiveHandler : MonoBehaviour
    {
        /// <summary>
        /// Starts true, so a first SetActive(true) is skipped even if the listed targets are
        /// currently off.
        /// </summary>
        public bool Active { get; set; } = true;
        [SerializeField] GameObject[] gameObjects;
        [SerializeField] Graphic[] graphics;
        [SerializeField] UIParticle[] uiParticles;
        RectTransform mRectTransform;
        public RectTransform RectTransform => mRectTransform;

        private void Awake()
        {
            mRectTransform = GetComponent<RectTransform>();
        }
        IElementActiveManager mManager;
        private void OnEnable()
        {
            mManager = GetComponentInParent<IElementActiveManager>();
            // The manager is looked up again on each enable, so moving the object under another
            // manager takes effect on the next enable.
            mManager?.AddElement(this);
        }
        private void OnDisable()
        {
            if(mManager != null)
            {
                mManager.RemoveElement(this);
                mManager = null;
            }
        }
        public void SetActive(bool active)
        {
            if (Active == active)
            {
                return;
            }
            Active = active;
            // Null entries in each array are skipped, and the early return above means the targets
            // are touched only when the state actually changes.
            foreach (var go in gameObjects)
            {
                if(go != null)
                {
                    go.SetActive(active);
                }
            }
            foreach (var graphic in graphics)
            {
                if (graphic != null)
                {
                    graphic.enabled = active;
                }
            }
            foreach (var uiParticle in uiParticles)
            {
                if (uiParticle != null)
                {
                    uiParticle.enabled = active;
                }
            }
        }
    }
}
