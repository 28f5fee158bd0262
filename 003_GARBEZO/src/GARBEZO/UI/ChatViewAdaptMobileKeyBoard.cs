/*
 * Tracks how tall the on-screen keyboard is on Android while the input field has focus, and
 * reports each change through OnKeyboardHeightChanged. Start caches the Unity player's Android
 * view and one android.graphics.Rect, and these are reused on every frame. While the field is
 * focused, each Update measures the visible display frame of that view, subtracts its height from
 * Screen.height, and adds the height of the soft-input dialog's decor view. The stored height
 * drops to 0 when focus is lost, so a nonzero height is reported again when focus returns.
 * OnDestroy disposes the two cached Java objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GARBEZO.UI
{
    public class ChatViewAdaptMobileKeyBoard : MonoBehaviour
    {
        /// <summary>转换后坐标变化通知事件</summary>
        public Action<float> OnKeyboardHeightChanged { get; set; }

        /// <summary>
        /// Must be assigned, because Update reads isFocused on every frame without a null check.
        /// </summary>
        public InputField inputField;

        // 键盘高度
        private float m_KeyboardHeight;

        private AndroidJavaObject m_UnityPlayerView;
        private AndroidJavaObject m_AndroidGraphicsRect;

        void Start()
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var androidJavaObject = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (var unityPlayerView = androidJavaObject.Get<AndroidJavaObject>("mUnityPlayer"))
                    {
                        // Only the view and the Rect outlive this method; the using blocks dispose
                        // the UnityPlayer class, the activity and the player references in
                        // between.
                        m_UnityPlayerView = unityPlayerView.Call<AndroidJavaObject>("getView");
                        m_AndroidGraphicsRect = new AndroidJavaObject("android.graphics.Rect");
                    }
                }
            }
        }

        void Update()
        {
            if (!inputField.isFocused)
            {
                m_KeyboardHeight = 0;
                return;
            }

            float heightInPixels = GetKeyboardHeight();
            // Negative results are ignored. Any real difference fires the event: if 0 is stored
            // and 840 is measured, 840 is stored and passed to listeners.
            if (heightInPixels >= 0 && Math.Abs(m_KeyboardHeight - heightInPixels) > Single.Epsilon)
            {
                m_KeyboardHeight = heightInPixels;
                OnKeyboardHeightChanged?.Invoke(heightInPixels);
            }

            // Logs on every focused frame, whether or not the height changed.
            D.I?.Info($"Keyboard focused, Keyboard Height: {heightInPixels}, Screen Height：{Screen.height}");
        }

        private void OnDestroy()
        {
            m_UnityPlayerView?.Dispose();
            m_AndroidGraphicsRect?.Dispose();
            m_UnityPlayerView = null;
            m_AndroidGraphicsRect = null;
        }

        private float GetKeyboardHeight()
        {
            // Always measures through the Android path, with the input dialog included.
            return GetKeyboardHeightAndroid(true);
        }

        private int GetKeyboardHeightAndroid(bool includeInput)
        {
            if (m_UnityPlayerView == null)
            {
                D.I?.Error("Unity player view not found");
                return 0;
            }

            try
            {
                m_UnityPlayerView.Call("getWindowVisibleDisplayFrame", m_AndroidGraphicsRect);
                // Example: with Screen.height 2400 and a visible frame 1560 high, the keyboard
                // covers 840 pixels.
                int height = Screen.height - m_AndroidGraphicsRect.Call<int>("height");
                if (!includeInput)
                {
                    return height;
                }

                // The decor view height of the soft-input dialog's window is added on top, so 840
                // plus a 120-pixel dialog gives 960. Each missing link returns the frame-based
                // height alone.
                using (var sid = m_UnityPlayerView.Get<AndroidJavaObject>("mSoftInputDialog"))
                {
                    if (sid == null)
                    {
                        D.I?.Error("Soft input dialog not found");
                        return height;
                    }

                    using (var window = sid.Call<AndroidJavaObject>("getWindow"))
                    {
                        if (window == null)
                        {
                            D.I?.Error("Window not found");
                            return height;
                        }

                        using (var decorView = window.Call<AndroidJavaObject>("getDecorView"))
                        {
                            if (decorView == null)
                            {
                                return height;
                            }

                            return height + decorView.Call<int>("getHeight");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any Java exception gives 0, and Update accepts 0 as a valid height.
                D.I?.Error($"Failed to get keyboard height, error: {ex.Message}\r\n{ex.StackTrace}");
                return 0;
            }
        }

        private static float GetKeyboardHeightIOS()
        {
            var area = TouchScreenKeyboard.area;
            int height = Mathf.RoundToInt(area.height);

            // Rounds the keyboard area's height, and reports 0 when that height reaches or exceeds
            // the screen height.
            return Screen.height <= height ? 0 : height;
        }
    }
}
