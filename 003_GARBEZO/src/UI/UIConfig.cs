/*
 * Serialized settings per panel prefab: mask use and closing, interaction lock on show, show and
 * close animations, an audio ID and blur. UIBase.Show reads repeatShowDoTweenAnimation from this
 * component.
 */
using UnityEngine;

namespace UI
{
    [DisallowMultipleComponent]
    [System.Serializable]
    public class UIConfig : MonoBehaviour
    {
        protected const string SETTING_MASK_GROUP = "透明底板";
        protected const string SETTING_SHOW_GROUP = "打开设置";
        protected const string SETTING_HIDE_GROUP = "关闭设置";

        public bool addMask = true;
        public bool clickMaskClose = true;
        public bool dragMaskClose = true;
        public bool disableInteractWhenShow = true;
        public static float DisableInteractWhenShowDuration { get; set; }
        private bool mEnableBlur;
        
        public bool EnableShowDoTweenAnimation;
        /// <summary>
        /// When set, a panel shown again while it is already active replays its show transition.
        /// </summary>
        public bool repeatShowDoTweenAnimation;
        public int AudioID;
        public bool EnableCloseDoTweenAnimation;

        void OnInspectorInit()
        {
            // Blur counts as on only when a UIBlur exists, is enabled and blurs automatically.
            mEnableBlur = gameObject.TryGetComponent<UIBlur>(out var uiBlur) && uiBlur.enabled && uiBlur.autoBlur;
        }

        void CheckAddAnimationComponent(bool enable)
        {
            if (enable)
            {
                GARBEZO.Common.CheckAddComponent<UIAnimation>(gameObject);
            }
        }

        void CheckUIBlur(bool enable)
        {
            if (enable)
            {
                GARBEZO.Common.CheckAddComponent<UIBlur>(gameObject).autoBlur = true;
            }
            else
            {
                // Turning blur off leaves the UIBlur component in place and only clears autoBlur.
                if (gameObject.TryGetComponent<UIBlur>(out var uiBlur))
                {
                    uiBlur.autoBlur = false;
                }
            }
        }
    }
}
