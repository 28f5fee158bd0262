/*
 * Exposes a maximum width and height as plain public fields for chat layout.
 */
using UnityEngine;
using GARBEZO;

namespace UI
{
    /// <summary>
    /// 用于聊天的动态布局
    /// </summary>
    public class UIChatMaxLayout : MonoBehaviour
    {
        public float MaxWidth;
        public float MaxHeight;
    }
}
