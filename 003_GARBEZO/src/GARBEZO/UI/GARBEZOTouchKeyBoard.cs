/*
 * Moves or resizes a panel while the touch keyboard of this object's InputField is open. Start
 * records the panel's original offsetMin and anchoredPosition. Once per keyboard session,
 * LateUpdate reads the keyboard's share of screen height and either scales offsetMin.y by it or
 * lifts the panel by that share of Screen.height. When focus or the keyboard goes away, a
 * coroutine restores the originals at end of frame.
 */
using System.Collections;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace GARBEZO.UI
{
    public class GARBEZOTouchKeyBoard : MonoBehaviour
    {
        public GameObject m_MovePanel; // 需要向上偏移位置的节点
        [Tooltip("[true]change rectsize[false] change position")]
        public bool m_ChangRectSize;
        private InputField m_InputField; // InputField控件
        private RectTransform m_PanelRectTrans; // 偏移节点的transform，用于快速RectTransform更改
        private Vector2 m_PanelOffsetMinOriginal; // 偏移节点原始的offsetMin，因为在更改时有缩放
        private Vector2 m_PanelPositionMinOriginal;
        /// <summary>
        /// A value of -1 means no adjustment is applied; a positive value is the ratio currently in
        /// use.
        /// </summary>
        private float m_CurrentKeyboardHeightRatio = -1;

        public void Start()
        {
            m_InputField = transform.GetComponent<InputField>();
            m_PanelRectTrans = m_MovePanel.GetComponent<RectTransform>();
            m_PanelOffsetMinOriginal = m_PanelRectTrans.offsetMin;
            m_PanelPositionMinOriginal = m_PanelRectTrans.anchoredPosition;
        }

        public void LateUpdate()
        {
            if (m_InputField.isFocused && m_InputField.touchScreenKeyboard != null &&
                m_InputField.touchScreenKeyboard.active)
            {
                var ratio = GetKeyboardHeightRatio();
                // The adjustment is applied only on the first positive reading, so height changes
                // later in the same session are ignored.
                if (m_CurrentKeyboardHeightRatio < 0 && ratio > 0)
                {
                    m_CurrentKeyboardHeightRatio = ratio;
                    if (m_ChangRectSize)
                    {
                        // With an original offsetMin.y of 100 and a ratio of 0.4, the new y is 40.
                        m_PanelRectTrans.offsetMin = new Vector2(
                            m_PanelOffsetMinOriginal.x, m_PanelOffsetMinOriginal.y * m_CurrentKeyboardHeightRatio);
                    }
                    else
                    {
                        // A ratio of 0.4 on a screen 1920 high lifts the panel by 768 in anchored
                        // units.
                        m_PanelRectTrans.anchoredPosition = m_PanelPositionMinOriginal 
                                                            + m_CurrentKeyboardHeightRatio * Screen.height * Vector2.up;
                    }
                }
            }
            else
            {
                if (m_CurrentKeyboardHeightRatio > 0)
                {
                    StartCoroutine(DelayedExecute());
                    // Reset right away so the restore is scheduled only once per session.
                    m_CurrentKeyboardHeightRatio = -1;
                }
            }
        }

        private IEnumerator DelayedExecute()
        {
            yield return new WaitForEndOfFrame();
            if (m_ChangRectSize)
            {
                m_PanelRectTrans.offsetMin = m_PanelOffsetMinOriginal;
            }
            else
            {
                m_PanelRectTrans.anchoredPosition = m_PanelPositionMinOriginal;
            }
        }
        
        private float GetKeyboardHeightRatio()
        {
            // In the editor a fixed 0.4 is returned instead of querying Android.
            if (Application.isEditor)
            {
                return 0.4f;
            }
            
            using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (var unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            using (var unityPlayer = unityActivity.Get<AndroidJavaObject>("mUnityPlayer"))
            using (var unityView = unityPlayer.Call<AndroidJavaObject>("getView"))
            using (var unitRect = new AndroidJavaObject("android.graphics.Rect"))
            {
                // The visible frame excludes the covered area, so the rest of the screen height is
                // the keyboard: 1920 - 1152 visible gives 768, and 768 / 1920 = 0.4.
                unityView.Call("getWindowVisibleDisplayFrame", unitRect);
                var visibleHeight = unitRect.Call<int>("height");
                var keyboardHeight = Screen.height - visibleHeight;
                return (float)keyboardHeight / Screen.height;
            }
        }
    }
}
